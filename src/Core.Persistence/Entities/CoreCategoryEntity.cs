/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class CoreCategoryEntity
{
    [Key]
    public Guid CoreCategoryUid { get; set; }
}
