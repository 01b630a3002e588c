/*
 * Holds one record of a user being given a variant of an experiment, with tenant and product-area
 * scope and the time of assignment, all as plain settable properties.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Features;

public class ExperimentAssignmentEntity
{
    public System.Guid AssignmentUid { get; set; }
    public System.Guid ExperimentUid { get; set; }

    [Required][MaxLength(100)] public string UserUid { get; set; } = string.Empty;
    public System.Guid? TenantUid { get; set; }
    [MaxLength(100)] public string? ProductArea { get; set; }

    [Required][MaxLength(100)] public string VariantKey { get; set; } = string.Empty;

    public System.DateTime AssignedAtUtc { get; set; }

    /// <summary>
    /// Separate from TenantUid; the class copies no value between the two.
    /// </summary>
    public Guid? TenantId { get; set; }

    public Guid? ExperimentId { get; set; }

    public string? SubjectKey { get; set; }

    public DateTime? AssignedAt { get; set; }
}
