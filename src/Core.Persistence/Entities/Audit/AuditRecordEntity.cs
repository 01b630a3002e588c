/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Audit;

public class AuditRecordEntity
{
    [Key]
    public Guid AuditRecordUid { get; set; }
}
