/*
 * Attempt row with a Guid id, an optional execution job Guid and an attempt number.
 */
namespace Core.Persistence.Entities.Platform.Control;

public class AttemptEntity
{
    public Guid AttemptUid { get; set; }

    public Guid? ExecutionJobUid { get; set; }

    public int? AttemptNumber { get; set; }
}
