/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Idempotency;

public class IdempotencyRequestEntity
{
    [Key]
    public Guid IdempotencyRequestUid { get; set; }
}
