/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.IntegrationConfigs;

public class EnvironmentEntity
{
    [Key]
    public Guid EnvironmentUid { get; set; }
}
