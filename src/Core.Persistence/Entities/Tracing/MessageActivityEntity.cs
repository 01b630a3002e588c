/*
 * Persistence entity whose only member is a Guid marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Tracing;

public class MessageActivityEntity
{
    [Key]
    public Guid MessageActivityUid { get; set; }
}
