/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Routing;

public class RouteEntity
{
    [Key]
    public Guid RouteUid { get; set; }
}
