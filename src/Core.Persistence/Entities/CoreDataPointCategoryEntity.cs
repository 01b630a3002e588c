/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class CoreDataPointCategoryEntity
{
    [Key]
    public Guid CoreDataPointCategoryUid { get; set; }
}
