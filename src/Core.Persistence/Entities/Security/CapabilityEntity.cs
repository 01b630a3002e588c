/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Security;

public class CapabilityEntity
{
    [Key]
    public Guid CapabilityUid { get; set; }
}
