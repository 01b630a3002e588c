/*
 * Stores one secret entry by key and scope, with the value already in its stored text form and
 * optional JSON metadata.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Config
{
    public class CoreSecretEntryEntity
    {
        public Guid SecretUid { get; set; }

        public Guid? TenantUid { get; set; }

        [Required]
        [MaxLength(50)]
        public string ScopeType { get; set; } = "environment";

        [Required]
        [MaxLength(200)]
        public string Key { get; set; } = string.Empty;

        /// <summary>
        /// Holds whatever text the caller supplies; nothing in this class encrypts or decrypts it,
        /// and [Required] rejects the empty default.
        /// </summary>
        [Required]
        [MaxLength(8000)]
        public string EncryptedValue { get; set; } = string.Empty;

        public DateTime CreatedAtUtc { get; set; }

        public DateTime? UpdatedAtUtc { get; set; }

        public Guid? TenantId { get; set; }

        public string SecretName { get; set; } = string.Empty;

        public string OwnerDomain { get; set; } = string.Empty;

        public string? MetadataJson { get; set; }
    }
}
