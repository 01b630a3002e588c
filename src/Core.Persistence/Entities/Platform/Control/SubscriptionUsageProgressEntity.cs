/*
 * Usage progress row keyed through [Key], pointing back to its subscription by navigation and by a
 * nullable SubscriptionUid.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Platform.Control;

public class SubscriptionUsageProgressEntity
{
    [Key]
    public Guid SubscriptionUsageProgressUid { get; set; }

    public Subscription? Subscription { get; set; }

    public Guid? SubscriptionUid { get; set; }
}
