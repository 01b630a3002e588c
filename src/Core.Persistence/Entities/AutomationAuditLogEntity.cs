/*
 * Records the outcome of an automation run for a tenant, optionally tied by id to the event, rule
 * and job it came from.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class AutomationAuditLogEntity
{
    public Guid AuditUid { get; set; }
    public Guid TenantUid { get; set; }

    [MaxLength(100)]
    public string ProductArea { get; set; }

    public Guid? EventUid { get; set; }
    public Guid? RuleUid { get; set; }
    public Guid? JobUid { get; set; }

    /// <summary>
    /// Starts as "succeeded", so a record reads as a success unless the outcome is set otherwise.
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string Outcome { get; set; } = "succeeded";

    [MaxLength(500)]
    public string Message { get; set; }

    [MaxLength(2000)]
    public string DetailsJson { get; set; }

    [MaxLength(2000)]
    public string ErrorMessage { get; set; }

    public DateTime OccurredAtUtc { get; set; }

    /// <summary>
    /// Kept apart from the non-null TenantUid; nothing here keeps the two equal.
    /// </summary>
    public Guid? TenantId { get; set; }

    public DateTime? CreatedAt { get; set; }

    public bool? EmailTriggered { get; set; }

    public bool? Success { get; set; }
}
