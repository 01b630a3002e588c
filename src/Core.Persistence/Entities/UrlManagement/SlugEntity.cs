/*
 * Persistence entity carrying a single Guid primary key, marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.UrlManagement;

public class SlugEntity
{
    [Key]
    public Guid SlugUid { get; set; }
}
