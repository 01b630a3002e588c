/*
 * Implements IGridStateService without storage. Reads return empty lists or null, updates and
 * deletes return false, and mapping calls do nothing. Only creation raises an error, a
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.Persistence.Entities;

namespace Core.Persistence;

/// <summary>
/// No-op grid state service. Minimal EF schema (Core.Persistence) does not include core_project_grid_state
/// or core_grid_state_mapping.
/// </summary>
public sealed class NullGridStateService : IGridStateService
{
    public Task<IReadOnlyList<CoreGridStateEntity>> GetGridStatesAsync(Guid tenantUid, Guid? userUid, string productCode, string datasourceKey, CancellationToken cancellationToken = default)
        => Task.FromResult<IReadOnlyList<CoreGridStateEntity>>(Array.Empty<CoreGridStateEntity>());

    public Task<CoreGridStateEntity?> GetByUidAsync(Guid gridStateUid, CancellationToken cancellationToken = default)
        => Task.FromResult<CoreGridStateEntity?>(null);

    /// <summary>
    /// The method is not async, so the exception is thrown at the call itself rather than stored in
    /// a returned faulted Task.
    /// </summary>
    public Task<CoreGridStateEntity> CreateGridStateAsync(Guid gridStateUid, Guid tenantUid, Guid? userUid, string productCode, string datasourceKey, string stateJson, bool isGlobal, CancellationToken cancellationToken = default)
        => throw new NotSupportedException("Grid state persistence is not enabled in the minimal Core schema.");

    /// <summary>
    /// Returns false for every uid, so callers that read false as "not found" treat every grid
    /// state as missing.
    /// </summary>
    public Task<bool> UpdateGridStateAsync(Guid gridStateUid, string stateJson, bool isGlobal, CancellationToken cancellationToken = default)
        => Task.FromResult(false);

    public Task<bool> DeleteGridStateAsync(Guid gridStateUid, CancellationToken cancellationToken = default)
        => Task.FromResult(false);

    public Task<IReadOnlyList<CoreGridStateEntity>> ListGridStatesForTenantAsync(Guid tenantUid, string productCode, CancellationToken cancellationToken = default)
        => Task.FromResult<IReadOnlyList<CoreGridStateEntity>>(Array.Empty<CoreGridStateEntity>());

    public Task<Guid?> GetUidByIdAsync(int gridStateId, CancellationToken cancellationToken = default) => Task.FromResult<Guid?>(null);
    public Task<int?> GetIdByUidAsync(Guid gridStateUid, CancellationToken cancellationToken = default) => Task.FromResult<int?>(null);
    /// <summary>
    /// Completes without recording anything, so later GetIdByUidAsync and GetUidByIdAsync calls
    /// still return null for the same pair.
    /// </summary>
    public Task AddMappingAsync(int gridStateId, Guid gridStateUid, CancellationToken cancellationToken = default) => Task.CompletedTask;
    /// <summary>
    /// Returns 0 on every call, so repeated calls never yield distinct values.
    /// </summary>
    public Task<int> GetNextSyntheticIdAsync(CancellationToken cancellationToken = default) => Task.FromResult(0);
}
