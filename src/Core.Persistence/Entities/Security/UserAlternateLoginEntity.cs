/*
 * Persistence entity that carries just a Guid primary key, marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Security;

public class UserAlternateLoginEntity
{
    [Key]
    public Guid UserAlternateLoginUid { get; set; }
}
