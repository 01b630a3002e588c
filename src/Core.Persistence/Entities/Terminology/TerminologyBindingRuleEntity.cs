/*
 * Persistence entity with one Guid primary key, marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Terminology;

public class TerminologyBindingRuleEntity
{
    [Key]
    public Guid TerminologyBindingRuleUid { get; set; }
}
