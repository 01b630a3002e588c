/*
 * Attachment record with a Guid identifier and optional Guid links to an access object and to an
 * activity. It also holds free-text purpose, index and ingest states, created and ingested UTC
 * times, and an Activity navigation.
 */
namespace Core.Persistence.Entities.Activities;

public class ActivityAttachmentEntity
{
    public Guid ActivityAttachmentUid { get; set; }

    public Guid? AccessObjectUid { get; set; }

    public Guid? ActivityUid { get; set; }

    public string? Purpose { get; set; }

    public string? IndexState { get; set; }

    public DateTime? CreatedAtUtc { get; set; }

    public string? IngestStatus { get; set; }

    public DateTime? IngestedAtUtc { get; set; }

    public string? QdrantRef { get; set; }

    public ActivityEntity? Activity { get; set; }
}
