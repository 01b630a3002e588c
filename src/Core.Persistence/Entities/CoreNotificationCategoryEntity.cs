namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für Benachrichtigungskategorien aus <c>core.notification_category</c>.
/// </summary>
public class CoreNotificationCategoryEntity
{
    /// <summary>
    /// Primärschlüssel für die Kategorie.
    /// </summary>
    public Guid CategoryUid { get; set; }

    /// <summary>
    /// Eindeutiger technischer Key, z. B. "auth.security".
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string CategoryKey { get; set; } = string.Empty;

    /// <summary>
    /// Fachbereich, dem die Kategorie zugeordnet ist (z. B. "platform_core").
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Standardkanäle als JSON (z. B. ["email"] oder ["email","in_app"]).
    /// </summary>
    [MaxLength(500)]
    public string? DefaultChannelsJson { get; set; }

    /// <summary>
    /// Standard-Template-Key für die Kategorie.
    /// </summary>
    [MaxLength(200)]
    public string? DefaultTemplateKey { get; set; }

    /// <summary>
    /// Kennzeichen, ob Nutzer die Kategorie nicht deaktivieren dürfen (z. B. Sicherheitskategorien).
    /// </summary>
    public bool Required { get; set; }

    /// <summary>
    /// Sekunden-Fenster für Anti-Spam-Throttling; null = kein Throttling.
    /// </summary>
    public int? ThrottlingWindowSeconds { get; set; }

    /// <summary>
    /// Maximale Anzahl Benachrichtigungen im Zeitfenster; null = unbegrenzt.
    /// </summary>
    public int? MaxNotificationsInWindow { get; set; }

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Nullable tenant Guid; this entity has no TenantUid field.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Empty by default with no length limit; CategoryKey remains the required technical key.
    /// </summary>
    public string DisplayName { get; set; } = string.Empty;

    /// <summary>
    /// A single text value beside DefaultChannelsJson; the class does not derive one from the
    /// other.
    /// </summary>
    public string DefaultChannel { get; set; } = string.Empty;

    /// <summary>
    /// Separate from DefaultChannel; both start empty.
    /// </summary>
    public string Channel { get; set; } = string.Empty;

    /// <summary>
    /// Nullable bool, so null is a third state distinct from false.
    /// </summary>
    public bool? IsSensitive { get; set; }

    /// <summary>
    /// Nullable like IsSensitive; it is not derived from Required.
    /// </summary>
    public bool? IsUserConfigurable { get; set; }
}
