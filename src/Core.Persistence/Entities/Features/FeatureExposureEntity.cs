/*
 * Records one time a flag or experiment was seen, under a required key of up to 200 characters,
 * with optional tenant, product area, user, the value shown, metadata JSON and a correlation id.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Features;

public class FeatureExposureEntity
{
    public Guid ExposureUid { get; set; }

    [Required][MaxLength(200)] public string FlagOrExperimentKey { get; set; } = string.Empty;
    public Guid? TenantUid { get; set; }
    [MaxLength(100)] public string? ProductArea { get; set; }
    [MaxLength(100)] public string? UserUid { get; set; }

    // Variant name or evaluated value
    [MaxLength(500)] public string? VariantOrValue { get; set; }

    public DateTime TimestampUtc { get; set; }

    // JSON metadata (browser/device/referrer)
    [MaxLength(2000)] public string? MetadataJson { get; set; }

    /// <summary>
    /// Independent of TenantUid; both are nullable and set separately.
    /// </summary>
    public Guid? TenantId { get; set; }

    public Guid? FeatureFlagId { get; set; }

    public string? ProductKey { get; set; }

    public DateTime? ExposedAt { get; set; }

    public Guid? CorrelationId { get; set; }
}
