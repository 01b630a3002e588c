/*
 * Feature row keyed by FeatureUid through [Key], with code and unique key strings mapped to
 * snake_case columns.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Platform.Control;

public class Feature
{
    [Key]
    public Guid FeatureUid { get; set; }

    [Column("code")]
    public string? Code { get; set; }

    [Column("unique_key")]
    public string? UniqueKey { get; set; }
}
