using System.Diagnostics.Metrics;

namespace Core.Metrics;

/// <summary>
/// Metrics instruments of the Core persistence layer.
/// </summary>
public static class CoreMetrics
{
    /// <summary>
    /// Meter that owns the Core persistence instruments.
    /// </summary>
    public static readonly Meter Meter = new("Core.Persistence");

    /// <summary>
    /// Counts completed database save operations.
    /// </summary>
    public static readonly Counter<long> DbOperations = Meter.CreateCounter<long>("core.db.operations");
}
