/*
 * Defines one feature flag with a required key and type, an optional JSON default value and a
 * kill-switch bit; it has no evaluation logic.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Features
{
    public class FeatureFlagEntity
    {
        public Guid FlagUid { get; set; }

        [Required]
        [MaxLength(200)]
        public string Key { get; set; } = string.Empty;

        [Required]
        [MaxLength(50)]
        public string Type { get; set; } = "boolean";

        /// <summary>
        /// Raw JSON text up to 2000 characters; it is never parsed or checked against Type here.
        /// </summary>
        [MaxLength(2000)]
        public string? DefaultValueJson { get; set; }

        [MaxLength(500)]
        public string? Description { get; set; }

        /// <summary>
        /// Plain bool, so a new flag starts with KillSwitch false.
        /// </summary>
        public bool KillSwitch { get; set; }

        public DateTime CreatedAtUtc { get; set; }

        public DateTime UpdatedAtUtc { get; set; }

        public Guid? TenantId { get; set; }

        public string FlagKey { get; set; } = string.Empty;

        public string Category { get; set; } = string.Empty;

        public bool? IsActive { get; set; }

        public string OwnerDomain { get; set; } = string.Empty;
    }
}
