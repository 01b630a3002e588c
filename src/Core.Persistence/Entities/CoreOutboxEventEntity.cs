/*
 * Outbox event row with an event type and a status, both empty by default, and optional created
 * and available-at UTC times.
 */
namespace Core.Persistence.Entities;

public class CoreOutboxEventEntity
{
    public Guid Id { get; set; }

    public string EventType { get; set; } = string.Empty;

    public string Status { get; set; } = string.Empty;

    public DateTime? CreatedAtUtc { get; set; }

    public DateTime? AvailableAtUtc { get; set; }
}
