/*
 * Job event row with a required event type, an optional job Guid and an occurrence time.
 */
namespace Core.Persistence.Entities.Jobs;

public class CoreJobEventEntity
{
    public Guid Id { get; set; }

    public string EventType { get; set; } = string.Empty;

    public Guid? JobId { get; set; }

    public DateTime? OccurredAtUtc { get; set; }
}
