/*
 * View shape exposing only an optional membership kind string.
 */
namespace Core.Persistence.Entities.Platform.Control;

public class TenantMembershipDtoQueryView
{
    public string? MembershipKind { get; set; }
}
