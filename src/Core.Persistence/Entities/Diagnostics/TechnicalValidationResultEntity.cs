/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Diagnostics;

public class TechnicalValidationResultEntity
{
    [Key]
    public Guid TechnicalValidationResultUid { get; set; }
}
