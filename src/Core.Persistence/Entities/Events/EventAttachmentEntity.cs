/*
 * Attachment record for an event, shaped like the activity attachment: optional access object and
 * event Guids, purpose, index and ingest states, two UTC timestamps and an Event navigation.
 */
namespace Core.Persistence.Entities.Events;

public class EventAttachmentEntity
{
    public Guid EventAttachmentUid { get; set; }

    public Guid? AccessObjectUid { get; set; }

    public Guid? EventUid { get; set; }

    public string? Purpose { get; set; }

    public string? IndexState { get; set; }

    public DateTime? CreatedAtUtc { get; set; }

    public string? IngestStatus { get; set; }

    public DateTime? IngestedAtUtc { get; set; }

    public string? QdrantRef { get; set; }

    public EventEntity? Event { get; set; }
}
