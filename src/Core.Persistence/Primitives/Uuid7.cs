namespace Core.Primitives;

/// <summary>
/// A version-7 (time-ordered) UUID.
/// </summary>
public readonly struct Uuid7
{
    private readonly Guid value;

    private Uuid7(Guid value) => this.value = value;

    /// <summary>
    /// Creates a new version-7 UUID from the current time.
    /// </summary>
    public static Uuid7 New() => new(Guid.CreateVersion7());

    /// <summary>
    /// Returns the UUID as a <see cref="Guid"/>.
    /// </summary>
    public Guid ToGuid() => value;
}
