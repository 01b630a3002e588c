/*
 * Enablement row keyed by FeatureEnablementUid through [Key], with an optional tenant Guid and a
 * unique key string, both mapped to snake_case columns.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Platform.Control;

public class FeatureEnablement
{
    [Key]
    public Guid FeatureEnablementUid { get; set; }

    [Column("tenant_uid")]
    public Guid? TenantUid { get; set; }

    [Column("unique_key")]
    public string? UniqueKey { get; set; }
}
