/*
 * View shape exposing geo-location coordinates and IdP storage readiness as optional strings.
 */
namespace Core.Persistence.Entities.Platform.Control;

public class TenantDtoQueryView
{
    public string? GeoLocationCenterCoordinates { get; set; }

    public string? IdpStorageReady { get; set; }
}
