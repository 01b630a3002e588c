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

    public double Value { get; set; }

    [MaxLength(2000)]
    public string? DimensionsJson { get; set; }

    public System.DateTime CreatedAtUtc { get; set; }
}
