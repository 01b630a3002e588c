/*
 * Tenant identity record with a Guid id and an optional key and name.
 */
namespace Core.Persistence.Entities.Identity;

public class CoreIdentityTenantEntity
{
    public Guid TenantUid { get; set; }

    public string? TenantKey { get; set; }

    public string? Name { get; set; }
}
