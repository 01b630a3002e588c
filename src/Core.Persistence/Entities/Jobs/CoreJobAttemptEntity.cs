/*
 * Job attempt row with a required status string and an optional worker name, job Guid and attempt
 * number.
 */
namespace Core.Persistence.Entities.Jobs;

public class CoreJobAttemptEntity
{
    public Guid Id { get; set; }

    public string Status { get; set; } = string.Empty;

    public string? Worker { get; set; }

    public Guid? JobId { get; set; }

    public int? AttemptNumber { get; set; }
}
