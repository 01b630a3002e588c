/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class CoreDataPointAttributeEntity
{
    [Key]
    public Guid CoreDataPointAttributeUid { get; set; }
}
