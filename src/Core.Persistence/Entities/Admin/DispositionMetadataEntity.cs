/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Admin;

public class DispositionMetadataEntity
{
    [Key]
    public Guid DispositionMetadataUid { get; set; }
}
