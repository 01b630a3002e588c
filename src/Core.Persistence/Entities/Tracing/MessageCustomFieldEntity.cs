/*
 * Persistence entity holding only a Guid primary key, marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Tracing;

public class MessageCustomFieldEntity
{
    [Key]
    public Guid MessageCustomFieldUid { get; set; }
}
