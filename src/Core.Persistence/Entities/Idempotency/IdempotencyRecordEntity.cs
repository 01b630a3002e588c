/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Idempotency;

public class IdempotencyRecordEntity
{
    [Key]
    public Guid IdempotencyRecordUid { get; set; }
}
