/*
 * Lookup row for event sources with a key and a name, plus an initially empty Events collection.
 */
namespace Core.Persistence.Entities.Events;

public class EventSourceEntity
{
    public Guid EventSourceUid { get; set; }

    public string? EventSourceKey { get; set; }

    public ICollection<EventEntity> Events { get; set; } = new List<EventEntity>();

    public string? Name { get; set; }
}
