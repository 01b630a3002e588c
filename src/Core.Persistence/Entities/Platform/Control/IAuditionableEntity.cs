namespace Core.Persistence.Entities.Platform.Control;

/// <summary>
/// An entity whose creation and update timestamps are set when the context saves it.
/// </summary>
public interface IAuditionableEntity
{
    DateTime CreatedAtUtc { get; set; }

    DateTime UpdatedAtUtc { get; set; }
}
