namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für Nutzer-Benachrichtigungspräferenzen aus <c>core.notification_preferences</c>.
/// </summary>
public class CoreNotificationPreferencesEntity
{
    /// <summary>
    /// Primärschlüssel für die Präferenzen.
    /// </summary>
    public Guid PreferencesUid { get; set; }

    /// <summary>
    /// Mandant, dem die Präferenzen zugeordnet sind.
    /// </summary>
    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Fachbereich für die Präferenzen (z. B. "platform_core").
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Nutzer, dessen Benachrichtigungspräferenzen diese Einträge repräsentieren.
    /// </summary>
    [Required]
    [MaxLength(100)]
    public string UserUid { get; set; } = string.Empty;

    /// <summary>
    /// Serialisierte Kanal-Präferenzen als JSON, z. B. {"email":true,"in_app":true}.
    /// </summary>
    [MaxLength(2000)]
    public string? ChannelPreferencesJson { get; set; }

    /// <summary>
    /// Serialisierte Kategorie-Präferenzen als JSON, z. B. {“project.assigned”:false}.
    /// </summary>
    [MaxLength(4000)]
    public string? CategoryPreferencesJson { get; set; }

    /// <summary>
    /// Serialisierte Quiet-Hours-Konfiguration als JSON, z. B. {"startHour":22,"endHour":7}.
    /// </summary>
    [MaxLength(1000)]
    public string? QuietHoursJson { get; set; }

    /// <summary>
    /// Registrierte Geräte-Tokens als JSON, z. B. [{"token":"...","platform":"ios"}].
    /// </summary>
    [MaxLength(4000)]
    public string? DeviceTokensJson { get; set; }

    /// <summary>
    /// Zeitpunkt der letzten Änderung (UTC).
    /// </summary>
    public DateTime UpdatedAtUtc { get; set; }

    /// <summary>
    /// Nullable and separate from TenantUid; nothing here copies between them.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Never null on a new instance and has no length limit, while UserUid is required and capped
    /// at 100.
    /// </summary>
    public string RecipientUserId { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no scope values are defined here.
    /// </summary>
    public string Scope { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default, with no length limit.
    /// </summary>
    public string ScopeKey { get; set; } = string.Empty;

    /// <summary>
    /// Never null, but defaults to an empty string rather than "{}", which a JSON parser rejects.
    /// Unlike the other JSON columns, it has no length limit.
    /// </summary>
    public string PreferenceJson { get; set; } = string.Empty;
}
