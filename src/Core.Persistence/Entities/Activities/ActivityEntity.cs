/*
 * Activity record scoped by optional tenant and person Guids, with optional kind and workstream
 * links that each have a navigation. It carries a phase string, subject, visibility scope, an
 * update time and a reflection date, and keeps its entries, attachments and time logs in
 * collections.
 */
using Core.Persistence.Entities.Work;

namespace Core.Persistence.Entities.Activities;

public class ActivityEntity
{
    public Guid ActivityUid { get; set; }

    public Guid? TenantUid { get; set; }

    public Guid? PersonUid { get; set; }

    public Guid? ActivityKindUid { get; set; }

    public Guid? ActivityWorkstreamUid { get; set; }

    public string? Phase { get; set; }

    public DateTime? UpdatedAtUtc { get; set; }

    public string? ActivityKey { get; set; }

    public DateTime? ReflectionDate { get; set; }

    public ActivityKindEntity? ActivityKind { get; set; }

    public ActivityWorkstreamEntity? ActivityWorkstream { get; set; }

    /// <summary>
    /// The three collections start as empty lists, so callers can add to them without a null check.
    /// </summary>
    public ICollection<ActivityEntryEntity> ActivityEntries { get; set; } = new List<ActivityEntryEntity>();

    public ICollection<ActivityAttachmentEntity> ActivityAttachments { get; set; } = new List<ActivityAttachmentEntity>();

    public ICollection<TimeLogEntity> TimeLogs { get; set; } = new List<TimeLogEntity>();

    public string? Subject { get; set; }

    public string? VisibilityScope { get; set; }
}
