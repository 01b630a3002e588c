/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.IntegrationConfigs;

public class IntegrationEntity
{
    [Key]
    public Guid IntegrationUid { get; set; }
}
