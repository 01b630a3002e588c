/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class CoreDocumentTemplateEntity
{
    [Key]
    public Guid CoreDocumentTemplateUid { get; set; }
}
