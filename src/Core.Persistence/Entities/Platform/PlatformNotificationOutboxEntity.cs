/*
 * Declares five sealed record types for messaging and billing: an outbox row per notification, a
 * queued contact-form message, a checkout session, a tenant's subscription state, and a handled
 * webhook event. Each one gives its status and provider strings defaults and caps text lengths
 * with annotations. Outbox and contact rows count attempts and keep creation, start, completion or
 * processing times. The billing types store TenantUid as text rather than as a Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Platform;

/// <summary>
/// One notification to send: Status starts as queued, Channel as email and PayloadJson as the empty
/// JSON object "{}".
/// </summary>
public sealed class PlatformNotificationOutboxEntity
{
    public Guid NotificationOutboxUid { get; set; }
    public Guid TenantUid { get; set; }
    [Required][MaxLength(64)] public string ProductArea { get; set; } = string.Empty;
    [Required][MaxLength(32)] public string Channel { get; set; } = "email";
    /// <summary>
    /// SourceSystem and NotificationKind have no initializer and hold null on a new instance.
    /// </summary>
    [MaxLength(64)] public string SourceSystem { get; set; }
    [MaxLength(128)] public string NotificationKind { get; set; }
    public Guid? NotificationBatchUid { get; set; }
    [Required][MaxLength(32)] public string Status { get; set; } = "queued";
    [Required] public string PayloadJson { get; set; } = "{}";
    public string FailureReason { get; set; } = string.Empty;
    [MaxLength(256)] public string ProviderMessageId { get; set; } = string.Empty;
    public DateTime ExecuteAtUtc { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public DateTime? StartedAtUtc { get; set; }
    public DateTime? CompletedAtUtc { get; set; }
    public DateTime? LastAttemptAtUtc { get; set; }
    /// <summary>
    /// Starts at zero; LastAttemptAtUtc and NextAttemptAt stay null until set.
    /// </summary>
    public int AttemptCount { get; set; }
    public long? LegacyProductRowId { get; set; }
    /// <summary>
    /// Reference to the owning tenant; it is null on a new instance until set.
    /// </summary>
    public TenantEntity Tenant { get; set; }

    public DateTime? NextAttemptAt { get; set; }

    public string IdempotencyKey { get; set; } = string.Empty;

    public string TemplateKey { get; set; } = string.Empty;

    public string RecipientAddress { get; set; } = string.Empty;

    /// <summary>
    /// Nullable, unlike IdempotencyKey, which defaults to empty.
    /// </summary>
    public string? ActiveIdempotencyKey { get; set; }
}

/// <summary>
/// A contact-form message waiting to be handled; Status starts as Queued with a capital Q, unlike
/// the outbox's lower-case queued, so comparisons must match each class's casing.
/// </summary>
public sealed class ContactIntakeQueueEntity
{
    public Guid ContactIntakeUid { get; set; }
    [Required][MaxLength(64)] public string ProductAreaCode { get; set; } = string.Empty;
    [Required][MaxLength(200)] public string SenderName { get; set; } = string.Empty;
    [Required][MaxLength(320)] public string SenderEmail { get; set; } = string.Empty;
    [Required][MaxLength(300)] public string Subject { get; set; } = string.Empty;
    /// <summary>
    /// Required but without a length cap.
    /// </summary>
    [Required] public string Message { get; set; } = string.Empty;
    [MaxLength(256)] public string? SourceHost { get; set; }
    [Required][MaxLength(64)] public string Status { get; set; } = "Queued";
    public string Notes { get; set; } = string.Empty;
    public int AttemptCount { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public DateTime UpdatedAtUtc { get; set; }
    public DateTime? ProcessedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public string SourceQuoteId { get; set; } = string.Empty;

    public string CorrelationId { get; set; } = string.Empty;

    public string IdempotencyKey { get; set; } = string.Empty;
}

/// <summary>
/// One checkout session with a payment provider: Provider defaults to stripe and Status to Ready;
/// SessionId and CheckoutSessionId are separate strings.
/// </summary>
public sealed class BillingCheckoutSessionEntity
{
    public Guid BillingCheckoutSessionUid { get; set; }
    [Required][MaxLength(128)] public string SessionId { get; set; } = string.Empty;
    [Required][MaxLength(32)] public string Provider { get; set; } = "stripe";
    /// <summary>
    /// Text of up to 256 characters, not a Guid, while TenantId is a nullable Guid.
    /// </summary>
    [Required][MaxLength(256)] public string TenantUid { get; set; } = string.Empty;
    [Required][MaxLength(64)] public string ProductArea { get; set; } = string.Empty;
    [Required][MaxLength(64)] public string PlanCode { get; set; } = string.Empty;
    [Required][MaxLength(320)] public string Email { get; set; } = string.Empty;
    [Required][MaxLength(1024)] public string SuccessUrl { get; set; } = string.Empty;
    [Required][MaxLength(1024)] public string CancelUrl { get; set; } = string.Empty;
    [Required][MaxLength(64)] public string Status { get; set; } = "Ready";
    public DateTime CreatedAtUtc { get; set; }
    public DateTime UpdatedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public DateTime? CreatedAt { get; set; }

    public string CheckoutSessionId { get; set; } = string.Empty;

    public string RequestedByUserId { get; set; } = string.Empty;

    public string MetadataJson { get; set; } = string.Empty;
}

/// <summary>
/// A tenant's subscription for a product area, starting on plan starter with Status Trial,
/// EntitlementState Active and LastEventType none.
/// </summary>
public sealed class BillingSubscriptionStateEntity
{
    public Guid BillingSubscriptionStateUid { get; set; }
    [Required][MaxLength(256)] public string TenantUid { get; set; } = string.Empty;
    [Required][MaxLength(64)] public string ProductArea { get; set; } = string.Empty;
    [Required][MaxLength(64)] public string PlanCode { get; set; } = "starter";
    [Required][MaxLength(32)] public string Provider { get; set; } = "stripe";
    /// <summary>
    /// No initializer, so it is null until set.
    /// </summary>
    [MaxLength(128)] public string SubscriptionId { get; set; }
    [Required][MaxLength(64)] public string Status { get; set; } = "Trial";
    [Required][MaxLength(64)] public string EntitlementState { get; set; } = "Active";
    [Required][MaxLength(128)] public string LastEventType { get; set; } = "none";
    public DateTime CreatedAtUtc { get; set; }
    public DateTime UpdatedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public DateTime? ActivatedAt { get; set; }

    public string SubscriptionStateId { get; set; } = string.Empty;

    public string SourceSignal { get; set; } = string.Empty;

    public string MetadataJson { get; set; } = string.Empty;
}

/// <summary>
/// Records a provider webhook event by EventId and EventType, with an optional payload hash and the
/// processing time.
/// </summary>
public sealed class BillingProcessedWebhookEventEntity
{
    public Guid BillingProcessedWebhookEventUid { get; set; }
    [Required][MaxLength(32)] public string Provider { get; set; } = "stripe";
    [Required][MaxLength(128)] public string EventId { get; set; } = string.Empty;
    [Required][MaxLength(128)] public string EventType { get; set; } = string.Empty;
    [MaxLength(256)] public string TenantUid { get; set; }
    /// <summary>
    /// PayloadHash and TenantUid hold null on a new instance, since neither has an initializer.
    /// </summary>
    [MaxLength(128)] public string PayloadHash { get; set; }
    public DateTime ProcessedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public DateTime? ProcessedAt { get; set; }

    public string ExternalEventId { get; set; } = string.Empty;

    public string? ExternalReference { get; set; }

    public string PayloadJson { get; set; } = string.Empty;
}
