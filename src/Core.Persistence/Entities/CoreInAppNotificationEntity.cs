namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für In-App-Benachrichtigungen aus <c>core.in_app_notification</c>.
/// </summary>
public class CoreInAppNotificationEntity
{
    /// <summary>
    /// Primärschlüssel für die In-App-Benachrichtigung.
    /// </summary>
    public Guid InAppNotificationUid { get; set; }

    /// <summary>
    /// Referenz auf die zugrunde liegende Benachrichtigung.
    /// </summary>
    public Guid NotificationUid { get; set; }

    /// <summary>
    /// Mandant, dem der Empfänger zugeordnet ist.
    /// </summary>
    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Fachbereich der Benachrichtigung (z. B. "crm", "project", "platform_core").
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Benutzer (Empfänger) der In-App-Benachrichtigung.
    /// </summary>
    [Required]
    [MaxLength(100)]
    public string UserUid { get; set; } = string.Empty;

    /// <summary>
    /// Titel der In-App-Benachrichtigung.
    /// </summary>
    [MaxLength(500)]
    public string? Title { get; set; }

    /// <summary>
    /// Text der In-App-Benachrichtigung.
    /// </summary>
    [MaxLength(2000)]
    public string? Body { get; set; }

    /// <summary>
    /// Kennzeichen, ob die Benachrichtigung gelesen wurde.
    /// </summary>
    public bool IsRead { get; set; }

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Nullable and separate from TenantUid; either may be set without the other.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Never null and has no length limit, whereas UserUid is required and capped at 100.
    /// </summary>
    public string RecipientUserId { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default. The class defines no allowed values, and IsRead is a separate flag.
    /// </summary>
    public string Status { get; set; } = string.Empty;

    /// <summary>
    /// Nullable, separate from CreatedAtUtc.
    /// </summary>
    public DateTime? CreatedAt { get; set; }

    /// <summary>
    /// Nullable Guid, separate from the non-nullable NotificationUid.
    /// </summary>
    public Guid? NotificationId { get; set; }

    /// <summary>
    /// Empty by default, with no length limit.
    /// </summary>
    public string Category { get; set; } = string.Empty;
}
