/*
 * Worker lease row with an optional expiry, renewal count, attempt Guid and owner key.
 */
namespace Core.Persistence.Entities.Platform.Control;

public class WorkerLeaseEntity
{
    public Guid WorkerLeaseUid { get; set; }

    public DateTime? LeaseExpiresAtUtc { get; set; }

    public int? RenewalCount { get; set; }

    public Guid? AttemptUid { get; set; }

    public string? OwnerKey { get; set; }
}
