using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Platform.Control;

public class FeatureEnablement
{
    [Key]
    public Guid FeatureEnablementUid { get; set; }
}
