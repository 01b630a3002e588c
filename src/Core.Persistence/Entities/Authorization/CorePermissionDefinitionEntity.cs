/*
 * Permission definition with a Guid id, key, display name, description and scope strings, a
 * nullable IsSystem flag, and a creation time plus a deprecation time that stays null until set.
 */
namespace Core.Persistence.Entities.Authorization;

public class CorePermissionDefinitionEntity
{
    public Guid PermissionUid { get; set; }

    public string? PermissionKey { get; set; }

    public string? DisplayName { get; set; }

    public string? Description { get; set; }

    public string? Scope { get; set; }

    public bool? IsSystem { get; set; }

    public DateTime? CreatedAtUtc { get; set; }

    public DateTime? DeprecatedAtUtc { get; set; }
}
