namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für Indexierungsjobs aus <c>core.indexing_job</c>.
/// </summary>
public partial class CoreIndexingJobEntity
{
    /// <summary>
    /// Primärschlüssel für den Job.
    /// </summary>
    public Guid JobUid { get; set; }

    /// <summary>
    /// Name des Suchindex.
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string IndexName { get; set; } = string.Empty;

    /// <summary>
    /// Eindeutige Dokument-ID.
    /// </summary>
    [Required]
    [MaxLength(100)]
    public string DocumentUid { get; set; } = string.Empty;

    /// <summary>
    /// Operation: "index" oder "delete".
    /// </summary>
    [Required]
    [MaxLength(20)]
    public string Operation { get; set; } = "index";

    /// <summary>
    /// Aktueller Status (pending, processing, completed, failed).
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string Status { get; set; } = "pending";

    /// <summary>
    /// Fachlicher Bereich des Dokuments, z. B. crm, project oder platform.
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Mandant, dem das Dokument gehoert.
    /// </summary>
    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Optionaler JSON-Payload für Create/Update-Operationen.
    /// </summary>
    [MaxLength(16000)]
    public string? PayloadJson { get; set; }

    /// <summary>
    /// Zähler für Fehlversuche.
    /// </summary>
    public int RetryCount { get; set; }

    /// <summary>
    /// Zeitpunkt des letzten Verarbeitungsversuchs (UTC).
    /// </summary>
    public DateTime? LastAttemptAtUtc { get; set; }

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Nullable and separate from TenantUid; nothing here copies between them.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Nullable with no length limit; no uniqueness is declared in this class.
    /// </summary>
    public string? DedupKey { get; set; }

    /// <summary>
    /// Nullable; null means no runner id was recorded.
    /// </summary>
    public Guid? RunnerId { get; set; }

    /// <summary>
    /// Empty by default with no length limit, unlike Operation (20) and Status (50).
    /// </summary>
    public string HandlerKind { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no allowed values are listed here.
    /// </summary>
    public string Role { get; set; } = string.Empty;

    /// <summary>
    /// Text rather than a Guid, and never null on a new instance. Its relation to TenantUid and
    /// TenantId is not set here.
    /// </summary>
    public string ScopeTenantIdText { get; set; } = string.Empty;
}
