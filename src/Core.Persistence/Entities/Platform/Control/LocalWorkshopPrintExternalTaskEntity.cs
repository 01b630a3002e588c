/*
 * External print task row tied to an execution job Guid, with an optional parent site owner
 * tenant, a status string and a count stored in processing_count.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Persistence.Entities.Platform.Control;

public class LocalWorkshopPrintExternalTaskEntity
{
    public Guid ExecutionJobUid { get; set; }

    public Guid? ParentSiteOwnerTenantUid { get; set; }

    public string? Status { get; set; }

    [Column("processing_count")]
    public int? ProcessingCount { get; set; }
}
