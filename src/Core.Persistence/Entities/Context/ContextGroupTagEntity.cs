/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Context;

public class ContextGroupTagEntity
{
    [Key]
    public Guid ContextGroupTagUid { get; set; }
}
