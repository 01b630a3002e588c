namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für Benachrichtigungstemplates aus <c>core.notification_template</c>.
/// </summary>
public class CoreNotificationTemplateEntity
{
    /// <summary>
    /// Primärschlüssel für das Template.
    /// </summary>
    public Guid TemplateUid { get; set; }

    /// <summary>
    /// Kategorie-Key, für die das Template gilt (z. B. "auth.security").
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string CategoryKey { get; set; } = string.Empty;

    /// <summary>
    /// Zustellungskanal (z. B. "email", "in_app", "sms").
    /// </summary>
    [Required]
    [MaxLength(20)]
    public string Channel { get; set; } = string.Empty;

    /// <summary>
    /// Mandant, dem das Template zugeordnet ist.
    /// </summary>
    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Fachbereich für das Template (z. B. "platform_core").
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Titel-Vorlage mit platzhaltern wie {{variable}}.
    /// </summary>
    [MaxLength(500)]
    public string? TitleTemplate { get; set; }

    /// <summary>
    /// Body-Vorlage mit platzhaltern wie {{variable}}.
    /// </summary>
    [MaxLength(4000)]
    public string? BodyTemplate { get; set; }

    /// <summary>
    /// Optionale Metadaten als JSON.
    /// </summary>
    [MaxLength(2000)]
    public string? MetadataJson { get; set; }

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Letzte Aktualisierung (UTC).
    /// </summary>
    public DateTime UpdatedAtUtc { get; set; }

    /// <summary>
    /// Nullable, separate from TenantUid.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Separate from CategoryKey; empty by default with no length limit.
    /// </summary>
    public string TemplateKey { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no locale format is checked here.
    /// </summary>
    public string Locale { get; set; } = string.Empty;

    /// <summary>
    /// Nullable with no length limit, while TitleTemplate is capped at 500.
    /// </summary>
    public string? Subject { get; set; }

    /// <summary>
    /// Never null on a new instance and has no length limit, while BodyTemplate is nullable and
    /// capped at 4000.
    /// </summary>
    public string Body { get; set; } = string.Empty;

    public string Format { get; set; } = string.Empty;

    public string Source { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no status values are listed.
    /// </summary>
    public string Status { get; set; } = string.Empty;

    /// <summary>
    /// Nullable bool, so null is distinct from false.
    /// </summary>
    public bool? IsEnabled { get; set; }
}
