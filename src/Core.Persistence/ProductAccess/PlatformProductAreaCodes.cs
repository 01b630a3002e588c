namespace Core.Persistence;

/// <summary>
/// Logical product areas served by the single Core Products API (one codebase, shared schema).
/// Prefer these constants when tagging rows or resolving product context in application code.
/// </summary>
public static class PlatformProductAreaCodes
{
    public const string Elveto = "elveto";

    /// <summary>
    /// The value differs from the member name; stored data and comparisons use the value.
    /// </summary>
    public const string FenrovelMe = "pareshme";

    public const string WasteWhere = "wastewhere";

    public const string OfferRunner = "offerrunner";
}
