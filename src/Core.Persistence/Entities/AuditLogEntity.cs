/*
 * Holds one audit record of an action: who took it, on which entity, in which tenant and product
 * area, with JSON snapshots from before and after plus optional tracing fields. DataAnnotations
 * attributes cap string lengths and mark ActionType as required; strings without an attribute
 * declare no limit.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class AuditLogEntity
{
    public Guid AuditUid { get; set; }
    /// <summary>
    /// Nullable, so a record may belong to no tenant.
    /// </summary>
    public Guid? TenantUid { get; set; }

    [MaxLength(100)]
    public string ProductArea { get; set; }

    [Required]
    [MaxLength(100)]
    public string ActionType { get; set; } = string.Empty;

    [MaxLength(100)]
    public string UserUid { get; set; }

    [MaxLength(100)]
    public string EntityType { get; set; }

    [MaxLength(100)]
    public string EntityUid { get; set; }

    /// <summary>
    /// The snapshot is capped at 8000 characters, since MaxLength on a string counts its length.
    /// </summary>
    [MaxLength(8000)]
    public string BeforeJson { get; set; }

    [MaxLength(8000)]
    public string AfterJson { get; set; }

    public DateTime CreatedAtUtc { get; set; }

    public DateTime? Timestamp { get; set; }

    public string EntityId { get; set; } = string.Empty;

    public string? CorrelationId { get; set; }

    public string? TraceId { get; set; }

    public string? ActorProductId { get; set; }

    public string? RequestingSourceProductId { get; set; }

    public string? NotificationType { get; set; }

    public string Action { get; set; } = string.Empty;

    public string? ActorKeyId { get; set; }

    public string? RequestedAction { get; set; }

    public string? SourceDomain { get; set; }

    public string? TargetDomain { get; set; }

    public string? DynamicOptionKey { get; set; }
}
