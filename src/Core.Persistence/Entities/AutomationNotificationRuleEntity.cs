/*
 * Notification rule holding a condition string, an optional tenant, a product area and a nullable
 * Enabled flag.
 */
namespace Core.Persistence.Entities;

public class AutomationNotificationRuleEntity
{
    public Guid RuleUid { get; set; }

    public string? ConditionDsl { get; set; }

    public Guid? TenantUid { get; set; }

    public string? ProductArea { get; set; }

    public bool? Enabled { get; set; }
}
