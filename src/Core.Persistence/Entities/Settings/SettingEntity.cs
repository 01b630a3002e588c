/*
 * Persistence entity consisting solely of a Guid property marked as key.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Settings;

public class SettingEntity
{
    [Key]
    public Guid SettingUid { get; set; }
}
