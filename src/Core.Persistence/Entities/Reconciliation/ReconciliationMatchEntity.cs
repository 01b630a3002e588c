/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Reconciliation;

public class ReconciliationMatchEntity
{
    [Key]
    public Guid ReconciliationMatchUid { get; set; }
}
