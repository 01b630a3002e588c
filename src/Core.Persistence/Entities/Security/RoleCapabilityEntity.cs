/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Security;

public class RoleCapabilityEntity
{
    [Key]
    public Guid RoleCapabilityUid { get; set; }
}
