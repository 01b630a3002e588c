using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Jobs;

public class CoreJobEntity
{
    public System.Guid JobUid { get; set; }

    [Required]
    [MaxLength(200)]
    public string JobType { get; set; } = string.Empty;

    [Required]
    [MaxLength(50)]
    public string Status { get; set; } = "pending"; // pending, running, succeeded, failed, dead

    [Required]
    [MaxLength(20)]
    public string Priority { get; set; } = "normal"; // high, normal, low

    public System.Guid? TenantUid { get; set; }

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    [MaxLength(16000)]
    public string? PayloadJson { get; set; }

    /// <summary>
    /// Starts at 0; MaxRetries has no initializer, so a new job's limit is also 0 unless set.
    /// </summary>
    public int RetryCount { get; set; } = 0;

    public int MaxRetries { get; set; }

    /// <summary>
    /// Earliest UTC instant at which the job may be claimed and executed. Null means
    /// "run immediately".
    /// </summary>
    public System.DateTime? NextAttemptAtUtc { get; set; }

    // Dedupe: prevent duplicate jobs for the same work item within a time window

    /// <summary>
    /// Hash of the unique work item (e.g. product area + company ID + report key).
    /// Null = no dedupe.
    /// </summary>
    [MaxLength(200)]
    public string? DedupeKey { get; set; }

    /// <summary>
    /// TTL for the dedupe key in seconds (e.g. 3600 = 1 hour). Only relevant if DedupeKey is not null.
    /// </summary>
    public int? DedupeWindowSeconds { get; set; }

    public System.DateTime CreatedAtUtc { get; set; }
    public System.DateTime UpdatedAtUtc { get; set; }
    /// <summary>
    /// Both nullable, so a job with no lock carries neither a lock time nor a worker id.
    /// </summary>
    public System.DateTime? LockedAtUtc { get; set; }
    [MaxLength(500)] public string? LockedByWorkerId { get; set; }

    public Guid? TenantId { get; set; }

    /// <summary>
    /// DedupKey is a separate property from DedupeKey above, with no length cap and no link between
    /// the two.
    /// </summary>
    public string? DedupKey { get; set; }

    public Guid? RunnerId { get; set; }

    public string HandlerKind { get; set; } = string.Empty;

    public string Role { get; set; } = string.Empty;

    public string ScopeTenantIdText { get; set; } = string.Empty;

    /// <summary>
    /// JobGuid and Id are non-nullable Guids with no initializer, so they read Guid.Empty until
    /// assigned.
    /// </summary>
    public Guid JobGuid { get; set; }

    public Guid Id { get; set; }

    public string Queue { get; set; } = string.Empty;

    public string? CorrelationId { get; set; }

    public string? IdempotencyKey { get; set; }

    /// <summary>
    /// Independent of NextAttemptAtUtc; this entity does not copy either into the other.
    /// </summary>
    public DateTime? AvailableAtUtc { get; set; }
}
