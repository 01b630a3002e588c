/*
 * Event record scoped by optional tenant and person, with start and end UTC times, subject,
 * visibility scope and an external Guid id. It has optional kind and source links, each with a
 * navigation.
 */
using Core.Persistence.Entities.Activities;

namespace Core.Persistence.Entities.Events;

public class EventEntity
{
    public Guid EventUid { get; set; }

    public Guid? TenantUid { get; set; }

    public Guid? PersonUid { get; set; }

    public DateTime? StartsAtUtc { get; set; }

    public Guid? EventKindUid { get; set; }

    public Guid? EventSourceUid { get; set; }

    public Guid? ExternalId { get; set; }

    public EventKindEntity? EventKind { get; set; }

    public EventSourceEntity? EventSource { get; set; }

    /// <summary>
    /// Attachments and the activity entries that reference this event start as empty lists, so
    /// adding to them needs no null check.
    /// </summary>
    public ICollection<EventAttachmentEntity> EventAttachments { get; set; } = new List<EventAttachmentEntity>();

    public ICollection<ActivityEntryEntity> ActivityEntries { get; set; } = new List<ActivityEntryEntity>();

    public string? Subject { get; set; }

    public string? VisibilityScope { get; set; }

    public DateTime? EndsAtUtc { get; set; }
}
