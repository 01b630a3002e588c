/*
 * Defines a job to dispatch on a schedule: a job type, a cron expression string, an enabled flag
 * that starts true, optional tenant and product area, payload JSON, and the last run time and
 * dispatch status.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Jobs;

public class CoreRecurringJobEntity
{
    public System.Guid RecurringUid { get; set; }

    [Required]
    [MaxLength(200)]
    public string JobType { get; set; } = string.Empty;

    [Required]
    [MaxLength(100)]
    public string CronExpression { get; set; } = string.Empty; // e.g. "0 0 * * *" for daily midnight UTC

    public bool IsEnabled { get; set; } = true;

    public System.Guid? TenantUid { get; set; }

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    [MaxLength(16000)]
    public string? PayloadJson { get; set; }

    /// <summary>
    /// Null until a run is recorded, since nothing here sets it.
    /// </summary>
    public System.DateTime? LastRunAtUtc { get; set; }

    public System.DateTime CreatedAtUtc { get; set; }
    public System.DateTime UpdatedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public string Role { get; set; } = string.Empty;

    public string HandlerKind { get; set; } = string.Empty;

    public string StepPayloadJson { get; set; } = string.Empty;

    public string AllowedStatesText { get; set; } = string.Empty;

    public string ScopeTenantIdText { get; set; } = string.Empty;

    public string? LastDispatchStatus { get; set; }
}
