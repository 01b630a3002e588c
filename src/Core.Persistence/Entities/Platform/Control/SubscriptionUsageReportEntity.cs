/*
 * Usage report row keyed through [Key], pointing back to its subscription by navigation and by a
 * nullable SubscriptionUid.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Platform.Control;

public class SubscriptionUsageReportEntity
{
    [Key]
    public Guid SubscriptionUsageReportUid { get; set; }

    public Subscription? Subscription { get; set; }

    public Guid? SubscriptionUid { get; set; }
}
