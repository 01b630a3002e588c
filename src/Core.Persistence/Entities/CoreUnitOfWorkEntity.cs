/*
 * Unit-of-work record whose kind, state and correlation id are non-null strings starting empty.
 * Causation id, idempotency key, requester, error code and update time are optional.
 */
namespace Core.Persistence.Entities;

public class CoreUnitOfWorkEntity
{
    public Guid Id { get; set; }

    public string Kind { get; set; } = string.Empty;

    public string State { get; set; } = string.Empty;

    public string CorrelationId { get; set; } = string.Empty;

    public string? CausationId { get; set; }

    public string? IdempotencyKey { get; set; }

    public string? RequestedBy { get; set; }

    /// <summary>
    /// Output references are kept as a JSON string that starts empty rather than null.
    /// </summary>
    public string OutputReferencesJson { get; set; } = string.Empty;

    public string? ErrorCode { get; set; }

    public DateTime? UpdatedAtUtc { get; set; }
}
