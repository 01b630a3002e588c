/*
 * Persistence entity whose single member is a Guid marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class SpecModuleDefinitionEntity
{
    [Key]
    public Guid SpecModuleDefinitionUid { get; set; }
}
