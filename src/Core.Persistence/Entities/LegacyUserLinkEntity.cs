namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence entity for legacy account links (mapped to table: core.legacy_user_link).
/// </summary>
public class LegacyUserLinkEntity
{
    /// <summary>
    /// Primary key.
    /// </summary>
    public Guid LegacyUserLinkUid { get; set; }

    /// <summary>
    /// Tenant that owns the linked account.
    /// </summary>
    public Guid TenantUid { get; set; }

    /// <summary>
    /// Legacy multi-tenant id of the old account.
    /// </summary>
    public int LegacyTenantId { get; set; }

    /// <summary>
    /// Central principal UID.
    /// </summary>
    public Guid PrincipalUid { get; set; }

    /// <summary>
    /// Product area of the legacy account.
    /// </summary>
    [Required]
    [MaxLength(64)]
    public string SourceProductArea { get; set; } = string.Empty;

    /// <summary>
    /// Legacy user kind such as employee or account.
    /// </summary>
    [Required]
    [MaxLength(64)]
    public string LegacyUserKind { get; set; } = string.Empty;

    /// <summary>
    /// Legacy stable identifier: EmployeeId for employees, AccountId for CRM accounts.
    /// </summary>
    [Required]
    [MaxLength(128)]
    public string LegacyUserId { get; set; } = string.Empty;

    /// <summary>
    /// Optional legacy username as an additional reference.
    /// </summary>
    [MaxLength(200)]
    public string? LegacyUsername { get; set; }

    /// <summary>
    /// Optional legacy email address as an additional reference.
    /// </summary>
    [MaxLength(200)]
    public string? LegacyEmailAddress { get; set; }

    /// <summary>
    /// Optional primary provider such as microsoft.
    /// </summary>
    [MaxLength(64)]
    public string? PrimaryProvider { get; set; }

    /// <summary>
    /// Migration state: linked, migrated or conflict.
    /// </summary>
    [Required]
    [MaxLength(64)]
    public string MigrationState { get; set; } = "linked";

    /// <summary>
    /// Creation timestamp.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Update timestamp.
    /// </summary>
    public DateTime UpdatedAtUtc { get; set; }

    /// <summary>
    /// Nullable Guid beside LegacyUserId, which is required text capped at 128. The class does not
    /// derive one from the other.
    /// </summary>
    public Guid? LegacyUserGuid { get; set; }

    /// <summary>
    /// Nullable, separate from the non-nullable PrincipalUid; nothing here keeps them equal.
    /// </summary>
    public Guid? PlatformUserId { get; set; }

    /// <summary>
    /// Nullable with no length limit, while LegacyEmailAddress is capped at 200.
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    /// Empty by default. In this class it is unrelated to SourceProductArea, which is required and
    /// capped at 64.
    /// </summary>
    public string Source { get; set; } = string.Empty;
}
