/*
 * Adds a required version key of up to 50 characters and a pin time to ClientVersionPinEntity.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Versioning;

public partial class ClientVersionPinEntity
{
    [Required]
    [MaxLength(50)]
    public string VersionKey { get; set; } = string.Empty;

    public System.DateTime PinnedAtUtc { get; set; }
}
