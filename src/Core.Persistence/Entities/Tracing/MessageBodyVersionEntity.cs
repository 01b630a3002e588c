/*
 * Persistence entity consisting of a single Guid marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Tracing;

public class MessageBodyVersionEntity
{
    [Key]
    public Guid MessageBodyVersionUid { get; set; }
}
