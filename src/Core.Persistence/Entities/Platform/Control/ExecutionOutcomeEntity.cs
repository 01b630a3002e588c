/*
 * Outcome row carrying a long telemetry id alongside its Guid, optional attempt, durable effect
 * and execution job Guids, and error and artifact reference strings.
 */
namespace Core.Persistence.Entities.Platform.Control;

public class ExecutionOutcomeEntity
{
    public long TelemetryId { get; set; }

    public Guid ExecutionOutcomeUid { get; set; }

    public Guid? AttemptUid { get; set; }

    public Guid? DurableEffectUid { get; set; }

    public Guid? ExecutionJobUid { get; set; }

    public string? Error { get; set; }

    public string? ArtifactRefs { get; set; }
}
