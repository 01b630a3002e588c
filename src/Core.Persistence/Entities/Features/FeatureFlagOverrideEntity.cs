/*
 * Records one override value for a feature flag, narrowed by optional tenant, product area or user
 * values and stored as raw JSON text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Features
{
    public class FeatureFlagOverrideEntity
    {
        public Guid OverrideUid { get; set; }

        public Guid FlagUid { get; set; }

        public Guid? TenantUid { get; set; }

        [MaxLength(100)]
        public string? ProductArea { get; set; }

        /// <summary>
        /// UserUid here is free text up to 100 characters, while TargetUserId below is a Guid; the
        /// two are not linked.
        /// </summary>
        [MaxLength(100)]
        public string? UserUid { get; set; }

        [MaxLength(2000)]
        public string? ValueJson { get; set; }

        public DateTime CreatedAtUtc { get; set; }

        public Guid? TenantId { get; set; }

        public Guid? FeatureFlagId { get; set; }

        public string? ProductKey { get; set; }

        public Guid? TargetUserId { get; set; }

        public bool? IsActive { get; set; }
    }
}
