namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für eine Datei (ein Asset) aus <c>core.asset</c>.
/// </summary>
public class CoreFileEntity
{
    /// <summary>
    /// Primärschlüssel (File UID).
    /// </summary>
    public Guid FileUid { get; set; }

    /// <summary>
    /// Mandant, dem die Datei gehört; null = plattformweit.
    /// </summary>
    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Fachbereich / Produktbereich, in dem die Datei verwendet wird (z. B. "catalog", "marketing").
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Storage-Provider (z. B. "local"); im Product-Storage-Branch kann "image" oder "document" verwendet werden.
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string StorageProvider { get; set; } = string.Empty;

    /// <summary>
    /// Pfad im Storage-Provider (z. B. Bucket-Pfad bei S3).
    /// </summary>
    [Required]
    [MaxLength(2000)]
    public string StoragePath { get; set; } = string.Empty;

    /// <summary>
    /// Ursprünglicher Dateiname beim Upload.
    /// </summary>
    [Required]
    [MaxLength(500)]
    public string OriginalFilename { get; set; } = string.Empty;

    /// <summary>
    /// MIME-Typ der Datei.
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string ContentType { get; set; } = string.Empty;

    /// <summary>
    /// Größe in Bytes.
    /// </summary>
    public long SizeBytes { get; set; }

    /// <summary>
    /// Optionale Prüfsumme (SHA-256) als Hex-String, um Duplikate zu erkennen.
    /// </summary>
    [MaxLength(64)]
    public string? ChecksumSha256 { get; set; }

    /// <summary>
    /// Optionale Metadaten als JSON, z. B. alt-Text, Beschreibung, Uploader.
    /// </summary>
    [MaxLength(4000)]
    public string? MetadataJson { get; set; }

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Nullable Guid separate from TenantUid; nothing here copies one into the other.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Nullable and separate from CreatedAtUtc; nothing here fills it.
    /// </summary>
    public DateTime? CreatedAt { get; set; }

    /// <summary>
    /// Empty by default, with no length limit, unlike the annotated columns above.
    /// </summary>
    public string OwnerType { get; set; } = string.Empty;

    public string OwnerId { get; set; } = string.Empty;

    public string FileName { get; set; } = string.Empty;

    /// <summary>
    /// No length limit, unlike StoragePath, which is capped at 2000.
    /// </summary>
    public string StorageLocation { get; set; } = string.Empty;

    public string? UploadUrl { get; set; }

    public DateTime? UploadExpiresAt { get; set; }

    public DateTime? AuthorizationStartedAt { get; set; }

    public string? StoredObjectEtag { get; set; }

    /// <summary>
    /// Never null and empty by default, while ScanVerdict is nullable, so a new instance has status
    /// text but no verdict.
    /// </summary>
    public string ScanStatus { get; set; } = string.Empty;

    public string? ScanVerdict { get; set; }

    public DateTime? ScanRequestedAt { get; set; }

    /// <summary>
    /// Nullable like ScanRequestedAt; the class does not enforce any order between the two.
    /// </summary>
    public DateTime? ScanCompletedAt { get; set; }

    public string? ScanResultReference { get; set; }

    public string? LifecycleState { get; set; }

    public string? Description { get; set; }
}
