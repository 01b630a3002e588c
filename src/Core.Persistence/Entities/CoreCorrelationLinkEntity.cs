/*
 * Links a correlation id to an owner of a named kind, with a relationship type and metadata JSON;
 * these strings default to empty, while OwnerId may stay null.
 */
namespace Core.Persistence.Entities;

public class CoreCorrelationLinkEntity
{
    public Guid Id { get; set; }

    public string CorrelationId { get; set; } = string.Empty;

    public string OwnerKind { get; set; } = string.Empty;

    public string RelationshipType { get; set; } = string.Empty;

    public string MetadataJson { get; set; } = string.Empty;

    public Guid? OwnerId { get; set; }
}
