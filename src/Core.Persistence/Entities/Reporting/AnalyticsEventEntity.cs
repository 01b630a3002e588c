/*
 * Stores one analytics event: a required event type, optional tenant and product area, an event
 * timestamp kept apart from the creation time, payload JSON of up to 8000 characters, and source,
 * metric and correlation identifiers.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Reporting;

public class AnalyticsEventEntity
{
    public System.Guid EventUid { get; set; }

    [Required]
    [MaxLength(200)]
    public string EventType { get; set; } = string.Empty;

    public System.Guid? TenantUid { get; set; }

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    public System.DateTime EventTimestampUtc { get; set; }

    [MaxLength(8000)]
    public string? PayloadJson { get; set; }

    public System.DateTime CreatedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public string Category { get; set; } = string.Empty;

    /// <summary>
    /// Nullable, beside the non-nullable CreatedAtUtc; the class relates neither to the other.
    /// </summary>
    public DateTime? CreatedAt { get; set; }

    public string? SourceEntityType { get; set; }

    public string? SourceEntityId { get; set; }

    public string ExternalFactId { get; set; } = string.Empty;

    public string MetricKey { get; set; } = string.Empty;

    public string? CorrelationId { get; set; }
}
