namespace Core.Persistence.Migrations.Scripts;

using Microsoft.Extensions.Logging;
using Npgsql;

/// <summary>
/// Data migration script to migrate Tenants and Users from offerrunner_local.Core
/// to core_local schema.
/// </summary>
public class MigrateTenantsAndUsersFromOfferRunner
{
    private readonly string _sourceConnectionString;
    private readonly string _targetConnectionString;
    private readonly ILogger<MigrateTenantsAndUsersFromOfferRunner>? _logger;
    /// <summary>
    /// Reset at the start of each tenant pass and read by MigrateAsync once that pass returns, so
    /// one instance should run one migration at a time.
    /// </summary>
    private int _tenantsMigrated;

    /// <summary>
    /// Initializes a new instance of the <see cref="MigrateTenantsAndUsersFromOfferRunner"/> class.
    /// </summary>
    /// <param name="sourceConnectionString">Connection string for offerrunner_local database.</param>
    /// <param name="targetConnectionString">Connection string for core_local database.</param>
    /// <param name="logger">Optional logger for migration progress.</param>
    public MigrateTenantsAndUsersFromOfferRunner(
        string sourceConnectionString,
        string targetConnectionString,
        ILogger<MigrateTenantsAndUsersFromOfferRunner>? logger = null)
    {
        _sourceConnectionString = sourceConnectionString;
        _targetConnectionString = targetConnectionString;
        _logger = logger;
    }

    /// <summary>
    /// Performs the complete migration of Tenants and Users.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Total number of records migrated (tenants + users).</returns>
    public async Task<int> MigrateAsync(CancellationToken cancellationToken = default)
    {
        // Two connections are needed because the source reader stays open for a whole loop while
        // inserts run, and an Npgsql connection cannot run a second command while a reader is open
        // on it. No transaction wraps the work, so each insert commits on its own and a failed run
        // keeps the rows written so far.
        await using var sourceConnection = new NpgsqlConnection(_sourceConnectionString);
        await sourceConnection.OpenAsync(cancellationToken);

        await using var targetConnection = new NpgsqlConnection(_targetConnectionString);
        await targetConnection.OpenAsync(cancellationToken);

        _logger?.LogInformation("Starting migration of Tenants and TenantUsers from offerrunner_local.Core to core_local");

        // Step 1: Migrate Tenants (build mapping from legacy TenantId to new tenant_id)
        var tenantIdToGuid = await MigrateTenantsAsync(sourceConnection, targetConnection, cancellationToken);
        _logger?.LogInformation("Migrated {Count} tenants", _tenantsMigrated);

        // Step 2: Migrate Users (TenantUsers), using the mapping above
        var usersMigrated = await MigrateTenantUsersAsync(sourceConnection, targetConnection, tenantIdToGuid, cancellationToken);
        _logger?.LogInformation("Migrated {Count} tenant users", usersMigrated);

        // Step 3: Verify migration
        await VerifyMigrationAsync(targetConnection, cancellationToken);

        _logger?.LogInformation("Migration completed successfully");
        // Counts only rows this run inserted. Rows skipped by ON CONFLICT add nothing, so a repeat
        // run over the same data returns 0.
        return _tenantsMigrated + usersMigrated;
    }

    /// <summary>
    /// Migrates tenants from source to target database.
    /// </summary>
    /// <returns>Dictionary mapping legacy integer TenantId to new tenant_id (Guid).</returns>
    private async Task<Dictionary<int, Guid>> MigrateTenantsAsync(
        NpgsqlConnection sourceConnection,
        NpgsqlConnection targetConnection,
        CancellationToken cancellationToken)
    {
        // Quoted identifiers keep the mixed-case names; unquoted they would fold to lowercase and
        // not match.
        var sourceSql = @"
            SELECT ""TenantId"", ""DisplayName"", ""ApiKey"", ""IsActive"", ""RevisionDateTimeUtc""
            FROM ""Core"".""Tenants""
            ORDER BY ""TenantId""";

        await using var sourceCommand = new NpgsqlCommand(sourceSql, sourceConnection);
        await using var reader = await sourceCommand.ExecuteReaderAsync(cancellationToken);

        var tenantIdToGuid = new Dictionary<int, Guid>();
        _tenantsMigrated = 0;

        while (await reader.ReadAsync(cancellationToken))
        {
            var legacyId = reader.GetInt32(0);
            var displayName = reader.GetString(1);
            var apiKey = reader.GetString(2);
            var isActive = reader.GetBoolean(3);
            // No null checks here: a NULL DisplayName or ApiKey makes GetString throw and stops
            // the migration.
            var revisionDateTimeUtc = reader.GetDateTime(4);

            // Generate tenant_id as GUID for the tenant
            var tenantIdGuid = Guid.CreateVersion7();

            // The legacy integer goes into id and is the conflict key, so a rerun skips tenants
            // already copied and the Guid generated above is discarded.
            var targetSql = @"
                INSERT INTO tenants (id, tenant_id, display_name, api_key, is_active, revision_date_time_utc)
                VALUES (@id, @tenant_id, @display_name, @api_key, @is_active, @revision_date_time_utc)
                ON CONFLICT (id) DO NOTHING";

            await using var insertCommand = new NpgsqlCommand(targetSql, targetConnection);
            insertCommand.Parameters.AddWithValue("id", legacyId);
            insertCommand.Parameters.AddWithValue("tenant_id", tenantIdGuid);
            insertCommand.Parameters.AddWithValue("display_name", displayName);
            insertCommand.Parameters.AddWithValue("api_key", apiKey);
            insertCommand.Parameters.AddWithValue("is_active", isActive);
            insertCommand.Parameters.AddWithValue("revision_date_time_utc", revisionDateTimeUtc);

            var rowsInserted = await insertCommand.ExecuteNonQueryAsync(cancellationToken);
            if (rowsInserted > 0)
            {
                // Successfully inserted new row - use the generated GUID
                tenantIdToGuid[legacyId] = tenantIdGuid;
                _tenantsMigrated++;
                _logger?.LogDebug("Migrated tenant id {Id}: {DisplayName}", legacyId, displayName);
            }
            else
            {
                // Conflict occurred - fetch existing tenant_id for this legacy id
                var resolveSql = "SELECT tenant_id FROM tenants WHERE id = @id";
                // Reusing the stored tenant_id keeps users of an already-copied tenant on the same
                // Guid. If the lookup yields no Guid, the tenant stays out of the map and all its
                // users are skipped.
                await using var resolveCmd = new NpgsqlCommand(resolveSql, targetConnection);
                resolveCmd.Parameters.AddWithValue("id", legacyId);
                var tenantIdObj = await resolveCmd.ExecuteScalarAsync(cancellationToken);
                if (tenantIdObj is Guid tenantIdGuidExisting)
                {
                    tenantIdToGuid[legacyId] = tenantIdGuidExisting;
                }
            }
        }

        return tenantIdToGuid;
    }

    /// <summary>
    /// Migrates tenant users from source to target database.
    /// </summary>
    /// <param name="sourceConnection">Source database connection.</param>
    /// <param name="targetConnection">Target database connection.</param>
    /// <param name="tenantIdToGuid">Mapping from legacy tenant ID to new tenant GUID.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    private async Task<int> MigrateTenantUsersAsync(
        NpgsqlConnection sourceConnection,
        NpgsqlConnection targetConnection,
        Dictionary<int, Guid> tenantIdToGuid,
        CancellationToken cancellationToken)
    {
        // Users table has tenantid as integer, which matches tenants.id in target (after migration above)
        var sourceSql = @"
            SELECT ""UserId"", ""TenantId"", ""EmailAddress"", ""Password"", ""DisplayName"", 
                   ""FirstName"", ""LastName"", ""PhoneNumber"", ""IsActive"", ""RevisionDateTimeUtc""
            FROM ""Core"".""Users""
            ORDER BY ""UserId""";

        await using var sourceCommand = new NpgsqlCommand(sourceSql, sourceConnection);
        await using var reader = await sourceCommand.ExecuteReaderAsync(cancellationToken);

        var count = 0;

        while (await reader.ReadAsync(cancellationToken))
        {
            // The tenant is resolved before the other columns are read. Users of unmapped tenants
            // are skipped and not counted.
            var tenantIdLegacy = reader.GetInt32(1);

            // Look up the tenant GUID for this legacy tenant ID
            if (!tenantIdToGuid.TryGetValue(tenantIdLegacy, out var tenantId))
            {
                _logger?.LogWarning("Skipping user: tenant id {TenantId} not found in migrated tenants", tenantIdLegacy);
                continue;
            }

            // EmailAddress has no null check; a NULL there throws and stops the run.
            var emailAddress = reader.GetString(2);
            var password = reader.IsDBNull(3) ? null : reader.GetString(3);
            var displayName = reader.IsDBNull(4) ? null : reader.GetString(4);
            // Display name example: DisplayName NULL, first "Ann", last NULL gives "Ann " trimmed
            // to "Ann"; all three blank gives the email address. A whitespace-only DisplayName
            // counts as unset.
            var firstName = reader.IsDBNull(5) ? string.Empty : reader.GetString(5);
            var lastName = reader.IsDBNull(6) ? string.Empty : reader.GetString(6);
            var phoneNumber = reader.IsDBNull(7) ? null : reader.GetString(7);
            var isActive = reader.GetBoolean(8);
            var revisionDateTimeUtc = reader.GetDateTime(9);

            // If display_name is not set, use the full name, else the email address
            var finalDisplayName = string.IsNullOrWhiteSpace(displayName)
                ? string.IsNullOrWhiteSpace(firstName) && string.IsNullOrWhiteSpace(lastName)
                    ? emailAddress
                    : $"{firstName} {lastName}".Trim()
                : displayName;

            // Normalize blank first_name and last_name to empty strings
            if (string.IsNullOrWhiteSpace(firstName))
            {
                // Runs after the display name is built; e.g. "  " is stored as "".
                firstName = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(lastName))
            {
                lastName = string.Empty;
            }

            // Generate new UID for the user
            var userUid = Guid.CreateVersion7();

            // Users match on (tenant_id, email_address), since user_id is a new Guid per row. A
            // second source user with the same email in the same tenant is dropped without a log
            // entry or count.
            var targetSql = @"
                INSERT INTO tenant_users (
                    user_id, tenant_id, email_address, password, display_name,
                    first_name, last_name, phone_number, is_active, user_type, revision_date_time_utc
                )
                VALUES (
                    @user_id, @tenant_id, @email_address, @password, @display_name,
                    @first_name, @last_name, @phone_number, @is_active, @user_type, @revision_date_time_utc
                )
                ON CONFLICT (tenant_id, email_address) DO NOTHING";

            await using var insertCommand = new NpgsqlCommand(targetSql, targetConnection);
            insertCommand.Parameters.AddWithValue("user_id", userUid);
            insertCommand.Parameters.AddWithValue("tenant_id", tenantId);
            insertCommand.Parameters.AddWithValue("email_address", emailAddress);
            // AddWithValue needs DBNull.Value for SQL NULL.
            insertCommand.Parameters.AddWithValue("password", password ?? (object)DBNull.Value);
            insertCommand.Parameters.AddWithValue("display_name", finalDisplayName);
            insertCommand.Parameters.AddWithValue("first_name", firstName);
            insertCommand.Parameters.AddWithValue("last_name", lastName);
            insertCommand.Parameters.AddWithValue("phone_number", phoneNumber ?? (object)DBNull.Value);
            insertCommand.Parameters.AddWithValue("is_active", isActive);
            insertCommand.Parameters.AddWithValue("user_type", "Consumer"); // Default for existing users
            insertCommand.Parameters.AddWithValue("revision_date_time_utc", revisionDateTimeUtc);

            var rowsInserted = await insertCommand.ExecuteNonQueryAsync(cancellationToken);
            if (rowsInserted > 0)
            {
                count++;
                // Logs the legacy integer tenant id, not the Guid written to the row.
                _logger?.LogDebug("Migrated tenant user: {EmailAddress} (Tenant: {TenantId})", emailAddress, tenantIdLegacy);
            }
        }

        return count;
    }

    /// <summary>
    /// Verifies that the migration was successful by counting migrated records.
    /// </summary>
    private async Task VerifyMigrationAsync(
        NpgsqlConnection targetConnection,
        CancellationToken cancellationToken)
    {
        // Counts cover whole tables, including rows from before this run, so they need not equal
        // MigrateAsync's result. They are only logged; nothing is compared.
        var tenantCountSql = "SELECT COUNT(*) FROM tenants";
        await using var tenantCountCommand = new NpgsqlCommand(tenantCountSql, targetConnection);
        var tenantCount = await tenantCountCommand.ExecuteScalarAsync(cancellationToken);

        _logger?.LogInformation("Total tenants in core_local: {Count}", tenantCount);

        var userCountSql = "SELECT COUNT(*) FROM tenant_users";
        await using var userCountCommand = new NpgsqlCommand(userCountSql, targetConnection);
        var userCount = await userCountCommand.ExecuteScalarAsync(cancellationToken);

        _logger?.LogInformation("Total tenant users in core_local: {Count}", userCount);
    }
}
