/*
 * Declares grid-state operations addressed by Guid UID and scoped by tenant, an optional user, a
 * product code and a datasource key, together with lookups that map integer IDs to those UIDs and
 * back.
 */
namespace Core.Persistence;

using Core.Persistence.Entities;

/// <summary>
/// Service interface for grid state operations — hybrid ID/UID approach.
/// </summary>
public interface IGridStateService
{
    /// <summary>
    /// userUid is nullable, so a query can be made without a specific user.
    /// </summary>
    Task<IReadOnlyList<CoreGridStateEntity>> GetGridStatesAsync(
        Guid tenantUid,
        Guid? userUid,
        string productCode,
        string datasourceKey,
        CancellationToken cancellationToken = default);

    Task<CoreGridStateEntity?> GetByUidAsync(Guid gridStateUid, CancellationToken cancellationToken = default);

    /// <summary>
    /// The caller supplies the new UID instead of receiving one from the service.
    /// </summary>
    Task<CoreGridStateEntity> CreateGridStateAsync(
        Guid gridStateUid,
        Guid tenantUid,
        Guid? userUid,
        string productCode,
        string datasourceKey,
        string stateJson,
        bool isGlobal,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Through this interface only the JSON and the global flag can change; the scope set at
    /// creation cannot.
    /// </summary>
    Task<bool> UpdateGridStateAsync(
        Guid gridStateUid,
        string stateJson,
        bool isGlobal,
        CancellationToken cancellationToken = default);

    Task<bool> DeleteGridStateAsync(Guid gridStateUid, CancellationToken cancellationToken = default);

    Task<IReadOnlyList<CoreGridStateEntity>> ListGridStatesForTenantAsync(
        Guid tenantUid,
        string productCode,
        CancellationToken cancellationToken = default);

    // ID/UID mapping methods
    Task<Guid?> GetUidByIdAsync(int gridStateId, CancellationToken cancellationToken = default);
    /// <summary>
    /// The nullable return lets a lookup report an unknown key without throwing.
    /// </summary>
    Task<int?> GetIdByUidAsync(Guid gridStateUid, CancellationToken cancellationToken = default);
    Task AddMappingAsync(int gridStateId, Guid gridStateUid, CancellationToken cancellationToken = default);
    Task<int> GetNextSyntheticIdAsync(CancellationToken cancellationToken = default);
}
