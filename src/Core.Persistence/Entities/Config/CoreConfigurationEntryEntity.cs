/*
 * Stores one configuration entry as a key with optional JSON value text, scoped by ScopeType and
 * optional tenant values; the class holds data only.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Config
{
    public class CoreConfigurationEntryEntity
    {
        public Guid ConfigUid { get; set; }

        public Guid? TenantUid { get; set; }

        [Required]
        [MaxLength(50)]
        public string ScopeType { get; set; } = "global";

        [Required]
        [MaxLength(200)]
        public string Key { get; set; } = string.Empty;

        /// <summary>
        /// The value is raw JSON text up to 8000 characters; it is not parsed or validated as JSON
        /// here.
        /// </summary>
        [MaxLength(8000)]
        public string? ValueJson { get; set; }

        public DateTime CreatedAtUtc { get; set; }

        public DateTime? UpdatedAtUtc { get; set; }

        public Guid? TenantId { get; set; }

        public string EntryKey { get; set; } = string.Empty;

        public string Category { get; set; } = string.Empty;

        public bool? IsActive { get; set; }

        public string OwnerDomain { get; set; } = string.Empty;
    }
}
