namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für gespeicherte Grid-Zustände aus <c>core.grid_state</c>.
/// </summary>
public class CoreGridStateEntity
{
    /// <summary>
    /// Primärschlüssel (Grid-State UID).
    /// </summary>
    public Guid GridStateUid { get; set; }

    /// <summary>
    /// Mandant, dem der Grid-Zustand gehört.
    /// </summary>
    public Guid TenantUid { get; set; }

    /// <summary>
    /// Produktcode (z. B. "hub", "mp").
    /// </summary>
    [Required]
    [MaxLength(64)]
    public string ProductCode { get; set; } = string.Empty;

    /// <summary>
    /// Eindeutiger Datasource-Key, z. B. "{ProductCode}/{TableName}/{ViewName}".
    /// </summary>
    [Required]
    [MaxLength(255)]
    public string DatasourceKey { get; set; } = string.Empty;

    /// <summary>
    /// Zielnutzer; null bedeutet globaler Default für alle Nutzer.
    /// </summary>
    public Guid? UserUid { get; set; }

    /// <summary>
    /// Serialisierter Grid-State als JSONB.
    /// </summary>
    [Required]
    public string StateJson { get; set; } = "{}";

    /// <summary>
    /// Kennzeichnung als Mandanten-Standard.
    /// </summary>
    public bool IsGlobal { get; set; }

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Letzte Aktualisierung (UTC).
    /// </summary>
    public DateTime UpdatedAtUtc { get; set; }
}
