/*
 * Links one user to one tenant, carrying role, property and product-area lists as JSON text, plus
 * code strings for role, status, member type and scope.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Identity;

// Core platform-wide membership linking a user to a tenant.
public class CoreIdentityMembershipEntity
{
    public Guid MembershipUid { get; set; }

    public Guid TenantUid { get; set; }

    public Guid UserUid { get; set; }

    /// <summary>
    /// RolesJson, PropertiesJson and ProductAreasJson have no initializer, so a new instance holds
    /// null in them until they are set.
    /// </summary>
    [MaxLength(2000)]
    public string RolesJson { get; set; }

    [MaxLength(4000)]
    public string PropertiesJson { get; set; }

    [MaxLength(1000)]
    public string ProductAreasJson { get; set; }

    public DateTime CreatedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public Guid? UserId { get; set; }

    public string RoleCode { get; set; } = string.Empty;

    public string StatusCode { get; set; } = string.Empty;

    public string MemberType { get; set; } = string.Empty;

    public string? LegacyMemberGuid { get; set; }

    public string ScopeType { get; set; } = string.Empty;

    public string? ScopeSelector { get; set; }
}
