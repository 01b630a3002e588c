/*
 * Persistence entity for a UTC time range, with optional person, tenant and activity links and
 * source details, including a raw JSON payload string.
 */
using Core.Persistence.Entities.Activities;

namespace Core.Persistence.Entities.Work;

public class TimeLogEntity
{
    public Guid TimeLogUid { get; set; }

    public Guid? PersonUid { get; set; }

    public Guid? TenantUid { get; set; }

    /// <summary>
    /// Either bound may be null, and nothing here orders start before end.
    /// </summary>
    public DateTime? TimeRangeStartUtc { get; set; }

    public string? TimeLogsSource { get; set; }

    public string? TimeLogsSourceExternalId { get; set; }

    public ActivityEntity? Activity { get; set; }

    public Guid? ActivityUid { get; set; }

    public DateTime? TimeRangeEndUtc { get; set; }

    public string? TimeLogsSourcePayloadJson { get; set; }
}
