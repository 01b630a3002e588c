using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence.Entities.Versioning;

/// <summary>
/// EF Core entity for client-specific API version pins with validation.
/// </summary>
[Microsoft.EntityFrameworkCore.Index(nameof(ClientId), IsUnique = true)]
public partial class ClientVersionPinEntity
{
    [System.ComponentModel.DataAnnotations.Key]
    public Guid PinUid { get; set; }

    [System.ComponentModel.DataAnnotations.Required]
    [System.ComponentModel.DataAnnotations.MaxLength(50)]
    public string ClientId { get; set; } = string.Empty;

    [System.ComponentModel.DataAnnotations.Required]
    [System.ComponentModel.DataAnnotations.MaxLength(50)]
    [System.ComponentModel.DataAnnotations.RegularExpression(@"^\d+\.\d+\.\d+(-[a-zA-Z0-9\-\.]+)?$", ErrorMessage = "PinnedVersion must be a valid semantic version")]
    public string PinnedVersion { get; set; } = string.Empty;

    [System.ComponentModel.DataAnnotations.MaxLength(30)]
    public string? Reason { get; set; }

    public DateTimeOffset? ExpiresAtUtc { get; set; }

    /// <summary>
    /// Gets whether this pin has expired.
    /// </summary>
    public bool IsExpired => ExpiresAtUtc.HasValue && ExpiresAtUtc.Value < DateTimeOffset.UtcNow;

    /// <summary>
    /// Gets whether this pin is currently active (not expired).
    /// </summary>
    public bool IsActive => !IsExpired;

    /// <summary>
    /// Gets whether this pin has an expiration date.
    /// </summary>
    public bool HasExpiration => ExpiresAtUtc.HasValue;

    /// <summary>
    /// Gets the time remaining until expiration, or null if no expiration is set.
    /// </summary>
    public TimeSpan? TimeUntilExpiration => ExpiresAtUtc?.Subtract(DateTimeOffset.UtcNow);

    /// <summary>
    /// Gets whether this is a permanent pin.
    /// </summary>
    public bool IsPermanent => !HasExpiration;

    /// <summary>
    /// Gets whether this is a temporary pin (has expiration).
    /// </summary>
    public bool IsTemporary => HasExpiration;

    public Guid? TenantId { get; set; }

    public Guid? EffectiveVersionId { get; set; }

    public string PinStrategy { get; set; } = string.Empty;
}

public static class ClientVersionPinEntityConfiguration
{
    public static void ConfigureClientVersionPin(this ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<ClientVersionPinEntity>(entity =>
        {
            entity.ToTable("client_version_pins", "versioning");
            entity.HasKey(e => e.PinUid);
            entity.Property(e => e.PinUid).ValueGeneratedNever();
            entity.HasIndex(e => e.ClientId).IsUnique();
        });
    }
}
