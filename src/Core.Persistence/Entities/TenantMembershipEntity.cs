/*
 * Persistence entity keyed by a Guid, with nullable user and tenant identifiers and optional
 * contact phone and email strings.
 */
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities;

public class TenantMembershipEntity
{
    [Key]
    public Guid TenantMembershipUid { get; set; }

    public string? PrimaryContactPhone { get; set; }

    public Guid? UserUid { get; set; }

    public Guid? TenantUid { get; set; }

    public string? PrimaryContactEmail { get; set; }
}
