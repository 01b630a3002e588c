/*
 * Holds only a Guid ConfigurationUid; no other fields are declared.
 */
namespace Core.Persistence.Entities.Platform.Control;

public class CustomerOverrides
{
    public Guid ConfigurationUid { get; set; }
}
