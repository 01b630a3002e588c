/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Administration;

public class CodeRelayRecordEntity
{
    [Key]
    public Guid CodeRelayRecordUid { get; set; }
}
