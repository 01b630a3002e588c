using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class AuditLogEntity
{
    public Guid AuditUid { get; set; }
    public Guid? TenantUid { get; set; }

    [MaxLength(100)]
    public string ProductArea { get; set; }

    [Required]
    [MaxLength(100)]
    public string ActionType { get; set; } = string.Empty;

    [MaxLength(100)]
    public string UserUid { get; set; }

    [MaxLength(100)]
    public string EntityType { get; set; }

    [MaxLength(100)]
    public string EntityUid { get; set; }

    [MaxLength(8000)]
    public string BeforeJson { get; set; }

    [MaxLength(8000)]
    public string AfterJson { get; set; }

    public DateTime CreatedAtUtc { get; set; }
}
