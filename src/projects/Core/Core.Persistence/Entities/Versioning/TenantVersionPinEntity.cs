using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Versioning;

public class TenantVersionPinEntity
{
    public System.Guid PinUid { get; set; }

    public System.Guid? TenantUid { get; set; }

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    [Required]
    [MaxLength(50)]
    public string VersionKey { get; set; } = string.Empty;

    public System.DateTime PinnedAtUtc { get; set; }
}
