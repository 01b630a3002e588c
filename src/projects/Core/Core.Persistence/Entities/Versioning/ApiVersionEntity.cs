using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Versioning;

public class ApiVersionEntity
{
    public System.Guid VersionUid { get; set; }

    [Required]
    [MaxLength(50)]
    public string VersionKey { get; set; } = string.Empty;

    [Required]
    [MaxLength(50)]
    public string Status { get; set; } = "active";

    public System.DateTime? ReleaseDate { get; set; }

    public System.DateTime? DeprecationDate { get; set; }

    public System.DateTime? SunsetDate { get; set; }

    [MaxLength(500)]
    public string? ChangelogUrl { get; set; }

    public System.DateTime CreatedAtUtc { get; set; }
}
