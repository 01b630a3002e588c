/*
 * Lookup row for activity kinds with a Guid id, key, name and description, plus an Activities
 * collection that starts empty.
 */
namespace Core.Persistence.Entities.Activities;

public class ActivityKindEntity
{
    public Guid ActivityKindUid { get; set; }

    public string? ActivityKindKey { get; set; }

    public ICollection<ActivityEntity> Activities { get; set; } = new List<ActivityEntity>();

    public string? Name { get; set; }

    public string? Description { get; set; }
}
