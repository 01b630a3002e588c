namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für geplante Benachrichtigungen aus <c>core.notification_schedule</c>.
/// </summary>
public class CoreNotificationScheduleEntity
{
    /// <summary>
    /// Primärschlüssel für den Zeitplan.
    /// </summary>
    public Guid ScheduleUid { get; set; }

    /// <summary>
    /// Referenz auf die zugrunde liegende Anfrage.
    /// </summary>
    public Guid NotificationUid { get; set; }

    /// <summary>
    /// Zeitpunkt (UTC), zu dem der Kanal 1 erstmalig zugestellt werden soll.
    /// </summary>
    public DateTime ExecuteAtUtc { get; set; }

    /// <summary>
    /// Status des Zeitplans (z. B. "pending", "completed", "cancelled").
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string Status { get; set; } = "pending";

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Text rather than a Guid like NotificationUid, and empty by default.
    /// </summary>
    public string NotificationId { get; set; } = string.Empty;

    /// <summary>
    /// Nullable, separate from the non-nullable ExecuteAtUtc.
    /// </summary>
    public DateTime? ScheduledAt { get; set; }

    /// <summary>
    /// Nullable, so null and zero differ.
    /// </summary>
    public int? RetryCount { get; set; }

    public DateTime? LastAttemptAt { get; set; }

    public string? FailureReason { get; set; }

    /// <summary>
    /// Nullable tenant Guid; this entity has no TenantUid field.
    /// </summary>
    public Guid? TenantId { get; set; }
}
