/*
 * Adds a non-nullable UTC last-update time to LocalizationResourceEntity.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Localization;

public partial class LocalizationResourceEntity
{
    public System.DateTime UpdatedAtUtc { get; set; }
}
