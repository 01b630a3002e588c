/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Diagnostics;

public class TechnicalValidationErrorEntity
{
    [Key]
    public Guid TechnicalValidationErrorUid { get; set; }
}
