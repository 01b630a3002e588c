/*
 * Persistence entity containing one Guid property marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Tracing;

public class MessageTagEntity
{
    [Key]
    public Guid MessageTagUid { get; set; }
}
