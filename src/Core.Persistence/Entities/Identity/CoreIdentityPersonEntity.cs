/*
 * Person record with a Guid id and an optional email and display name.
 */
namespace Core.Persistence.Entities.Identity;

public class CoreIdentityPersonEntity
{
    public Guid PersonUid { get; set; }

    public string? Email { get; set; }

    public string? DisplayName { get; set; }
}
