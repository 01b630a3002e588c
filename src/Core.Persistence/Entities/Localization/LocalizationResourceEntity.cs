/*
 * Defines the stored form of a localization string identified by product area, key and language
 * code, and an extension method that maps it to the localization_resources table in the
 * localization schema. Data annotations limit lengths and the language code format. The
 * configuration method sets a client-assigned key and a unique composite index that repeats the
 * class-level attribute. IsModified and HasPlaceholders read only values already on the instance.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence.Entities.Localization;

/// <summary>
/// EF Core entity for individual localization resources with validation and relationship management.
/// </summary>
[Microsoft.EntityFrameworkCore.Index(nameof(ProductArea), nameof(Key), nameof(LanguageCode), IsUnique = true)]
public partial class LocalizationResourceEntity
{
    [System.ComponentModel.DataAnnotations.Key]
    public Guid ResourceUid { get; set; }

    [System.ComponentModel.DataAnnotations.Required]
    [System.ComponentModel.DataAnnotations.MaxLength(50)]
    public string ProductArea { get; set; } = string.Empty;

    [System.ComponentModel.DataAnnotations.Required]
    [System.ComponentModel.DataAnnotations.MaxLength(200)]
    public string Key { get; set; } = string.Empty;

    /// <summary>
    /// Together with StringLength 2..5, the pattern accepts only two shapes: "en" and "en-US" pass,
    /// while "EN", "en-us" or "eng" are rejected.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Required]
    [System.ComponentModel.DataAnnotations.StringLength(5, MinimumLength = 2)]
    [System.ComponentModel.DataAnnotations.RegularExpression(@"^[a-z]{2}(-[A-Z]{2})?$", ErrorMessage = "LanguageCode must be in format 'xx' or 'xx-XX' (e.g., 'en' or 'en-US')")]
    public string LanguageCode { get; set; } = string.Empty;

    [System.ComponentModel.DataAnnotations.Required]
    [System.ComponentModel.DataAnnotations.MaxLength(2000)]
    public string Value { get; set; } = string.Empty;

    [System.ComponentModel.DataAnnotations.MaxLength(500)]
    public string? PlaceholdersJson { get; set; }

    [System.ComponentModel.DataAnnotations.MaxLength(1000)]
    public string? Description { get; set; }

    /// <summary>
    /// A new instance takes its creation time from the clock when it is constructed, unless this is
    /// overwritten. IsModified compares ModifiedAtUtc against this value.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; } = DateTime.UtcNow;

    public DateTime? ModifiedAtUtc { get; set; }

    /// <summary>
    /// Gets whether this resource has been modified after creation.
    /// </summary>
    public bool IsModified => ModifiedAtUtc.HasValue && ModifiedAtUtc.Value != CreatedAtUtc;

    /// <summary>
    /// Gets whether this resource has placeholders defined.
    /// </summary>
    public bool HasPlaceholders => !string.IsNullOrWhiteSpace(PlaceholdersJson);

    public string ResourceScope { get; set; } = string.Empty;

    public Guid? TenantId { get; set; }

    public string CultureCode { get; set; } = string.Empty;

    public string ResourceType { get; set; } = string.Empty;

    public string ResourceKey { get; set; } = string.Empty;

    public string TranslatedValue { get; set; } = string.Empty;

    public string Status { get; set; } = string.Empty;
}

public static class LocalizationResourceEntityConfiguration
{
    public static void ConfigureLocalizationResource(this ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<LocalizationResourceEntity>(entity =>
        {
            entity.ToTable("localization_resources", "localization");
            entity.HasKey(e => e.ResourceUid);
            // The database does not generate ResourceUid, so callers must set it before saving.
            // Otherwise the default Guid.Empty is written, and a second row saved the same way
            // clashes on the key.
            entity.Property(e => e.ResourceUid).ValueGeneratedNever();
            // Allows at most one row per ProductArea, Key and LanguageCode. For example,
            // ("billing","title","en") and ("billing","title","en-US") can both exist because the
            // codes differ as strings.
            entity.HasIndex(e => new { e.ProductArea, e.Key, e.LanguageCode }).IsUnique();
        });
    }
}
