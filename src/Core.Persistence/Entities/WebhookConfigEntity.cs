namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence entity for webhook configurations (mapped to table: core.webhook_config).
/// </summary>
public class WebhookConfigEntity
{
    /// <summary>
    /// Primary key (Webhook Config UID).
    /// </summary>
    public Guid WebhookConfigUid { get; set; }

    /// <summary>
    /// Tenant UID (FK to core.tenant.tenant_uid) for multi-tenant isolation.
    /// </summary>
    public Guid TenantUid { get; set; }

    /// <summary>
    /// Unique key for idempotent upserts and lookups.
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string Key { get; set; } = string.Empty;

    /// <summary>
    /// Target URL that the webhook should call.
    /// </summary>
    [Required]
    [MaxLength(2000)]
    public string EndpointUrl { get; set; } = string.Empty;

    /// <summary>
    /// Whether the webhook configuration is active.
    /// </summary>
    public bool Enabled { get; set; } = true;

    /// <summary>
    /// Product area of the webhook.
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Secret used to sign webhook payloads.
    /// </summary>
    [MaxLength(500)]
    public string? Secret { get; set; }

    /// <summary>
    /// Creation timestamp in UTC.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Update timestamp in UTC (optional).
    /// </summary>
    public DateTime? UpdatedAtUtc { get; set; }

    /// <summary>
    /// Nullable, separate from TenantUid.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Empty by default with no length limit; Key remains the documented unique key for upserts.
    /// </summary>
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Separate from EndpointUrl, which is required and capped at 2000. This one has no length
    /// limit.
    /// </summary>
    public string Url { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no method list is checked here.
    /// </summary>
    public string HttpMethod { get; set; } = string.Empty;

    /// <summary>
    /// Never null on a new instance, with no length limit.
    /// </summary>
    public string Description { get; set; } = string.Empty;
}
