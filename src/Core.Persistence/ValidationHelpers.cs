using Microsoft.EntityFrameworkCore;
using Core.Persistence.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Persistence;

/// <summary>
/// Helper class for validation operations that need database access
/// </summary>
public static class ValidationHelpers
{
    /// <summary>
    /// Checks if a tenant exists
    /// </summary>
    public static async Task<bool> TenantExistsAsync(CoreDbContext dbContext, Guid tenantId)
    {
        // AnyAsync translates to an existence query, so no tenant rows are loaded.
        return await dbContext.Tenants.AnyAsync(t => t.TenantId == tenantId);
    }

    /// <summary>
    /// Checks if a tenant user exists
    /// </summary>
    public static async Task<bool> TenantUserExistsAsync(CoreDbContext dbContext, Guid userId)
    {
        // Matches users in any tenant; use TenantUserBelongsToTenantAsync to scope by tenant.
        return await dbContext.IdentityUsers.AnyAsync(u => u.UserUid == userId);
    }

    /// <summary>
    /// Checks if a tenant user belongs to a specific tenant
    /// </summary>
    public static async Task<bool> TenantUserBelongsToTenantAsync(CoreDbContext dbContext, Guid userId, Guid tenantId)
    {
        // False when the user exists but sits under another tenant.
        return await dbContext.IdentityUsers.AnyAsync(u => u.UserUid == userId && u.TenantUid == tenantId);
    }

    /// <summary>
    /// Checks if a tenant can be deleted (i.e., it has no associated data)
    /// Returns a tuple: (CanDelete, AssociatedDataTypes)
    /// </summary>
    public static async Task<(bool CanDelete, List<string> AssociatedDataTypes)> CanDeleteTenantAsync(CoreDbContext dbContext, Guid tenantId)
    {
        // An empty list after all checks means the tenant can be deleted; each blocking check adds
        // one label.
        var associatedDataTypes = new List<string>();
        
        // Check for associated tenant users
        var hasTenantUsers = await dbContext.IdentityUsers.AnyAsync(u => u.TenantUid == tenantId);
        if (hasTenantUsers)
        {
            associatedDataTypes.Add("tenant users");
        }
        
        // CanDelete is derived from the list, so the flag and the labels cannot disagree.
        return (associatedDataTypes.Count == 0, associatedDataTypes);
    }

    /// <summary>
    /// Checks if a tenant user can be deleted (i.e., it has no associated data)
    /// Returns a tuple: (CanDelete, AssociatedDataTypes)
    /// </summary>
    public static async Task<(bool CanDelete, List<string> AssociatedDataTypes)> CanDeleteTenantUserAsync(CoreDbContext dbContext, Guid userId)
    {
        // Same contract as CanDeleteTenantAsync: an empty list means deletable.
        var associatedDataTypes = new List<string>();
        
        // Check for associated user preferences
        var hasUserPreferences = await dbContext.CoreConfigurationEntries.AnyAsync(c => c.ScopeType == "user_preference" && c.TenantUid == userId);
        if (hasUserPreferences)
        {
            associatedDataTypes.Add("preferences");
        }
        
        return (associatedDataTypes.Count == 0, associatedDataTypes);
    }
}
