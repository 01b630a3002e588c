/*
 * Idempotency row keyed by a Guid, holding scope, key, request hash and status strings that
 * default to empty rather than null.
 */
namespace Core.Persistence.Entities;

public class CoreIdempotencyEntity
{
    public Guid Id { get; set; }

    public string Scope { get; set; } = string.Empty;

    public string Key { get; set; } = string.Empty;

    public string RequestHash { get; set; } = string.Empty;

    public string Status { get; set; } = string.Empty;
}
