/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Administration;

public class TenantModuleEntitlementEntity
{
    [Key]
    public Guid TenantModuleEntitlementUid { get; set; }
}
