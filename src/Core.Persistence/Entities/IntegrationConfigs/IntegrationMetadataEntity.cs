/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.IntegrationConfigs;

public class IntegrationMetadataEntity
{
    [Key]
    public Guid IntegrationMetadataUid { get; set; }
}
