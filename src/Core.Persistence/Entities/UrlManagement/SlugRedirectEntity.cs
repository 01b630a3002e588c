/*
 * Persistence entity holding just a Guid property marked as its key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.UrlManagement;

public class SlugRedirectEntity
{
    [Key]
    public Guid SlugRedirectUid { get; set; }
}
