namespace Core.Persistence.Entities.Platform.Control;

public class ExecutionJobEntity
{
    public Guid ExecutionJobUid { get; set; }

    public string? IdempotencyKey { get; set; }

    public string? Status { get; set; }

    public Guid? AvailableAttemptUid { get; set; }

    public Guid? ExecutionContextUid { get; set; }
}
