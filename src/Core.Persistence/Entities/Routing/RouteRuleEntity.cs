/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Routing;

public class RouteRuleEntity
{
    [Key]
    public Guid RouteRuleUid { get; set; }
}
