using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Platform.Control;

public class Feature
{
    [Key]
    public Guid FeatureUid { get; set; }
}
