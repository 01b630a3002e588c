using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Localization;

public class TenantLocalizationOverrideEntity
{
    public System.Guid OverrideUid { get; set; }

    [Required]
    [MaxLength(500)]
    public string Key { get; set; } = string.Empty;

    [Required]
    [MaxLength(20)]
    public string LanguageCode { get; set; } = string.Empty;

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    public System.Guid? TenantUid { get; set; }

    [Required]
    public string Value { get; set; } = string.Empty;

    public System.DateTime CreatedAtUtc { get; set; }
    public System.DateTime UpdatedAtUtc { get; set; }
}
