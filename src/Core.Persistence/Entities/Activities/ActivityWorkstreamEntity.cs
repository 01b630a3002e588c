/*
 * Workstream grouping activities under an optional tenant, with a key, a name, and a source string
 * paired with an external id string; its Activities collection starts empty.
 */
namespace Core.Persistence.Entities.Activities;

public class ActivityWorkstreamEntity
{
    public Guid ActivityWorkstreamUid { get; set; }

    public Guid? TenantUid { get; set; }

    public string? Key { get; set; }

    public string? WorkstreamSource { get; set; }

    public string? WorkstreamSourceExternalId { get; set; }

    public ICollection<ActivityEntity> Activities { get; set; } = new List<ActivityEntity>();

    public string? Name { get; set; }
}
