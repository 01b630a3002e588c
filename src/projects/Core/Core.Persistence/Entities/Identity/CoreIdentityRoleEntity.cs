using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Identity;

public class CoreIdentityRoleEntity
{
    [Required]
    [MaxLength(100)]
    public string RoleKey { get; set; } = string.Empty;

    [MaxLength(500)]
    public string Description { get; set; }

    [MaxLength(4000)]
    public string PermissionsJson { get; set; }

    public DateTime CreatedAtUtc { get; set; }
}
