/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Admin;

public class AccessReviewSnapshotEntity
{
    [Key]
    public Guid AccessReviewSnapshotUid { get; set; }
}
