/*
 * Adds a non-nullable UTC last-update time to TenantLocalizationOverrideEntity.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Localization;

public partial class TenantLocalizationOverrideEntity
{
    public System.DateTime UpdatedAtUtc { get; set; }
}
