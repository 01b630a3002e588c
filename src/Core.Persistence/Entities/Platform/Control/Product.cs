/*
 * Product row keyed by ProductUid through [Key], with an optional unique key string.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Platform.Control;

public class Product
{
    [Key]
    public Guid ProductUid { get; set; }

    public string? ProductUniqueKey { get; set; }
}
