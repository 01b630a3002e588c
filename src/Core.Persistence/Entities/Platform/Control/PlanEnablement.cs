/*
 * Plan enablement row keyed through [Key], with nullable flags for tenant self-service and for
 * system-admin-only access.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Platform.Control;

public class PlanEnablement
{
    [Key]
    public Guid PlanEnablementUid { get; set; }

    public bool? AllowedForTenantSelfService { get; set; }

    public bool? OnlyForSystemAdmins { get; set; }
}
