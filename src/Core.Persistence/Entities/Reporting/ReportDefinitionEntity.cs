/*
 * Describes a report that can be produced: a required key and title, an optional description,
 * parameters, query definition and schedule as JSON text, input and output contract JSON, an
 * output kind and a scheduling flag.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Reporting;

public class ReportDefinitionEntity
{
    public System.Guid ReportUid { get; set; }

    [Required]
    [MaxLength(200)]
    public string Key { get; set; } = string.Empty;

    [Required]
    [MaxLength(500)]
    public string Title { get; set; } = string.Empty;

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    [MaxLength(2000)]
    public string? Description { get; set; }

    [MaxLength(4000)]
    public string? ParametersJson { get; set; }

    [MaxLength(8000)]
    public string? QueryDefinitionJson { get; set; }

    [MaxLength(1000)]
    public string? ScheduleJson { get; set; }

    public System.DateTime CreatedAtUtc { get; set; }
    public System.DateTime UpdatedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public string ReportDefinitionId { get; set; } = string.Empty;

    public string DefinitionCategory { get; set; } = string.Empty;

    /// <summary>
    /// Defaults to false even when ScheduleJson holds a value; nothing here ties the two.
    /// </summary>
    public bool SupportsScheduling { get; set; }

    public string OutputKind { get; set; } = string.Empty;

    public string? InputContractJson { get; set; }

    public string? OutputContractJson { get; set; }
}
