/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Administration;

public class TenantModuleSettingEntity
{
    [Key]
    public Guid TenantModuleSettingUid { get; set; }
}
