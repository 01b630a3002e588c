/*
 * Records one run of a report, linked by ReportUid and by ReportDefinitionId text, with parameters
 * JSON, a status that starts as pending, an output kind, a preliminary flag and source freshness.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Reporting;

public class ReportInstanceEntity
{
    public System.Guid InstanceUid { get; set; }

    public System.Guid ReportUid { get; set; }

    public System.Guid? TenantUid { get; set; }

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    [MaxLength(4000)]
    public string? ParametersJson { get; set; }

    /// <summary>
    /// Not marked Required, unlike most status fields here, though it starts as pending.
    /// </summary>
    [MaxLength(50)]
    public string Status { get; set; } = "pending"; // pending, running, completed, failed

    public System.DateTime CreatedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public string ReportDefinitionId { get; set; } = string.Empty;

    public DateTime? GeneratedAt { get; set; }

    public string ReportInstanceId { get; set; } = string.Empty;

    public string? FilterSummaryJson { get; set; }

    public string OutputKind { get; set; } = string.Empty;

    public bool IsPreliminary { get; set; }

    public string? SourceFreshness { get; set; }
}
