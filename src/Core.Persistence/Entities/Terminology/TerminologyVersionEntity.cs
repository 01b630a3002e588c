/*
 * Persistence entity containing just a Guid property marked as its key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Terminology;

public class TerminologyVersionEntity
{
    [Key]
    public Guid TerminologyVersionUid { get; set; }
}
