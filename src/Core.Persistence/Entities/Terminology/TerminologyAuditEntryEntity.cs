/*
 * Persistence entity holding only a Guid property marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Terminology;

public class TerminologyAuditEntryEntity
{
    [Key]
    public Guid TerminologyAuditEntryUid { get; set; }
}
