using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence.Entities.Versioning;

/// <summary>
/// EF Core entity for API version metadata with lifecycle management and validation.
/// </summary>
[Microsoft.EntityFrameworkCore.Index(nameof(VersionKey), IsUnique = true)]
[Microsoft.EntityFrameworkCore.Index(nameof(Status))]
public partial class ApiVersionEntity
{
    [System.ComponentModel.DataAnnotations.Key]
    public Guid VersionUid { get; set; }

    /// <summary>
    /// Semantic version with an optional pre-release tag, e.g. "1.2.3" or "2.0.0-beta.1"; a
    /// "+build" suffix fails the regex.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Required]
    [System.ComponentModel.DataAnnotations.MaxLength(50)]
    [System.ComponentModel.DataAnnotations.RegularExpression(@"^\d+\.\d+\.\d+(-[a-zA-Z0-9\-\.]+)?$", ErrorMessage = "VersionKey must be a valid semantic version")]
    public string VersionKey { get; set; } = string.Empty;

    public Guid ReleaseEpoch { get; set; } = Guid.Empty;

    // e.g., "active", "deprecated", "sunset"
    [System.ComponentModel.DataAnnotations.Required]
    [System.ComponentModel.DataAnnotations.MaxLength(20)]
    public string Status { get; set; } = string.Empty;

    public DateTimeOffset? SunsetDateUtc { get; set; }

    /// <summary>
    /// 0 to 365 days; with 0, LifecyclePhase goes straight from "active" to "sunset" at
    /// SunsetDateUtc.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Range(0, 365)]
    public int DeprecationNoticePeriodInDays { get; set; }

    /// <summary>
    /// The Status checks below compare case-sensitively, so "Active" matches none of them and
    /// IsAvailable is false.
    /// </summary>
    [System.ComponentModel.DataAnnotations.MaxLength(1000)]
    public string? SunsetReason { get; set; }

    /// <summary>
    /// Gets whether this API version is currently active.
    /// </summary>
    public bool IsActive => Status == "active";

    /// <summary>
    /// Gets whether this API version is deprecated.
    /// </summary>
    public bool IsDeprecated => Status == "deprecated";

    /// <summary>
    /// Gets whether this API version has been sunset.
    /// </summary>
    public bool IsSunset => Status == "sunset";

    /// <summary>
    /// Gets whether this API version is available for use.
    /// </summary>
    public bool IsAvailable => IsActive || IsDeprecated;

    /// <summary>
    /// Gets the current phase of the version lifecycle.
    /// </summary>
    public string LifecyclePhase
    {
        get
        {
            // Without a sunset date the phase is "active" whatever Status holds; LifecyclePhase
            // never reads Status.
            if (!SunsetDateUtc.HasValue) return "active";
            
            // Reads the clock on every access, so two reads can return different phases.
            var now = DateTimeOffset.UtcNow;
            // Example: 90 days of notice and a sunset at day 100 give "deprecated" from day 10 and
            // "sunset" from day 100.
            var deprecationDate = SunsetDateUtc.Value.AddDays(-DeprecationNoticePeriodInDays);
            
            // Half-open ranges: at exactly the deprecation instant the phase is "deprecated", and
            // at the sunset instant it is "sunset".
            if (now < deprecationDate) return "active";
            if (now < SunsetDateUtc.Value) return "deprecated";
            return "sunset";
        }
    }

    /// <summary>
    /// Gets the date when deprecation notices should begin.
    /// </summary>
    public DateTimeOffset? DeprecationStartDateUtc => SunsetDateUtc?.AddDays(-DeprecationNoticePeriodInDays);

    /// <summary>
    /// TerminologyApiVersion, ApiContractVersion and ShimVersion are free text with no
    /// version-format rule, unlike VersionKey.
    /// </summary>
    public string TerminologyApiVersion { get; set; } = string.Empty;

    public string ApiContractVersion { get; set; } = string.Empty;

    public string ShimVersion { get; set; } = string.Empty;

    public string ContractDescriptionJson { get; set; } = string.Empty;

    public string? Description { get; set; }
}

public static class ApiVersionEntityConfiguration
{
    public static void ConfigureApiVersion(this ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<ApiVersionEntity>(entity =>
        {
            entity.ToTable("api_versions", "versioning");
            entity.HasKey(e => e.VersionUid);
            // The database never generates VersionUid; callers assign it.
            entity.Property(e => e.VersionUid).ValueGeneratedNever();
            // Unique per VersionKey like the class-level attribute; the Status index is not
            // unique.
            entity.HasIndex(e => e.VersionKey).IsUnique();
            entity.HasIndex(e => e.Status);
        });
    }
}
