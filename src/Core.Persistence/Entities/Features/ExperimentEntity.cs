/*
 * Describes one experiment: a required key, optional variant, targeting and audience JSON text, a
 * status string that starts as draft, creation and update times, and an optional start and end
 * window.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Features;

public class ExperimentEntity
{
    public Guid ExperimentUid { get; set; }

    [Required][MaxLength(200)] public string Key { get; set; } = string.Empty;
    [MaxLength(100)] public string? ProductArea { get; set; }

    // JSON for variants or controlled rollout
    [MaxLength(2000)] public string? VariantsJson { get; set; }
    [MaxLength(8000)] public string? TargetingRulesJson { get; set; }

    /// <summary>
    /// Status is free text capped at 50 characters; nothing here limits it to the listed values.
    /// </summary>
    [Required][MaxLength(50)] public string Status { get; set; } = "draft"; // draft, running, paused, completed

    public DateTime CreatedAtUtc { get; set; }
    public DateTime UpdatedAtUtc { get; set; }

    public Guid? TenantId { get; set; }

    public string FlagKey { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    public DateTime? StartsAt { get; set; }

    public DateTime? EndsAt { get; set; }

    public string? AudienceJson { get; set; }
}
