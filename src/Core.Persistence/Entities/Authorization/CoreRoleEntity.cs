/*
 * Describes one role with required code and display-name text, optional tenant links and flags,
 * and a collection of role-permission links; it is a plain data holder with no logic.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Authorization
{
    public class CoreRoleEntity
    {
        public Guid RoleUid { get; set; }

        /// <summary>
        /// [Required] rejects empty strings by default, so the empty-string default fails
        /// validation until a real code is set; the limit is 120 characters.
        /// </summary>
        [Required]
        [MaxLength(120)]
        public string RoleCode { get; set; } = string.Empty;

        [Required]
        [MaxLength(200)]
        public string DisplayName { get; set; } = string.Empty;

        [MaxLength(400)]
        public string? Description { get; set; }

        /// <summary>
        /// Plain bool that defaults to false, unlike the nullable IsSystem below; the two are
        /// independent properties.
        /// </summary>
        public bool IsSystemRole { get; set; }

        public Guid? TenantId { get; set; }

        public string RoleKey { get; set; } = string.Empty;

        public bool? IsLegacyProjection { get; set; }

        public Guid? TenantUid { get; set; }

        public string? SystemKey { get; set; }

        public bool? IsSystem { get; set; }

        public bool? IsTenantAssignable { get; set; }

        public bool? IsSupportRole { get; set; }

        public bool? IsReadOnly { get; set; }

        public DateTime? CreatedAtUtc { get; set; }

        public DateTime? UpdatedAtUtc { get; set; }

        public DateTime? DeletedAtUtc { get; set; }

        public TenantEntity? Tenant { get; set; }

        /// <summary>
        /// Starts as an empty List, so callers can add permissions without a null check.
        /// </summary>
        public ICollection<CoreRolePermissionEntity> RolePermissions { get; set; } = new List<CoreRolePermissionEntity>();
    }
}
