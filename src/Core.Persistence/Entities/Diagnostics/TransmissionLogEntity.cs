/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Diagnostics;

public class TransmissionLogEntity
{
    [Key]
    public Guid TransmissionLogUid { get; set; }
}
