/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Security;

public class ExternalPrincipalEntity
{
    [Key]
    public Guid ExternalPrincipalUid { get; set; }
}
