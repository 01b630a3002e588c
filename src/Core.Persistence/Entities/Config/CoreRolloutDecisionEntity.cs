/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Config;

public class CoreRolloutDecisionEntity
{
    [Key]
    public Guid CoreRolloutDecisionUid { get; set; }
}
