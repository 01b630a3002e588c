/*
 * Holds one user account with email, phone, display and personal names, status strings, a platform
 * role, and password hash and salt stored as text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Identity;

// Core platform-wide user. NO TenantUid — a user can belong to multiple tenants.
public class CoreIdentityUserEntity
{
    public Guid UserUid { get; set; }

    [Required]
    [MaxLength(256)]
    public string PrimaryEmail { get; set; } = string.Empty;

    [MaxLength(50)]
    public string Phone { get; set; }

    [MaxLength(200)]
    public string DisplayName { get; set; }

    /// <summary>
    /// Status starts as active while StatusCode starts empty; the two are set separately.
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string Status { get; set; } = "active";

    public DateTime CreatedAtUtc { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }

    /// <summary>
    /// PrimaryEmail and Email are distinct properties; nothing here keeps them equal.
    /// </summary>
    public string Email { get; set; } = string.Empty;

    public Guid? LegacyUserGuid { get; set; }

    public string PlatformRole { get; set; } = string.Empty;

    public string StatusCode { get; set; } = string.Empty;

    public string PasswordHash { get; set; } = string.Empty;

    public string PasswordSalt { get; set; } = string.Empty;

    public string? FirstName { get; set; }

    public string? LastName { get; set; }
}
