/*
 * Persistence entity whose sole property is a Guid marked as key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Tracing;

public class MessageEntity
{
    [Key]
    public Guid MessageUid { get; set; }
}
