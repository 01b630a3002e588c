namespace Core.Persistence.Entities;

using System;

/// <summary>
/// Persistence-Entität für einmalige externe Passwort-Reset-Tokens aus
/// <c>core.external_password_reset_token</c>.
/// Der Klartext-Token wird niemals gespeichert; nur der SHA-256-Hash.
/// Wird der Reset für ein noch nicht auf Platform-Core migriertes Mandanten-
/// Konto mit einem SSO-Login aufgelöst, hält die Zeile zusätzlich die zu
/// verknüpfenden SSO-Providerdaten, bis <c>MarkUsedAsync(tokenUid)</c> aufgerufen wird.
/// </summary>
public class ExternalPasswordResetTokenEntity
{
    /// <summary>
    /// Primärschlüssel.
    /// </summary>
    public Guid TokenUid { get; set; }

    /// <summary>
    /// UID des Principal-Mitglieds (Consumer- oder E-Connector-User), für das
    /// das Token ausgestellt wurde.
    /// </summary>
    public Guid UserUid { get; set; }

    /// <summary>
    /// Mandant, in dem die externe Frage erfolgte; wird beim Einloesen bestaetigt.
    /// </summary>
    public Guid TenantUid { get; set; }

    /// <summary>
    /// SSO-Provider-Key (z. B. "google"), falls der Reset für ein externes Konto
    /// mit anhängigem SSO-Login ausgelöst wurde.
    /// </summary>
    public string? PendingProviderKey { get; set; }

    /// <summary>
    /// Provider-User-Id des anhängigen SSO-Logins.
    /// </summary>
    public string? PendingProviderUserId { get; set; }

    /// <summary>
    /// Provider-Email des anhängigen SSO-Logins.
    /// </summary>
    public string? PendingProviderEmail { get; set; }

    /// <summary>
    /// Optionaler Provider-Displayname des anhängigen SSO-Logins.
    /// </summary>
    public string? PendingProviderDisplayName { get; set; }

    /// <summary>
    /// Produktcode des Mandanten, aus dem die externe Frage stammte.
    /// </summary>
    public string ProductCode { get; set; } = string.Empty;

    /// <summary>
    /// Zweck des Tokens (z. B. "platform-core-login-recovery" oder
    /// "platform-core-login-migration-recovery").
    /// </summary>
    public string Purpose { get; set; } = string.Empty;

    /// <summary>
    /// Lowercase SHA-256-Hex des Klartext-Tokens.
    /// </summary>
    public string TokenHash { get; set; } = string.Empty;

    /// <summary>
    /// Zustellungsadresse (E-Mail), an die der Token versendet wurde.
    /// </summary>
    public string DeliveryAddress { get; set; } = string.Empty;

    /// <summary>
    /// Erstellzeitpunkt (UTC).
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Ablaufzeitpunkt (UTC).
    /// </summary>
    public DateTime ExpiresAtUtc { get; set; }

    /// <summary>
    /// Einloesezeitpunkt (UTC), null solange noch nicht verwendet.
    /// </summary>
    public DateTime? UsedAtUtc { get; set; }

    /// <summary>
    /// Anzahl fehlerhaft eingegebener Reset-Codes fuer dieses Token.
    /// </summary>
    public int FailedAttemptCount { get; set; }

    /// <summary>
    /// Zeitpunkt des letzten Fehlversuchs (UTC).
    /// </summary>
    public DateTime? LastFailedAttemptAtUtc { get; set; }

    /// <summary>
    /// Bis zu diesem Zeitpunkt ist die weitere Reset-Code-Eingabe gesperrt.
    /// </summary>
    public DateTime? LockedUntilUtc { get; set; }

    /// <summary>
    /// Empty by default with no length limit; no uniqueness is declared in this class.
    /// </summary>
    public string Selector { get; set; } = string.Empty;

    /// <summary>
    /// Separate from TokenHash, whose documented format is lowercase SHA-256 hex. No format or
    /// length is enforced on this one.
    /// </summary>
    public string VerifierHash { get; set; } = string.Empty;

    /// <summary>
    /// Separate from PendingProviderKey. Unlike that property, this one is never null on a new
    /// instance.
    /// </summary>
    public string Provider { get; set; } = string.Empty;

    /// <summary>
    /// Stored as text rather than DateTime?, so it cannot be compared with UsedAtUtc or
    /// ExpiresAtUtc without parsing.
    /// </summary>
    public string? ConsumedAt { get; set; }

    /// <summary>
    /// Nullable, and separate from DeliveryAddress and PendingProviderEmail; nothing here copies
    /// between them.
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    /// Nullable, separate from the non-nullable UserUid.
    /// </summary>
    public Guid? PlatformUserId { get; set; }

    /// <summary>
    /// Nullable, separate from the non-nullable ExpiresAtUtc; nothing here keeps the two equal.
    /// </summary>
    public DateTime? ExpiresAt { get; set; }
}
