using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Versioning;

public class ClientVersionPinEntity
{
    public System.Guid PinUid { get; set; }

    [Required]
    [MaxLength(200)]
    public string ClientId { get; set; } = string.Empty;

    [Required]
    [MaxLength(50)]
    public string VersionKey { get; set; } = string.Empty;

    public System.DateTime PinnedAtUtc { get; set; }
}
