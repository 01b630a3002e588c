using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Authorization
{
    public class CoreRoleEntity
    {
        public Guid RoleUid { get; set; }

        [Required]
        [MaxLength(120)]
        public string RoleCode { get; set; } = string.Empty;

        [Required]
        [MaxLength(200)]
        public string DisplayName { get; set; } = string.Empty;

        [MaxLength(400)]
        public string? Description { get; set; }

        public bool IsSystemRole { get; set; }
    }
}
