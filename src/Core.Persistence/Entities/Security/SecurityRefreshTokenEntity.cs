/*
 * Persistence entity holding only a Guid key, marked with the Key attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Security;

public class SecurityRefreshTokenEntity
{
    [Key]
    public Guid SecurityRefreshTokenUid { get; set; }
}
