/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Administration;

public class TenantPreferenceEntity
{
    [Key]
    public Guid TenantPreferenceUid { get; set; }
}
