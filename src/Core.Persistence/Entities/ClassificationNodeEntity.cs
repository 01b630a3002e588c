/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class ClassificationNodeEntity
{
    [Key]
    public Guid ClassificationNodeUid { get; set; }
}
