/*
 * Stores one measured value as a double under a required metric key, with optional tenant and
 * product area, a timestamp, optional period bounds, dimensions and filter JSON, and text for
 * category, retention class and aggregation kind.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Reporting;

public class AnalyticsMetricEntity
{
    public System.Guid MetricUid { get; set; }

    [Required]
    [MaxLength(200)]
    public string MetricKey { get; set; } = string.Empty;

    public System.Guid? TenantUid { get; set; }

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    public System.DateTime TimestampUtc { get; set; }

    /// <summary>
    /// Defaults to 0, so an unset metric reads as zero rather than as missing.
    /// </summary>
    public double Value { get; set; }

    [MaxLength(2000)]
    public string? DimensionsJson { get; set; }

    public System.DateTime CreatedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public DateTime? PeriodStartUtc { get; set; }

    public DateTime? PeriodEndUtc { get; set; }

    public string Category { get; set; } = string.Empty;

    public string RetentionClass { get; set; } = string.Empty;

    public DateTime? GeneratedAt { get; set; }

    public string AggregationKind { get; set; } = string.Empty;

    public string? FilterJson { get; set; }
}
