using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

/// <summary>
/// Persistence entity for platform events (mapped to table: core.event).
/// </summary>
public class CoreEventEntity
{
    /// <summary>
    /// Primary key (Event UID).
    /// </summary>
    public Guid EventUid { get; set; }

    /// <summary>
    /// Tenant UID (FK to core.tenant.tenant_uid) for multi-tenant isolation.
    /// </summary>
    public Guid TenantUid { get; set; }

    /// <summary>
    /// Product code indicating which product emitted the event.
    /// </summary>
    [Required]
    [MaxLength(64)]
    public string ProductCode { get; set; } = string.Empty;

    /// <summary>
    /// Optional user UID associated with this event (FK to core.user_account.user_uid).
    /// </summary>
    public Guid? UserUid { get; set; }

    /// <summary>
    /// Event type, e.g. consultation_created, basket_validated.
    /// </summary>
    [Required]
    [MaxLength(128)]
    public string EventType { get; set; } = string.Empty;

    /// <summary>
    /// Event payload serialized as JSON string (JSONB in PostgreSQL).
    /// </summary>
    [Required]
    public string EventPayloadJson { get; set; } = "{}";

    /// <summary>
    /// Event creation timestamp (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Empty by default and has no MaxLength, unlike ProductCode and EventType.
    /// </summary>
    public string EntityKey { get; set; } = string.Empty;

    /// <summary>
    /// Nullable; null means no provider was recorded.
    /// </summary>
    public string? Provider { get; set; }

    /// <summary>
    /// Separate from CreatedAtUtc. It is nullable and has no Utc suffix, so its time zone is not
    /// stated here.
    /// </summary>
    public DateTime? CreatedAt { get; set; }
}
