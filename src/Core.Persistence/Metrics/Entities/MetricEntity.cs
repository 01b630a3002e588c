/*
 * Persistence entity whose only member is a Guid marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Metrics.Entities;

public class MetricEntity
{
    [Key]
    public Guid MetricUid { get; set; }
}
