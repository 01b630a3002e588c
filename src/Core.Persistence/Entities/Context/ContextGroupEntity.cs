/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Context;

public class ContextGroupEntity
{
    [Key]
    public Guid ContextGroupUid { get; set; }
}
