/*
 * Persistence entity with a single Guid property marked as its key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Security;

public class SecurityAuditEventEntity
{
    [Key]
    public Guid SecurityAuditEventUid { get; set; }
}
