namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Persistence entity for pending outgoing operations from <c>core.outbox</c>.
/// </summary>
public class OutboxRecordEntity
{
    /// <summary>
    /// Primary key for the outbox record.
    /// </summary>
    public Guid OutboxUid { get; set; }

    /// <summary>
    /// Tenant owning or scoping this operation.
    /// </summary>
    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Delivery channel such as email, webhook, push or sms.
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string Channel { get; set; } = "email";

    /// <summary>
    /// Operation type such as send_email, deliver_webhook, send_push or send_sms.
    /// </summary>
    [Required]
    [MaxLength(100)]
    public string OperationType { get; set; } = "send_email";

    /// <summary>
    /// Product area that triggered this operation.
    /// </summary>
    [MaxLength(100)]
    public string? ProductArea { get; set; }

    /// <summary>
    /// Serialized channel-specific payload as JSON.
    /// </summary>
    [Required]
    [MaxLength(16000)]
    public string PayloadJson { get; set; } = "{}";

    /// <summary>
    /// Current processing status such as pending, completed or failed.
    /// </summary>
    [Required]
    [MaxLength(50)]
    public string Status { get; set; } = "pending";

    /// <summary>
    /// Retry counter.
    /// </summary>
    public int RetryCount { get; set; }

    /// <summary>
    /// Timestamp of the last processing attempt.
    /// </summary>
    public DateTime? LastAttemptAtUtc { get; set; }

    /// <summary>
    /// Creation timestamp in UTC.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Empty by default with no length limit; separate from ProductArea.
    /// </summary>
    public string Source { get; set; } = string.Empty;

    /// <summary>
    /// Nullable bool beside Status; nothing in this class ties the two together.
    /// </summary>
    public bool? IsProcessed { get; set; }

    /// <summary>
    /// Nullable, separate from CreatedAtUtc.
    /// </summary>
    public DateTime? CreatedAt { get; set; }

    /// <summary>
    /// Nullable; nothing in this class sets it.
    /// </summary>
    public DateTime? WillBePublishedAt { get; set; }

    /// <summary>
    /// Empty by default, with no length limit, unlike OperationType at 100.
    /// </summary>
    public string TypeName { get; set; } = string.Empty;
}
