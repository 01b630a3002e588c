/*
 * Persistence entity whose only member is a Guid primary key marked with Key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Security;

public class SecurityAccountStateEntity
{
    [Key]
    public Guid SecurityAccountStateUid { get; set; }
}
