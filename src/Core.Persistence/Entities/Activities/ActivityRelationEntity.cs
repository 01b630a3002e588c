/*
 * Relation between two records, each identified by a kind string plus an optional Guid, with a
 * relation kind string and no navigations.
 */
namespace Core.Persistence.Entities.Activities;

public class ActivityRelationEntity
{
    public Guid ActivityRelationUid { get; set; }

    public string? SourceKind { get; set; }

    public Guid? SourceUid { get; set; }

    public string? TargetKind { get; set; }

    public Guid? TargetUid { get; set; }

    public string? RelationKind { get; set; }
}
