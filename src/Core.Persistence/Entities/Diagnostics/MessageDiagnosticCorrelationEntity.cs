/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Diagnostics;

public class MessageDiagnosticCorrelationEntity
{
    [Key]
    public Guid MessageDiagnosticCorrelationUid { get; set; }
}
