/*
 * Describes one role by a required key, with its permissions kept as JSON text of up to 4000
 * characters, plus scope, code, status and classification strings.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Identity;

public class CoreIdentityRoleEntity
{
    [Required]
    [MaxLength(100)]
    public string RoleKey { get; set; } = string.Empty;

    [MaxLength(500)]
    public string Description { get; set; }

    /// <summary>
    /// Holds null on a new instance; unlike most strings here it gets no empty-string default.
    /// </summary>
    [MaxLength(4000)]
    public string PermissionsJson { get; set; }

    public DateTime CreatedAtUtc { get; set; }

    public string RoleScope { get; set; } = string.Empty;

    public string RoleCode { get; set; } = string.Empty;

    public Guid? TenantId { get; set; }

    public string StatusCode { get; set; } = string.Empty;

    public string DisplayName { get; set; } = string.Empty;

    public string? RoleClassification { get; set; }

    public string LegacyRoleSource { get; set; } = string.Empty;
}
