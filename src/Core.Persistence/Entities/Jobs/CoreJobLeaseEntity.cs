/*
 * Job lease row holding a lease token, an optional job Guid and an expiry time.
 */
namespace Core.Persistence.Entities.Jobs;

public class CoreJobLeaseEntity
{
    public Guid Id { get; set; }

    public string LeaseToken { get; set; } = string.Empty;

    public Guid? JobId { get; set; }

    public DateTime? ExpiresAtUtc { get; set; }
}
