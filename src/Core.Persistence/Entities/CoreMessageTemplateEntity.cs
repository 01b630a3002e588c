namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für Nachrichten-Templates aus <c>core.message_template</c>.
/// </summary>
public class CoreMessageTemplateEntity
{
    /// <summary>
    /// Primärschlüssel für das Template.
    /// </summary>
    public Guid TemplateUid { get; set; }

    /// <summary>
    /// Mandant, dem das Template zugeordnet ist; null = plattformweit.
    /// </summary>
    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Fachbereich für das Template (z. B. "platform_core", "crm", "project").
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Eindeutiger technischer Key, z. B. "auth.transactional".
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string Key { get; set; } = string.Empty;

    /// <summary>
    /// Anzeigename des Templates.
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Betreff-Template; kann Platzhalter wie {{paymentLabel}} enthalten.
    /// </summary>
    [MaxLength(2000)]
    public string? SubjectTemplate { get; set; }

    /// <summary>
    /// Klartext-Body-Template; kann Platzhalter enthalten.
    /// </summary>
    [MaxLength(10000)]
    public string? BodyTextTemplate { get; set; }

    /// <summary>
    /// HTML-Body-Template; kann Platzhalter enthalten.
    /// </summary>
    [MaxLength(20000)]
    public string? BodyHtmlTemplate { get; set; }

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Letzte Aktualisierung (UTC).
    /// </summary>
    public DateTime? UpdatedAtUtc { get; set; }

    /// <summary>
    /// Nullable and separate from TenantUid, where the summary defines null as platform-wide.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Empty by default; no channel values are defined here.
    /// </summary>
    public string Channel { get; set; } = string.Empty;

    /// <summary>
    /// Separate from Key, which is required and capped at 200. This one has no length limit.
    /// </summary>
    public string TemplateKey { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no locale format is checked here.
    /// </summary>
    public string Locale { get; set; } = string.Empty;

    public string? Subject { get; set; }

    /// <summary>
    /// Never null on a new instance and has no length limit, unlike the nullable body templates
    /// capped at 10000 and 20000.
    /// </summary>
    public string Body { get; set; } = string.Empty;

    public string Format { get; set; } = string.Empty;

    public string Source { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no status values are listed.
    /// </summary>
    public string Status { get; set; } = string.Empty;

    public string Description { get; set; } = string.Empty;
}
