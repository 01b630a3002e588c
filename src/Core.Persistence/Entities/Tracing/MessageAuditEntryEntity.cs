/*
 * Persistence entity carrying only a Guid primary key marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Tracing;

public class MessageAuditEntryEntity
{
    [Key]
    public Guid MessageAuditEntryUid { get; set; }
}
