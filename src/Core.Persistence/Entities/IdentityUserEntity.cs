namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence-Entität für Benutzer aus <c>core.principal_account</c>.
/// </summary>
public class IdentityUserEntity
{
    /// <summary>
    /// Primärschlüssel des Benutzers (User UID).
    /// </summary>
    public Guid UserUid { get; set; }

    /// <summary>
    /// Mandant, zu dem der Benutzer gehört.
    /// </summary>
    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Benutzertyp nach Familie, z. B. internal_employee, external_platform_only.
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string UserType { get; set; } = "external_other";

    /// <summary>
    /// E-Mail-Adresse des Benutzers.
    /// </summary>
    [MaxLength(200)]
    public string? EmailAddress { get; set; }

    /// <summary>
    /// Benutzername (bevorzugter Login).
    /// </summary>
    [MaxLength(200)]
    public string? Username { get; set; }

    /// <summary>
    /// PBKDF2-gehashter Passwort-Wert im Format pbkdf2$iterations$salt$hash.
    /// </summary>
    [MaxLength(255)]
    public string? PasswordHash { get; set; }

    /// <summary>
    /// Anzeigename für die UI.
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string DisplayName { get; set; } = string.Empty;

    /// <summary>
    /// Vorname.
    /// </summary>
    [Required]
    [MaxLength(100)]
    public string FirstName { get; set; } = string.Empty;

    /// <summary>
    /// Nachname.
    /// </summary>
    [Required]
    [MaxLength(100)]
    public string LastName { get; set; } = string.Empty;

    /// <summary>
    /// Kennzeichen, ob der Benutzer aktiv ist.
    /// </summary>
    public bool IsActive { get; set; } = true;

    /// <summary>
    /// Erstellungszeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Letzte Aktualisierung (UTC).
    /// </summary>
    public DateTime UpdatedAtUtc { get; set; }

    /// <summary>
    /// Never null on a new instance, while EmailAddress is nullable and capped at 200. The class
    /// does not copy between them.
    /// </summary>
    public string Email { get; set; } = string.Empty;

    /// <summary>
    /// The documented PasswordHash format pbkdf2$iterations$salt$hash already carries a salt
    /// segment. This property is separate and is not read by anything in this class.
    /// </summary>
    public string PasswordSalt { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default with no length limit; it is distinct from UserType, which defaults to
    /// "external_other".
    /// </summary>
    public string Role { get; set; } = string.Empty;
}
