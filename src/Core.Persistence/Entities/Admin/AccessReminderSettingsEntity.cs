/*
 * Entity with a single Guid property, declared as the key through [Key].
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Admin;

public class AccessReminderSettingsEntity
{
    [Key]
    public Guid AccessReminderSettingsUid { get; set; }
}
