namespace Core.Persistence.Entities.Platform.Control;

public class LocalWorkshopPrintReservationEntity
{
    public string? Type { get; set; }

    public string? StockStatus { get; set; }

    public string? ProcessStatus { get; set; }

    public Guid ExecutionJobUid { get; set; }

    public Guid? TenantUid { get; set; }

    public Guid? IobUid { get; set; }

    public Guid? ProductUid { get; set; }

    public string? Sku { get; set; }

    public Guid? OlwAppointmentUid { get; set; }

    public Guid? MeterReadingSlotUid { get; set; }
}
