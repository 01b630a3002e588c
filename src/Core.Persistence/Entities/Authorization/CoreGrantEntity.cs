/*
 * Records a grant that links a user to a role, optionally within a tenant, and gives it an
 * effective-from time and an optional end time.
 */
using System;

namespace Core.Persistence.Entities.Authorization
{
    public class CoreGrantEntity
    {
        public Guid GrantUid { get; set; }

        public Guid UserUid { get; set; }

        public Guid RoleUid { get; set; }

        public Guid? TenantUid { get; set; }

        public string? AttributesJson { get; set; }

        public DateTime EffectiveFromUtc { get; set; }

        /// <summary>
        /// A null value leaves the end open; the class itself never compares these dates or reads
        /// IsActive.
        /// </summary>
        public DateTime? EffectiveToUtc { get; set; }

        public DateTime CreatedAtUtc { get; set; }

        /// <summary>
        /// These navigation references stay null unless loaded or assigned, and the Guid key
        /// properties beside them are set independently.
        /// </summary>
        public IdentityUserEntity? IdentityUser { get; set; }

        public CoreRoleEntity? Role { get; set; }

        public TenantEntity? Tenant { get; set; }

        public Guid? TenantId { get; set; }

        public string Subject { get; set; } = string.Empty;

        public Guid? RoleId { get; set; }

        public bool? IsActive { get; set; }

        public DateTime? ExpiresAt { get; set; }

        public string ScopeKind { get; set; } = string.Empty;

        public string? PolicyId { get; set; }
    }
}
