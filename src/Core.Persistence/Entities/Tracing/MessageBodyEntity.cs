/*
 * Persistence entity with one Guid property marked as its key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Tracing;

public class MessageBodyEntity
{
    [Key]
    public Guid MessageBodyUid { get; set; }
}
