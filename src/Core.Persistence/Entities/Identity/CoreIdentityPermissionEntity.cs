/*
 * Describes one permission by a required key of up to 100 characters, with description, display
 * name, status, risk level and role-scope text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Identity;

public class CoreIdentityPermissionEntity
{
    [Required]
    [MaxLength(100)]
    public string PermissionKey { get; set; } = string.Empty;

    /// <summary>
    /// No initializer, so Description is null on a new instance until set.
    /// </summary>
    [MaxLength(500)]
    public string Description { get; set; }

    public DateTime CreatedAtUtc { get; set; }

    public string RoleScope { get; set; } = string.Empty;

    public Guid? TenantId { get; set; }

    public string StatusCode { get; set; } = string.Empty;

    public string DisplayName { get; set; } = string.Empty;

    public string? RiskLevel { get; set; }

    public string LegacyRoleSource { get; set; } = string.Empty;
}
