/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Context;

public class RequestByContextGroupEntity
{
    [Key]
    public Guid RequestByContextGroupUid { get; set; }
}
