namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence entity for DatCatRezept consumer identity mapping
/// (mapped to table: core.consumer_identity_link).
/// </summary>
public class ConsumerIdentityLinkEntity
{
    /// <summary>
    /// Primary key (Link UID).
    /// </summary>
    public Guid ConsumerIdentityLinkUid { get; set; }

    /// <summary>
    /// Tenant UID (platform-core tenant owning this link).
    /// </summary>
    public Guid TenantUid { get; set; }

    /// <summary>
    /// Legacy multi-tenant id of the consumer account.
    /// </summary>
    public int LegacyTenantId { get; set; }

    /// <summary>
    /// Legacy consumer id.
    /// </summary>
    public int LegacyConsumerId { get; set; }

    /// <summary>
    /// Central principal UID.
    /// </summary>
    public Guid PrincipalUid { get; set; }

    /// <summary>
    /// Legacy username for traceability.
    /// </summary>
    [MaxLength(200)]
    public string? LegacyUsername { get; set; }

    /// <summary>
    /// Legacy email address for traceability.
    /// </summary>
    [MaxLength(200)]
    public string? LegacyEmailAddress { get; set; }

    /// <summary>
    /// Optional primary provider (e.g. google).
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
    /// Nullable, unlike the int legacy ids above; null means no value was assigned.
    /// </summary>
    public Guid? LegacyMemberGuid { get; set; }

    /// <summary>
    /// Nullable; nothing in this class sets it or ties it to PrincipalUid.
    /// </summary>
    public Guid? PlatformConsumerUserId { get; set; }

    /// <summary>
    /// Nullable and independent of PlatformConsumerUserId; either may be set without the other.
    /// </summary>
    public Guid? PlatformConsumerMembershipId { get; set; }

    /// <summary>
    /// Empty by default, with no Required or MaxLength attribute, so annotation validation puts no
    /// bound on its length.
    /// </summary>
    public string MatchMethod { get; set; } = string.Empty;

    /// <summary>
    /// Like MatchMethod, it is never null on a new instance and has no length limit.
    /// </summary>
    public string Source { get; set; } = string.Empty;
}
