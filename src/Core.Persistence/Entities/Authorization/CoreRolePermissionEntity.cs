/*
 * Row pairing a role with a permission through two non-nullable Guids, with an optional grant time
 * and optional navigations to both sides.
 */
namespace Core.Persistence.Entities.Authorization;

public class CoreRolePermissionEntity
{
    public Guid RoleUid { get; set; }

    public Guid PermissionUid { get; set; }

    public DateTime? GrantedAtUtc { get; set; }

    public CoreRoleEntity? Role { get; set; }

    public CorePermissionDefinitionEntity? Permission { get; set; }
}
