/*
 * Persistence entity with just a Guid key, marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Tracing;

public class MessageHeaderEntity
{
    [Key]
    public Guid MessageHeaderUid { get; set; }
}
