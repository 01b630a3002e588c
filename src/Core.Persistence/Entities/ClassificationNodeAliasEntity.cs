/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class ClassificationNodeAliasEntity
{
    [Key]
    public Guid ClassificationNodeAliasUid { get; set; }
}
