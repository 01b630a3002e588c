/*
 * Holds one tenant's version of a term, sharing the CanonicalKey field with the default term
 * records, with its own singular and plural labels, abbreviation, synonyms and API aliases as JSON
 * arrays, plus a nullable deletion flag.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Terminology;

public class TenantTerminologyEntity
{
    public System.Guid TerminologyUid { get; set; }

    /// <summary>
    /// TenantUid and TenantId are both nullable and set independently.
    /// </summary>
    public System.Guid? TenantUid { get; set; }

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    [Required]
    [MaxLength(100)]
    public string CanonicalKey { get; set; } = string.Empty;

    [Required]
    [MaxLength(200)]
    public string SingularLabel { get; set; } = string.Empty;

    [Required]
    [MaxLength(200)]
    public string PluralLabel { get; set; } = string.Empty;

    [MaxLength(50)]
    public string? Abbreviation { get; set; }

    // JSON array of synonyms/common variants (tenant-specific).
    [MaxLength(2000)]
    public string? SynonymsJson { get; set; }

    // JSON array of API aliases for requests (e.g. ["org","organization"]).
    [MaxLength(2000)]
    public string? ApiAliasesJson { get; set; }

    public System.DateTime CreatedAtUtc { get; set; }
    public System.DateTime UpdatedAtUtc { get; set; }

    public string Key { get; set; } = string.Empty;

    public string Value { get; set; } = string.Empty;

    public Guid? TenantId { get; set; }

    /// <summary>
    /// Nullable bool, so a row may be marked deleted, not deleted, or neither.
    /// </summary>
    public bool? IsDeleted { get; set; }
}
