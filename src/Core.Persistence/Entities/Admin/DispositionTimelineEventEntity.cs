/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Admin;

public class DispositionTimelineEventEntity
{
    [Key]
    public Guid DispositionTimelineEventUid { get; set; }
}
