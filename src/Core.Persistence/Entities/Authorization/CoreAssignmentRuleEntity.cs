/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Authorization;

public class CoreAssignmentRuleEntity
{
    [Key]
    public Guid CoreAssignmentRuleUid { get; set; }
}
