/*
 * Adds release, deprecation and sunset dates, a changelog link of up to 500 characters and a
 * creation time to ApiVersionEntity.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Versioning;

public partial class ApiVersionEntity
{
    public System.DateTime? ReleaseDate { get; set; }

    public System.DateTime? DeprecationDate { get; set; }

    public System.DateTime? SunsetDate { get; set; }

    [MaxLength(500)]
    public string? ChangelogUrl { get; set; }

    public System.DateTime CreatedAtUtc { get; set; }
}
