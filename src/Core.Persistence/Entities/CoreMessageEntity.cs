namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für ausgehende E-Mails aus <c>core.message</c>.
/// </summary>
public class CoreMessageEntity
{
    /// <summary>
    /// Primärschlüssel für die E-Mail.
    /// </summary>
    public Guid MessageUid { get; set; }

    /// <summary>
    /// Mandant, dem die E-Mail zugeordnet ist.
    /// </summary>
    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Fachbereich, der die E-Mail ausgelöst hat (z. B. "crm", "project", "platform_core").
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Versandkanal der Nachricht (z. B. "email").
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string Channel { get; set; } = "email";

    /// <summary>
    /// Empfänger-Adresse.
    /// </summary>
    [Required]
    [MaxLength(500)]
    public string ToAddress { get; set; } = string.Empty;

    /// <summary>
    /// Absender-Adresse. Leer lässt den Versand-Provider einen Standard nutzen.
    /// </summary>
    [MaxLength(500)]
    public string? FromAddress { get; set; }

    /// <summary>
    /// Betreffzeile; kann bei templated E-Mails leer sein.
    /// </summary>
    [MaxLength(500)]
    public string? Subject { get; set; }

    /// <summary>
    /// Klartext-Body bei nicht-templated E-Mails oder Fallback.
    /// </summary>
    [MaxLength(10000)]
    public string? BodyText { get; set; }

    /// <summary>
    /// HTML-Body bei nicht-templated E-Mails.
    /// </summary>
    [MaxLength(20000)]
    public string? BodyHtml { get; set; }

    /// <summary>
    /// Template-Key wie "auth.transactional" ohne Render-spezifische Werte.
    /// </summary>
    [MaxLength(200)]
    public string? TemplateKey { get; set; }

    /// <summary>
    /// Serialisierte Template-Variablen als JSON.
    /// </summary>
    [MaxLength(4000)]
    public string? TemplateVariablesJson { get; set; }

    /// <summary>
    /// Optionale Metadaten als JSON (Product-Area, Tags, Korrelation, ...).
    /// </summary>
    [MaxLength(2000)]
    public string? MetadataJson { get; set; }

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Nullable, separate from TenantUid.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Nullable, separate from CreatedAtUtc.
    /// </summary>
    public DateTime? CreatedAt { get; set; }

    /// <summary>
    /// Separate from Channel, which defaults to "email" and is capped at 50. This one starts empty
    /// and has no length limit.
    /// </summary>
    public string ChannelType { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no status values are defined here.
    /// </summary>
    public string StatusCode { get; set; } = string.Empty;

    public string RecipientType { get; set; } = string.Empty;

    /// <summary>
    /// Text rather than a Guid, with no length limit.
    /// </summary>
    public string RecipientId { get; set; } = string.Empty;

    public string SourceProductCode { get; set; } = string.Empty;

    public string SourceEntityType { get; set; } = string.Empty;

    public string SourceEntityId { get; set; } = string.Empty;

    /// <summary>
    /// Nullable, and distinct from TemplateKey, which is capped at 200.
    /// </summary>
    public string? TemplateCode { get; set; }

    /// <summary>
    /// Nullable with no length limit, while ToAddress is required and capped at 500.
    /// </summary>
    public string? DestinationAddress { get; set; }

    /// <summary>
    /// Nullable with no length limit, while Subject is capped at 500.
    /// </summary>
    public string? SubjectLine { get; set; }

    /// <summary>
    /// Never null on a new instance, unlike the nullable BodyText and BodyHtml, and has no length
    /// limit.
    /// </summary>
    public string BodyContent { get; set; } = string.Empty;

    public string? ProviderName { get; set; }

    public string? ProviderMessageId { get; set; }

    public string? ProviderStatus { get; set; }

    public string? CorrelationId { get; set; }

    /// <summary>
    /// Nullable; null means no error text was stored.
    /// </summary>
    public string? ErrorSummary { get; set; }

    public string Description { get; set; } = string.Empty;
}
