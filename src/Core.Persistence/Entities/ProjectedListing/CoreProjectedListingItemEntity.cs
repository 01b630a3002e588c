/*
 * Projected listing item whose projection kind, correlation id, title, summary, review and
 * publication states, current version and references JSON are non-null strings starting empty.
 * Tenant, locale, last source version, subject and update time are optional.
 */
namespace Core.Persistence.Entities.ProjectedListing;

public class CoreProjectedListingItemEntity
{
    public Guid Id { get; set; }

    public string ProjectionKind { get; set; } = string.Empty;

    public string CorrelationId { get; set; } = string.Empty;

    public string Title { get; set; } = string.Empty;

    public string Summary { get; set; } = string.Empty;

    public string ReviewState { get; set; } = string.Empty;

    public string PublicationState { get; set; } = string.Empty;

    /// <summary>
    /// TenantId is a string here, not a Guid as on the other entities.
    /// </summary>
    public string? TenantId { get; set; }

    public string? LocaleCode { get; set; }

    public string CurrentVersion { get; set; } = string.Empty;

    public string ReferencesJson { get; set; } = string.Empty;

    public string? LastSourceVersion { get; set; }

    public Guid? SubjectId { get; set; }

    public DateTime? UpdatedAtUtc { get; set; }
}
