/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.IntegrationConfigs;

public class IntegrationEndpointEntity
{
    [Key]
    public Guid IntegrationEndpointUid { get; set; }
}
