/*
 * Defines a tenant's automation rule: the event type it reacts to, its JSON conditions and
 * actions, and whether it is enabled.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class AutomationRuleEntity
{
    public Guid RuleUid { get; set; }
    public Guid TenantUid { get; set; }

    [Required]
    [MaxLength(100)]
    public string ProductArea { get; set; } = string.Empty;

    [Required]
    [MaxLength(200)]
    public string Name { get; set; } = string.Empty;

    [MaxLength(500)]
    public string Description { get; set; }

    [Required]
    [MaxLength(100)]
    public string EventType { get; set; } = string.Empty;

    [MaxLength(4000)]
    public string ConditionsJson { get; set; }

    [MaxLength(8000)]
    public string ActionsJson { get; set; }

    /// <summary>
    /// New rules are enabled unless set otherwise.
    /// </summary>
    public bool Enabled { get; set; } = true;

    public DateTime CreatedAtUtc { get; set; }
    /// <summary>
    /// This is nullable, unlike CreatedAtUtc, so a rule may carry no update time.
    /// </summary>
    public DateTime? UpdatedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public string RuleCode { get; set; } = string.Empty;

    public string TriggerType { get; set; } = string.Empty;
}
