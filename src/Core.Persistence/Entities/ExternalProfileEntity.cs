namespace Core.Persistence.Entities;

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Persistence entity for product-specific external profile data
/// (mapped to table: core.external_profile).
/// </summary>
public class ExternalProfileEntity
{
    /// <summary>
    /// Primary key (External Profile UID).
    /// </summary>
    public Guid ExternalProfileUid { get; set; }

    /// <summary>
    /// Linked user UID (FK to core.user_account.user_uid).
    /// </summary>
    public Guid UserUid { get; set; }

    /// <summary>
    /// Tenant UID (FK to core.tenant.tenant_uid) for multi-tenant isolation.
    /// </summary>
    public Guid TenantUid { get; set; }

    /// <summary>
    /// Product code identifying which Zentralverwaltung product owns this profile
    /// (e.g. datcatrezept, crm, project).
    /// </summary>
    [Required]
    [MaxLength(100)]
    public string ProductCode { get; set; } = string.Empty;

    /// <summary>
    /// Product-specific profile payload stored as JSONB.
    /// </summary>
    [Column(TypeName = "jsonb")]
    public string ProfilePayloadJson { get; set; } = "{}";

    /// <summary>
    /// Creation timestamp.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Update timestamp.
    /// </summary>
    public DateTime UpdatedAtUtc { get; set; }

    /// <summary>
    /// Empty by default with no length limit, unlike ProductCode at 100, so annotation validation
    /// accepts an empty value.
    /// </summary>
    public string EntityKey { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default; no provider values are defined here.
    /// </summary>
    public string Provider { get; set; } = string.Empty;

    /// <summary>
    /// Text and empty by default; its pairing with Provider is not enforced here.
    /// </summary>
    public string ProviderId { get; set; } = string.Empty;
}
