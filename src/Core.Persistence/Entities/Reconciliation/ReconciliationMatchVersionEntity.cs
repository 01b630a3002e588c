/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Reconciliation;

public class ReconciliationMatchVersionEntity
{
    [Key]
    public Guid ReconciliationMatchVersionUid { get; set; }
}
