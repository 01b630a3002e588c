/*
 * Reservation row tied to an execution job, carrying tenant, product, SKU, appointment and meter
 * reading slot references plus type, stock and process status strings. The status values are plain
 * strings, so this class accepts any text. Only some properties are mapped through [Column].
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Persistence.Entities.Platform.Control;

public class LocalWorkshopPrintReservationEntity
{
    [Column("type")]
    public string? Type { get; set; }

    [Column("stock_status")]
    public string? StockStatus { get; set; }

    [Column("process_status")]
    public string? ProcessStatus { get; set; }

    public Guid ExecutionJobUid { get; set; }

    public Guid? TenantUid { get; set; }

    public Guid? IobUid { get; set; }

    public Guid? ProductUid { get; set; }

    public string? Sku { get; set; }

    public Guid? OlwAppointmentUid { get; set; }

    public Guid? MeterReadingSlotUid { get; set; }

    [Column("attempt_count")]
    public int? AttemptCount { get; set; }

    [Column("inventory_component_key")]
    public string? InventoryComponentKey { get; set; }

    /// <summary>
    /// RunId and AttemptId are strings, unlike the Guid references above.
    /// </summary>
    [Column("run_id")]
    public string? RunId { get; set; }

    [Column("attempt_id")]
    public string? AttemptId { get; set; }
}
