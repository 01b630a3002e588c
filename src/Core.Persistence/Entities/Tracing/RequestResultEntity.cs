/*
 * Persistence entity with only a Guid property marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Tracing;

public class RequestResultEntity
{
    [Key]
    public Guid RequestResultUid { get; set; }
}
