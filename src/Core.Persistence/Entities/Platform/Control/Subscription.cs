/*
 * Subscription row keyed through [Key] that owns usage records and usage reports in collections
 * starting empty, and at most one usage progress entry. Each usage class points back through a
 * Subscription navigation and a nullable SubscriptionUid.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Platform.Control;

public class Subscription
{
    [Key]
    public Guid SubscriptionUid { get; set; }

    public ICollection<SubscriptionUsageRecordEntity> UsageRecords { get; set; } = new List<SubscriptionUsageRecordEntity>();

    public ICollection<SubscriptionUsageReportEntity> UsageReports { get; set; } = new List<SubscriptionUsageReportEntity>();

    public SubscriptionUsageProgressEntity? UsageProgress { get; set; }
}
