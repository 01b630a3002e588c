/*
 * Describes a tenant's scheduled automation job: optional links to a rule and an event, a schedule
 * type with JSON config and actions, and run bookkeeping. Status starts at "pending" and Enabled
 * at true, so a new job is pending and active unless set otherwise.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class AutomationScheduledJobEntity
{
    public Guid JobUid { get; set; }
    public Guid TenantUid { get; set; }

    [Required]
    [MaxLength(100)]
    public string ProductArea { get; set; } = string.Empty;

    [Required]
    [MaxLength(200)]
    public string Name { get; set; } = string.Empty;

    public Guid? RuleUid { get; set; }
    public Guid? EventUid { get; set; }

    [Required]
    [MaxLength(50)]
    public string Status { get; set; } = "pending";

    [MaxLength(100)]
    public string ScheduleType { get; set; }

    [MaxLength(2000)]
    public string ScheduleConfigJson { get; set; }

    [MaxLength(4000)]
    public string ActionsJson { get; set; }

    /// <summary>
    /// The run times are nullable, so a job that has no planned or past run may hold null here;
    /// RetryCount takes the int default of 0.
    /// </summary>
    public DateTime? NextRunAtUtc { get; set; }
    public DateTime? LastRunAtUtc { get; set; }
    public DateTime? LastAttemptAtUtc { get; set; }
    public int RetryCount { get; set; }
    public bool Enabled { get; set; } = true;

    public DateTime CreatedAtUtc { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public string? RuleCode { get; set; }

    public string EntityRef { get; set; } = string.Empty;

    public Guid? EntityId { get; set; }

    public DateTime? ExecuteAt { get; set; }

    public string TriggerType { get; set; } = string.Empty;
}
