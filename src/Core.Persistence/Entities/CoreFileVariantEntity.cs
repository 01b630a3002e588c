namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für eine abgeleitete Variante einer Datei aus <c>core.asset_variant</c>.
/// </summary>
public class CoreFileVariantEntity
{
    /// <summary>
    /// Primärschlüssel (Variant UID).
    /// </summary>
    public Guid VariantUid { get; set; }

    /// <summary>
    /// UID der referenzierten Basisdatei.
    /// </summary>
    public Guid FileUid { get; set; }

    /// <summary>
    /// Technischer Key der Variante (z. B. "original", "thumb").
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string VariantKey { get; set; } = string.Empty;

    /// <summary>
    /// Typ der Variante (z. B. "image", "pdf-preview").
    /// </summary>
    [Required]
    [MaxLength(20)]
    public string VariantType { get; set; } = "image";

    /// <summary>
    /// Pfad im Storage-Provider zur Variante.
    /// </summary>
    [Required]
    [MaxLength(2000)]
    public string StoragePath { get; set; } = string.Empty;

    /// <summary>
    /// MIME-Typ der Variante.
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string ContentType { get; set; } = string.Empty;

    /// <summary>
    /// Optionale Breite in Pixeln.
    /// </summary>
    public int? Width { get; set; }

    /// <summary>
    /// Optionale Höhe in Pixeln.
    /// </summary>
    public int? Height { get; set; }

    /// <summary>
    /// Größe in Bytes.
    /// </summary>
    public long SizeBytes { get; set; }

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Nullable tenant Guid; this entity has no TenantUid field.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Nullable Guid separate from the non-nullable FileUid; the class does not keep them equal.
    /// </summary>
    public Guid? FileEntityId { get; set; }

    /// <summary>
    /// Empty by default with no length limit, unlike VariantKey (50) and VariantType (20, default
    /// "image").
    /// </summary>
    public string VariantKind { get; set; } = string.Empty;

    /// <summary>
    /// Nullable, separate from CreatedAtUtc.
    /// </summary>
    public DateTime? CreatedAt { get; set; }

    /// <summary>
    /// No length limit, unlike StoragePath, which is required and capped at 2000.
    /// </summary>
    public string StorageLocation { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no Required or MaxLength attribute applies.
    /// </summary>
    public string StorageProvider { get; set; } = string.Empty;
}
