namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence entity for SSO/provider links (mapped to table: core.user_auth_provider).
/// </summary>
public class UserAuthProviderEntity
{
    /// <summary>
    /// Primary key (User Auth Provider UID).
    /// </summary>
    public Guid UserAuthProviderUid { get; set; }

    /// <summary>
    /// Linked user UID.
    /// </summary>
    public Guid UserUid { get; set; }

    /// <summary>
    /// Provider key such as microsoft.
    /// </summary>
    [Required]
    [MaxLength(64)]
    public string ProviderName { get; set; } = string.Empty;

    /// <summary>
    /// Provider-specific user ID.
    /// </summary>
    [Required]
    [MaxLength(512)]
    public string ProviderUserId { get; set; } = string.Empty;

    /// <summary>
    /// Provider-specific email (optional).
    /// </summary>
    [MaxLength(512)]
    public string? ProviderEmail { get; set; }

    /// <summary>
    /// Optional provider payload serialized as JSON.
    /// </summary>
    [MaxLength(4000)]
    public string? ProviderPayloadJson { get; set; }

    /// <summary>
    /// Creation timestamp.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Update timestamp.
    /// </summary>
    public DateTime UpdatedAtUtc { get; set; }

    /// <summary>
    /// Nullable, separate from the non-nullable UserUid; nothing here keeps them equal.
    /// </summary>
    public Guid? PlatformUserId { get; set; }

    /// <summary>
    /// Separate from ProviderName, which is required and capped at 64. This one starts empty and
    /// has no length limit.
    /// </summary>
    public string Provider { get; set; } = string.Empty;
}
