/*
 * Entry belonging to an activity through an optional ActivityUid, with a text body and an optional
 * link to an EventEntity through RelatedEventUid and RelatedEvent.
 */
using Core.Persistence.Entities.Events;

namespace Core.Persistence.Entities.Activities;

public class ActivityEntryEntity
{
    public Guid ActivityEntryUid { get; set; }

    public Guid? ActivityUid { get; set; }

    public Guid? RelatedEventUid { get; set; }

    public ActivityEntity? Activity { get; set; }

    public EventEntity? RelatedEvent { get; set; }

    public string? Body { get; set; }
}
