/*
 * Holds just its Guid identifier, which [Key] makes the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Identity;

public class UserEntity
{
    [Key]
    public Guid UserUid { get; set; }
}
