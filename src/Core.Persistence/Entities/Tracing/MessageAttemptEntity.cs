/*
 * Persistence entity holding a single Guid key, marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Tracing;

public class MessageAttemptEntity
{
    [Key]
    public Guid MessageAttemptUid { get; set; }
}
