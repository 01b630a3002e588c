/*
 * Defines a default term under a required canonical key, with singular and plural labels of up to
 * 200 characters each, an optional abbreviation, and synonyms held as JSON array text.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.Terminology;

public class CanonicalTermEntity
{
    public System.Guid CanonicalTermUid { get; set; }

    [Required]
    [MaxLength(100)]
    public string CanonicalKey { get; set; } = string.Empty;

    [MaxLength(100)]
    public string? ProductArea { get; set; }

    [Required]
    [MaxLength(200)]
    public string DefaultSingularLabel { get; set; } = string.Empty;

    [Required]
    [MaxLength(200)]
    public string DefaultPluralLabel { get; set; } = string.Empty;

    [MaxLength(50)]
    public string? DefaultAbbreviation { get; set; }

    // JSON array of synonyms.
    [MaxLength(2000)]
    public string? DefaultSynonymsJson { get; set; }

    public System.DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Key and DefaultValue are separate from CanonicalKey and the labels, and both default to
    /// empty.
    /// </summary>
    public string Key { get; set; } = string.Empty;

    public string DefaultValue { get; set; } = string.Empty;

    public string? Description { get; set; }
}
