namespace Core.Persistence.Entities.Platform.Control;

public class LocalWorkshopPrintExternalTaskEntity
{
    public Guid ExecutionJobUid { get; set; }

    public Guid? ParentSiteOwnerTenantUid { get; set; }

    public string? Status { get; set; }
}
