/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Admin;

public class DispositionEntity
{
    [Key]
    public Guid DispositionUid { get; set; }
}
