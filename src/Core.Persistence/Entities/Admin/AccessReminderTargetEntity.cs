/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Admin;

public class AccessReminderTargetEntity
{
    [Key]
    public Guid AccessReminderTargetUid { get; set; }
}
