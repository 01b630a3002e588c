namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für Push-Geräte-/Tokenregistrierungen aus <c>core.push_registration</c>.
/// </summary>
public class CorePushRegistrationEntity
{
    /// <summary>
    /// Primärschlüssel für die Registrierung.
    /// </summary>
    public Guid PushRegistrationUid { get; set; }

    /// <summary>
    /// App-Tenant, dem die Registrierung zugeordnet ist.
    /// </summary>
    public Guid TenantUid { get; set; }

    /// <summary>
    /// Benutzer, dem die Registrierung gehoert.
    /// </summary>
    public Guid UserUid { get; set; }

    /// <summary>
    /// Push-Token des Geraets bzw. der Installation.
    /// </summary>
    [Required]
    [MaxLength(4000)]
    public string Token { get; set; } = string.Empty;

    /// <summary>
    /// App-Identifier innerhalb des Produkts, z. B. "mobile" oder "worker-mobile".
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string AppIdentifier { get; set; } = string.Empty;

    /// <summary>
    /// Zielplattform der Registrierung.
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string Platform { get; set; } = string.Empty;

    /// <summary>
    /// Produktcode des Clients, falls fachlich benoetigt.
    /// </summary>
    [MaxLength(100)]
    public string? ProductCode { get; set; }

    /// <summary>
    /// Erstregistrierungszeit (UTC).
    /// </summary>
    public DateTime RegisteredAtUtc { get; set; }

    /// <summary>
    /// Letzter bekannter Aktivitaetszeitpunkt fuer den Token (UTC).
    /// </summary>
    public DateTime? LastSeenAtUtc { get; set; }

    /// <summary>
    /// Text, while UserUid is a Guid; the class does not convert between them.
    /// </summary>
    public string UserId { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default with no length limit, while Token is required and capped at 4000.
    /// </summary>
    public string DeviceToken { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; separate from Platform, which is capped at 50.
    /// </summary>
    public string Provider { get; set; } = string.Empty;

    /// <summary>
    /// Nullable bool, so null is a third state beside true and false.
    /// </summary>
    public bool? IsActive { get; set; }

    /// <summary>
    /// Nullable, separate from the non-nullable RegisteredAtUtc.
    /// </summary>
    public DateTime? RegisteredAt { get; set; }

    public DateTime? UnregisteredAt { get; set; }

    public DateTime? LastUsedAt { get; set; }

    /// <summary>
    /// Nullable, separate from TenantUid.
    /// </summary>
    public Guid? TenantId { get; set; }
}
