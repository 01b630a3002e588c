/*
 * Persistence entity that declares only a Guid primary key, marked with [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Admin;

public class AccessReminderDeliveryAttemptEntity
{
    [Key]
    public Guid AccessReminderDeliveryAttemptUid { get; set; }
}
