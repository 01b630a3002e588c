/*
 * Keeps the record of a failed job: its id and type, payload JSON of up to 16000 characters, error
 * message and stack, tenant scope, and times of creation, failure and archiving.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Jobs;

public class CoreDeadLetterJobEntity
{
    public System.Guid DeadLetterUid { get; set; }

    public System.Guid JobUid { get; set; }

    [Required]
    [MaxLength(200)]
    public string JobType { get; set; } = string.Empty;

    [MaxLength(16000)]
    public string? PayloadJson { get; set; }

    [MaxLength(2000)]
    public string? ErrorMessage { get; set; }

    /// <summary>
    /// ErrorStack has no length cap, unlike ErrorMessage, which is limited to 2000 characters.
    /// </summary>
    public string? ErrorStack { get; set; }

    public System.Guid? TenantUid { get; set; }

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    public System.DateTime CreatedAtUtc { get; set; }
    /// <summary>
    /// Both times are non-nullable, so they read as DateTime.MinValue until set.
    /// </summary>
    public System.DateTime FailedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public DateTime? ArchivedAt { get; set; }

    public string? DedupKey { get; set; }

    public string HandlerKind { get; set; } = string.Empty;

    public string FinalStatus { get; set; } = string.Empty;

    public string Role { get; set; } = string.Empty;

    public string ScopeTenantIdText { get; set; } = string.Empty;

    public string ArchivalReason { get; set; } = string.Empty;
}
