using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

/// <summary>
/// Persistence entity for authentication sessions (mapped to table: core.session).
/// </summary>
public class CoreSessionEntity
{
    /// <summary>
    /// Primary key (Session UID).
    /// </summary>
    public Guid SessionUid { get; set; }

    /// <summary>
    /// Linked user UID (FK to core.user_account.user_uid).
    /// </summary>
    public Guid UserUid { get; set; }

    /// <summary>
    /// Tenant UID (FK to core.tenant.tenant_uid) for multi-tenant isolation.
    /// </summary>
    public Guid TenantUid { get; set; }

    /// <summary>
    /// Product code indicating which product created this session (datcatrezept, crm, project, etc.).
    /// </summary>
    [Required]
    [MaxLength(64)]
    public string ProductCode { get; set; } = string.Empty;

    /// <summary>
    /// Creation timestamp (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Expiration timestamp (UTC).
    /// </summary>
    public DateTime ExpiresAtUtc { get; set; }

    /// <summary>
    /// Optional device info associated with the session, e.g. a JSON string.
    /// </summary>
    public string? DeviceInfo { get; set; }

    /// <summary>
    /// Never null on a new instance and has no length limit; no uniqueness is declared here.
    /// </summary>
    public string SessionToken { get; set; } = string.Empty;

    /// <summary>
    /// Nullable, separate from the non-nullable UserUid.
    /// </summary>
    public Guid? PlatformUserId { get; set; }

    /// <summary>
    /// Nullable; null means no revocation time was stored.
    /// </summary>
    public DateTime? RevokedAt { get; set; }

    /// <summary>
    /// Nullable, separate from ExpiresAtUtc; nothing here keeps them equal.
    /// </summary>
    public DateTime? ExpiresAt { get; set; }
}
