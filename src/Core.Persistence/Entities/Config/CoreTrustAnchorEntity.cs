/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Config;

public class CoreTrustAnchorEntity
{
    [Key]
    public Guid CoreTrustAnchorUid { get; set; }
}
