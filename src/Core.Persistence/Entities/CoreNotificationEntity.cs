namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für Benachrichtigungsanfragen aus <c>core.notification</c>.
/// </summary>
public class CoreNotificationEntity
{
    /// <summary>
    /// Primärschlüssel für die Benachrichtigungsanfrage.
    /// </summary>
    public Guid NotificationUid { get; set; }

    /// <summary>
    /// Mandant, dem die Benachrichtigung zugeordnet ist.
    /// </summary>
    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Fachbereich, der die Benachrichtigung ausgelöst hat (z. B. "project", "crm", "platform_core").
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Zielnutzer der Benachrichtigung.
    /// </summary>
    [Required]
    [MaxLength(100)]
    public string UserUid { get; set; } = string.Empty;

    /// <summary>
    /// Kategorie der Benachrichtigung, z. B. "auth.security", "project.assigned".
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string CategoryKey { get; set; } = string.Empty;

    /// <summary>
    /// Serialisierte Kanal-Präferenzen als JSON (z. B. ["in_app","email"]).
    /// </summary>
    [MaxLength(2000)]
    public string? ChannelPreferencesJson { get; set; }

    /// <summary>
    /// Serialisierte Template-Variablen als JSON (z. B. {"project_name":"..."}).
    /// </summary>
    [MaxLength(8000)]
    public string? PayloadJson { get; set; }

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Text, and separate from CategoryKey, which is required and capped at 200.
    /// </summary>
    public string CategoryId { get; set; } = string.Empty;

    /// <summary>
    /// A single channel text, separate from ChannelPreferencesJson.
    /// </summary>
    public string Channel { get; set; } = string.Empty;

    /// <summary>
    /// Nullable, while UserUid is required and capped at 100.
    /// </summary>
    public string? RecipientUserId { get; set; }

    public string? RecipientEmail { get; set; }

    public string? RecipientPhone { get; set; }

    public string? Subject { get; set; }

    /// <summary>
    /// Never null on a new instance and has no length limit.
    /// </summary>
    public string RenderedContent { get; set; } = string.Empty;

    public string? Locale { get; set; }

    public string? CorrelationId { get; set; }

    /// <summary>
    /// Empty by default; no uniqueness is declared in this class.
    /// </summary>
    public string IdempotencyKey { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no status values are listed here.
    /// </summary>
    public string StatusCode { get; set; } = string.Empty;

    /// <summary>
    /// Nullable. The class enforces no order among ScheduledAt, SentAt, DeliveredAt and FailedAt.
    /// </summary>
    public DateTime? ScheduledAt { get; set; }

    public DateTime? SentAt { get; set; }

    public DateTime? DeliveredAt { get; set; }

    public DateTime? FailedAt { get; set; }

    public string? FailureReason { get; set; }

    /// <summary>
    /// Nullable, so null and zero are different states.
    /// </summary>
    public int? RetryCount { get; set; }

    public DateTime? LastRetryAt { get; set; }

    /// <summary>
    /// Nullable, separate from TenantUid.
    /// </summary>
    public Guid? TenantId { get; set; }

    public DateTime? CreatedAt { get; set; }
}
