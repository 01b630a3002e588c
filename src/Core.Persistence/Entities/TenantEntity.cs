namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence entity for multi-tenant identity (mapped to table: core.tenant).
/// </summary>
public class TenantEntity
{
    /// <summary>
    /// Primary key.
    /// </summary>
    public Guid TenantId { get; set; }

    /// <summary>
    /// Stable tenant number.
    /// </summary>
    [Required]
    public int TenantNumber { get; set; }

    /// <summary>
    /// Optional tenant code.
    /// </summary>
    [MaxLength(64)]
    public string? TenantCode { get; set; }

    /// <summary>
    /// Tenant type, for example internal_owner or customer.
    /// </summary>
    [Required]
    [MaxLength(64)]
    public string TenantType { get; set; } = "customer";

    /// <summary>
    /// Display name.
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string DisplayName { get; set; } = string.Empty;

    /// <summary>
    /// Active flag.
    /// </summary>
    [Required]
    public bool IsActive { get; set; }

    /// <summary>
    /// API access feature flag.
    /// </summary>
    [Required]
    public bool ApiAccessEnabled { get; set; } = true;

    /// <summary>
    /// Revision timestamp.
    /// </summary>
    [Required]
    public DateTime RevisionDateTimeUtc { get; set; }

    /// <summary>
    /// Nullable with no length limit, while TenantCode is capped at 64.
    /// </summary>
    public string? Key { get; set; }

    public string? ContactEmail { get; set; }

    /// <summary>
    /// Nullable; separate from the int-based TenantNumber.
    /// </summary>
    public Guid? LegacyTenantGuid { get; set; }

    public string? Slug { get; set; }

    /// <summary>
    /// Separate from IsActive. It is empty by default, so a new instance carries no status text.
    /// </summary>
    public string StatusCode { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no timezone id is validated here.
    /// </summary>
    public string TimezoneId { get; set; } = string.Empty;

    public string LocaleKey { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no code format is checked here.
    /// </summary>
    public string CurrencyCode { get; set; } = string.Empty;
}
