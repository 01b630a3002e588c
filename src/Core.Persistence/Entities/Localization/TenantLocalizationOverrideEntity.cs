/*
 * Stores a tenant's replacement text for a localization string. It uses the same area, key,
 * language, value and placeholder fields and validation as the base resource, and adds the tenant
 * id and who created or last changed the override. The configuration method maps it to
 * tenant_localization_overrides in the localization schema. A unique index there includes
 * TenantUid, so each tenant holds at most one override per area, key and language. ResourceKey is
 * computed as "ProductArea.Key", for example "billing.title", and its setter discards any value.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence.Entities.Localization;

/// <summary>
/// EF Core entity for tenant-specific localization overrides with validation and audit tracking.
/// </summary>
[Microsoft.EntityFrameworkCore.Index(nameof(TenantUid), nameof(ProductArea), nameof(Key), nameof(LanguageCode), IsUnique = true)]
public partial class TenantLocalizationOverrideEntity
{
    [System.ComponentModel.DataAnnotations.Key]
    public Guid OverrideUid { get; set; }

    /// <summary>
    /// The property is nullable but starts as Guid.Empty. Required fails validation only when the
    /// value is null, so Guid.Empty passes.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Required]
    public Guid? TenantUid { get; set; } = Guid.Empty;

    [System.ComponentModel.DataAnnotations.Required]
    [System.ComponentModel.DataAnnotations.MaxLength(50)]
    public string ProductArea { get; set; } = string.Empty;

    [System.ComponentModel.DataAnnotations.Required]
    [System.ComponentModel.DataAnnotations.MaxLength(200)]
    public string Key { get; set; } = string.Empty;

    /// <summary>
    /// Accepts "xx" or "xx-XX" only, the same rule as the base resource, so an override's code can
    /// match a resource's code exactly.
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
    /// Defaults to the construction time. IsModified is true only when ModifiedAtUtc is set and
    /// differs from this value.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; } = DateTime.UtcNow;

    /// <summary>
    /// CreatedBy and ModifiedBy are free text limited to 100 characters. Nothing here fills them
    /// in.
    /// </summary>
    [System.ComponentModel.DataAnnotations.MaxLength(100)]
    public string? CreatedBy { get; set; }

    public DateTime? ModifiedAtUtc { get; set; }

    [System.ComponentModel.DataAnnotations.MaxLength(100)]
    public string? ModifiedBy { get; set; }

    /// <summary>
    /// Gets whether this override has been modified after creation.
    /// </summary>
    public bool IsModified => ModifiedAtUtc.HasValue && ModifiedAtUtc.Value != CreatedAtUtc;

    /// <summary>
    /// Gets whether this override has placeholders defined.
    /// </summary>
    public bool HasPlaceholders => !string.IsNullOrWhiteSpace(PlaceholdersJson);

    /// <summary>
    /// Gets the resource identifier for this override.
    /// </summary>
    public string ResourceKey { get => $"{ProductArea}.{Key}"; private set { } }

    public Guid? TenantId { get; set; }

    public string CultureCode { get; set; } = string.Empty;

    public string ResourceType { get; set; } = string.Empty;

    public string OverriddenValue { get; set; } = string.Empty;

    public string Status { get; set; } = string.Empty;
}

public static class TenantLocalizationOverrideEntityConfiguration
{
    public static void ConfigureTenantLocalizationOverride(this ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<TenantLocalizationOverrideEntity>(entity =>
        {
            entity.ToTable("tenant_localization_overrides", "localization");
            entity.HasKey(e => e.OverrideUid);
            // The key must be assigned by the caller, because the database generates no value for
            // OverrideUid.
            entity.Property(e => e.OverrideUid).ValueGeneratedNever();
            // The unique index on tenant, area, key and language means a second override for the
            // same four values fails on insert rather than adding another version.
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.Key, e.LanguageCode }).IsUnique();
        });
    }
}
