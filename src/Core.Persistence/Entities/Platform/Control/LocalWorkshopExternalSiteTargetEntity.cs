/*
 * Target-site row tied to an execution job by a non-nullable ExecutionJobUid. It holds target and
 * parent site owner tenant Guids, a site kind string and an optional appointment Guid. Three
 * properties use [Column] snake_case names; the others rely on convention.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Persistence.Entities.Platform.Control;

public class LocalWorkshopExternalSiteTargetEntity
{
    public Guid ExecutionJobUid { get; set; }

    [Column("target_site_owner_tenant_uid")]
    public Guid? TargetSiteOwnerTenantUid { get; set; }

    [Column("target_site_kind")]
    public string? TargetSiteKind { get; set; }

    [Column("parent_site_owner_tenant_uid")]
    public Guid? ParentSiteOwnerTenantUid { get; set; }

    public Guid? OlwAppointmentUid { get; set; }
}
