/*
 * Lookup row for event kinds with a key, name and description, plus an Events collection that
 * starts empty.
 */
namespace Core.Persistence.Entities.Events;

public class EventKindEntity
{
    public Guid EventKindUid { get; set; }

    public string? EventKindKey { get; set; }

    public ICollection<EventEntity> Events { get; set; } = new List<EventEntity>();

    public string? Name { get; set; }

    public string? Description { get; set; }
}
