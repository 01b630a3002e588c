namespace Core.Persistence.Entities.Platform.Control;

public class LocalWorkshopExternalSiteTargetEntity
{
    public Guid ExecutionJobUid { get; set; }

    public Guid? TargetSiteOwnerTenantUid { get; set; }

    public string? TargetSiteKind { get; set; }

    public Guid? ParentSiteOwnerTenantUid { get; set; }

    public Guid? OlwAppointmentUid { get; set; }
}
