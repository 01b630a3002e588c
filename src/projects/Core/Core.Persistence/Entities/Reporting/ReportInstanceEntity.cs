using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Reporting;

public class ReportInstanceEntity
{
    public System.Guid InstanceUid { get; set; }

    public System.Guid ReportUid { get; set; }

    public System.Guid? TenantUid { get; set; }

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    [MaxLength(4000)]
    public string? ParametersJson { get; set; }

    [MaxLength(50)]
    public string Status { get; set; } = "pending"; // pending, running, completed, failed

    public System.DateTime CreatedAtUtc { get; set; }
}
