/*
 * Stores one automation event raised in a tenant's product area, with its type, JSON payload and
 * the time it occurred.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class AutomationEventEntity
{
    public Guid EventUid { get; set; }
    public Guid TenantUid { get; set; }

    [Required]
    [MaxLength(100)]
    public string ProductArea { get; set; } = string.Empty;

    [Required]
    [MaxLength(100)]
    public string EventType { get; set; } = string.Empty;

    [MaxLength(8000)]
    public string PayloadJson { get; set; }

    public DateTime OccurredAtUtc { get; set; }

    public string TriggerType { get; set; } = string.Empty;

    public DateTime? EventTimestamp { get; set; }

    public string EntityRef { get; set; } = string.Empty;

    /// <summary>
    /// This is a nullable Guid, unlike the free-text EntityRef, which defaults to empty.
    /// </summary>
    public Guid? EntityId { get; set; }

    public string SourceApp { get; set; } = string.Empty;
}
