namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für eingegangene Webhook-Ereignisse aus <c>core.inbound_webhook_event</c>.
/// </summary>
public class InboundWebhookEventEntity
{
    /// <summary>
    /// Primärschlüssel für das Webhook-Ereignis.
    /// </summary>
    public Guid EventUid { get; set; }

    /// <summary>
    /// Mandant, dem das Webhook-Ereignis per API-Key zugeordnet wurde.
    /// </summary>
    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Provider-Name, von dem das Webhook-Ereignis kam.
    /// </summary>
    [Required]
    [MaxLength(100)]
    public string Provider { get; set; } = string.Empty;

    /// <summary>
    /// Event-Typ des Webhook-Ereignisses.
    /// </summary>
    [Required]
    [MaxLength(100)]
    public string EventType { get; set; } = string.Empty;

    /// <summary>
    /// Fachbereich, aus dem das Webhook-Ereignis stammt.
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Payload des Webhook-Ereignisses als JSON.
    /// </summary>
    [MaxLength(8000)]
    public string? PayloadJson { get; set; }

    /// <summary>
    /// Zeitpunkt des Empfangs des Webhook-Ereignisses (UTC).
    /// </summary>
    public DateTime ReceivedAtUtc { get; set; }

    /// <summary>
    /// Nullable, separate from TenantUid.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Nullable, separate from the non-nullable ReceivedAtUtc.
    /// </summary>
    public DateTime? CreatedAt { get; set; }

    /// <summary>
    /// Nullable; null means no ingestion status was recorded.
    /// </summary>
    public string? IngestionStatus { get; set; }

    /// <summary>
    /// Text rather than a Guid like WebhookConfigEntity.WebhookConfigUid; nothing here links the
    /// two.
    /// </summary>
    public string WebhookConfigId { get; set; } = string.Empty;

    public string WebhookName { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no method list is checked here.
    /// </summary>
    public string HttpMethod { get; set; } = string.Empty;

    /// <summary>
    /// Nullable, with no length limit.
    /// </summary>
    public string? ContentType { get; set; }
}
