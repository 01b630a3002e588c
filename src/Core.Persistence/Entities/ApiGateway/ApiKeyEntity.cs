/*
 * Holds one API key record as plain get/set properties with data-annotation length and required
 * rules, and has no behavior of its own. Similar-named pairs such as TenantUid and TenantId, or
 * HashedKey and KeyHash, are separate properties, so setting one leaves the other unchanged.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.ApiGateway
{
    public class ApiKeyEntity
    {
        public Guid ApiKeyUid { get; set; }

        public Guid? TenantUid { get; set; }

        public Guid? UserUid { get; set; }

        [MaxLength(100)]
        public string? ProductArea { get; set; }

        [Required]
        [MaxLength(100)]
        public string KeyType { get; set; } = "general";

        [Required]
        [MaxLength(500)]
        public string HashedKey { get; set; } = string.Empty;

        [MaxLength(200)]
        public string? KeyName { get; set; }

        [MaxLength(500)]
        public string? ScopesJson { get; set; }

        [Required]
        [MaxLength(50)]
        public string Status { get; set; } = "active";

        public DateTime CreatedAtUtc { get; set; }

        public DateTime? ExpiresAtUtc { get; set; }

        public DateTime? RevokedAtUtc { get; set; }

        public DateTime? LastUsedAtUtc { get; set; }

        public Guid? TenantId { get; set; }

        public string Name { get; set; } = string.Empty;

        public string KeyHash { get; set; } = string.Empty;

        public string CreatedByUserId { get; set; } = string.Empty;

        public string CategoryMode { get; set; } = string.Empty;

        public string DefaultAction { get; set; } = string.Empty;

        public string KeyPrefix { get; set; } = string.Empty;
    }
}
