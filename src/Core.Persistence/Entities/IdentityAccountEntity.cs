/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class IdentityAccountEntity
{
    [Key]
    public Guid IdentityAccountUid { get; set; }
}
