/*
 * Tenant creation request holding normalized and contact emails, an invitation code and an
 * idempotency key hash, plus the resulting tenant Guid and apply time once applied. Implementing
 * IAuditionableEntity makes its created and updated times non-nullable. Only Status carries a
 * [Column] name.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Persistence.Entities.Platform.Control;

public class TenantCreationEntry : IAuditionableEntity
{
    public Guid TenantCreationEntryUid { get; set; }

    public string? NormalizedEmail { get; set; }

    public string? ContactEmail { get; set; }

    public string? InvitationCode { get; set; }

    public string? IdempotencyKeyHash { get; set; }

    public Guid? AppliedTenantUid { get; set; }

    /// <summary>
    /// Until set, these hold DateTime's default value rather than null.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    public DateTime UpdatedAtUtc { get; set; }

    public DateTime? AppliedAtUtc { get; set; }

    public DateTime? ExpiresAtUtc { get; set; }

    public string? RowVersion { get; set; }

    public bool? IsDeleted { get; set; }

    [Column("status")]
    public string? Status { get; set; }
}
