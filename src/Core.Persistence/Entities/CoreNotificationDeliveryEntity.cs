namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für Benachrichtigungszustellungen aus <c>core.notification_delivery</c>.
/// </summary>
public class CoreNotificationDeliveryEntity
{
    /// <summary>
    /// Primärschlüssel für den Zustellungsversuch.
    /// </summary>
    public Guid DeliveryUid { get; set; }

    /// <summary>
    /// Referenz auf die zugrunde liegende Anfrage.
    /// </summary>
    public Guid NotificationUid { get; set; }

    /// <summary>
    /// Zustellungskanal (z. B. "in_app", "email").
    /// </summary>
    [Required]
    [MaxLength(20)]
    public string Channel { get; set; } = string.Empty;

    /// <summary>
    /// Aktueller Status der Zustellung (z. B. "pending", "scheduled", "delivered_app", "sent", "failed", "cancelled").
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string Status { get; set; } = "pending";

    /// <summary>
    /// Anzahl der Zustellversuche.
    /// </summary>
    public int AttemptCount { get; set; }

    /// <summary>
    /// Zeitpunkt des letzten Zustellversuchs (UTC).
    /// </summary>
    public DateTime? LastAttemptAtUtc { get; set; }

    /// <summary>
    /// Optionale Metadaten als JSON (z. B. Provider-Ergebnis, Fehlercode).
    /// </summary>
    [MaxLength(2000)]
    public string? MetadataJson { get; set; }

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Nullable tenant Guid; this entity has no TenantUid field.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Nullable, separate from CreatedAtUtc.
    /// </summary>
    public DateTime? CreatedAt { get; set; }

    /// <summary>
    /// Never null on a new instance and has no length limit.
    /// </summary>
    public string RecipientAddress { get; set; } = string.Empty;

    public string? Subject { get; set; }

    /// <summary>
    /// Nullable with no length limit, while MetadataJson is capped at 2000.
    /// </summary>
    public string? ProviderName { get; set; }

    public string? ProviderMessageId { get; set; }

    /// <summary>
    /// Nullable with no length limit; a Status of "failed" is not tied to it here.
    /// </summary>
    public string? FailureReason { get; set; }

    /// <summary>
    /// Nullable; null means no trace id was recorded.
    /// </summary>
    public string? TraceId { get; set; }
}
