/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Config;

public class CoreKeyMaterialReferenceEntity
{
    [Key]
    public Guid CoreKeyMaterialReferenceUid { get; set; }
}
