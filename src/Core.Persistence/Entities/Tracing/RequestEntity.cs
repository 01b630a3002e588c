/*
 * Persistence entity whose single member is a Guid marked as key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Tracing;

public class RequestEntity
{
    [Key]
    public Guid RequestUid { get; set; }
}
