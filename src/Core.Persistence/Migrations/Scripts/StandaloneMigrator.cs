/*
 * Copies tenant rows and then user rows from the source database's core schema into the tenants
 * and tenant_users tables of a target PostgreSQL database. It works row by row and skips any row
 * whose key already exists in the target. MigrateAsync opens both connections, runs the tenant
 * copy before the user copy, then prints row totals read back from the target. Each copy method
 * streams a reader on the source connection while it runs one parameterized insert per row on the
 * target connection, and it counts only rows actually inserted. No transaction wraps the work, so
 * rows inserted before a failure stay in the target, and a rerun skips them.
 */
namespace Core.Persistence.Migrations.Scripts;

using Npgsql;
using Microsoft.Extensions.Logging;

/// <summary>
/// Standalone database migrator for copying Tenants and Users from offerrunner_local.Core to core_local.
/// Use this if EF Core migrations don't work for your setup.
/// </summary>
public class StandaloneMigrator
{
    /// <summary>
    /// Kept as given and not validated; a bad string only fails when MigrateAsync opens the
    /// connection.
    /// </summary>
    private readonly string _sourceConnectionString;
    private readonly string _targetConnectionString;
    /// <summary>
    /// May be null; every log call uses ?., so without a logger only the Console output remains.
    /// </summary>
    private readonly ILogger? _logger;

    public StandaloneMigrator(string sourceConnectionString, string targetConnectionString, ILogger? logger = null)
    {
        _sourceConnectionString = sourceConnectionString;
        _targetConnectionString = targetConnectionString;
        _logger = logger;
    }

    /// <summary>
    /// Performs the complete migration using direct SQL commands.
    /// </summary>
    public async Task<int> MigrateAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            _logger?.LogInformation("Starting migration of Tenants and TenantUsers from offerrunner_local to core_local");

            // Separate connections are needed because the source reader stays open while inserts
            // run, and one Npgsql connection cannot run another command while a reader is open on
            // it.
            await using var sourceConnection = new NpgsqlConnection(_sourceConnectionString);
            await sourceConnection.OpenAsync(cancellationToken);

            await using var targetConnection = new NpgsqlConnection(_targetConnectionString);
            await targetConnection.OpenAsync(cancellationToken);

            // Migrate tenants
            var tenantsMigrated = await MigrateTenantsAsync(sourceConnection, targetConnection, cancellationToken);
            // This is the number of newly inserted tenants, not the number read; rows skipped by
            // ON CONFLICT are not counted.
            Console.WriteLine($"Migrated {tenantsMigrated} tenants");

            // Migrate users
            var usersMigrated = await MigrateTenantUsersAsync(sourceConnection, targetConnection, cancellationToken);
            Console.WriteLine($"Migrated {usersMigrated} tenant users");

            // Verify
            await VerifyMigrationAsync(targetConnection, cancellationToken);

            _logger?.LogInformation("Migration completed successfully");
            // For example, 3 new tenants and 10 new users return 13, and a rerun with nothing new
            // returns 0.
            return tenantsMigrated + usersMigrated;
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Error during migration");
            Console.WriteLine($"Error: {ex.Message}");
            // The bare throw keeps the original stack trace, and await using disposes both
            // connections as the exception leaves the method.
            throw;
        }
    }

    /// <summary>
    /// Returns how many source tenants were newly inserted into the target.
    /// </summary>
    private async Task<int> MigrateTenantsAsync(
        NpgsqlConnection sourceConnection,
        NpgsqlConnection targetConnection,
        CancellationToken cancellationToken)
    {
        // Ordering by key gives a fixed insert order and fixed console output from run to run.
        var sourceSql = @"
            SELECT tenantid, displayname, apikey, isactive, revisiondatetimeutc
            FROM core.tenants
            ORDER BY tenantid";

        // The reader holds sourceConnection until this method ends, so the user copy can only open
        // its own reader after this returns.
        await using var sourceCommand = new NpgsqlCommand(sourceSql, sourceConnection);
        await using var reader = await sourceCommand.ExecuteReaderAsync(cancellationToken);

        var count = 0;
        while (await reader.ReadAsync(cancellationToken))
        {
            var tenantId = reader.GetInt32(0);
            // Only displayname is null-checked, and a null becomes an empty string; a null apikey,
            // isactive or revisiondatetimeutc throws on read and stops the whole migration.
            var displayName = reader.IsDBNull(1) ? string.Empty : reader.GetString(1);
            var apiKey = reader.GetString(2);
            var isActive = reader.GetBoolean(3);
            var revisionDateTimeUtc = reader.GetDateTime(4);

            var targetSql = @"
                INSERT INTO tenants (tenant_id, display_name, api_key, is_active, revision_date_time_utc)
                VALUES (@tenant_id, @display_name, @api_key, @is_active, @revision_date_time_utc)
                ON CONFLICT (tenant_id) DO NOTHING";

            // ON CONFLICT DO NOTHING leaves an existing target tenant unchanged rather than
            // updating it, and in that case ExecuteNonQueryAsync returns 0.
            await using var insertCommand = new NpgsqlCommand(targetSql, targetConnection);
            insertCommand.Parameters.AddWithValue("tenant_id", tenantId);
            insertCommand.Parameters.AddWithValue("display_name", displayName);
            insertCommand.Parameters.AddWithValue("api_key", apiKey);
            insertCommand.Parameters.AddWithValue("is_active", isActive);
            insertCommand.Parameters.AddWithValue("revision_date_time_utc", revisionDateTimeUtc);

            var rowsInserted = await insertCommand.ExecuteNonQueryAsync(cancellationToken);
            if (rowsInserted > 0)
            {
                count++;
                Console.WriteLine($"  Migrated tenant {tenantId}: {displayName}");
            }
        }

        return count;
    }

    /// <summary>
    /// Returns how many source users were newly inserted into tenant_users, with the same
    /// skip-on-conflict rule as tenants.
    /// </summary>
    private async Task<int> MigrateTenantUsersAsync(
        NpgsqlConnection sourceConnection,
        NpgsqlConnection targetConnection,
        CancellationToken cancellationToken)
    {
        var sourceSql = @"
            SELECT userid, tenantid, emailaddress, password, displayname, 
                   firstname, lastname, phonenumber, isactive, revisiondatetimeutc
            FROM core.users
            ORDER BY userid";

        await using var sourceCommand = new NpgsqlCommand(sourceSql, sourceConnection);
        await using var reader = await sourceCommand.ExecuteReaderAsync(cancellationToken);

        var count = 0;
        while (await reader.ReadAsync(cancellationToken))
        {
            var userId = reader.GetInt32(0);
            var tenantId = reader.GetInt32(1);
            var emailAddress = reader.GetString(2);
            // Password, display name and phone number may stay null, while null first and last
            // names become empty strings.
            var password = reader.IsDBNull(3) ? null : reader.GetString(3);
            var displayName = reader.IsDBNull(4) ? null : reader.GetString(4);
            var firstName = reader.IsDBNull(5) ? string.Empty : reader.GetString(5);
            var lastName = reader.IsDBNull(6) ? string.Empty : reader.GetString(6);
            var phoneNumber = reader.IsDBNull(7) ? null : reader.GetString(7);
            var isActive = reader.GetBoolean(8);
            var revisionDateTimeUtc = reader.GetDateTime(9);

            // If display_name is not set, use the full name, else the email address
            var finalDisplayName = displayName;
            // A blank display name falls back to the trimmed full name, for example first "Sam"
            // and last "" gives "Sam"; if both names are blank, the email address is used.
            if (string.IsNullOrWhiteSpace(finalDisplayName))
            {
                if (!string.IsNullOrWhiteSpace(firstName) || !string.IsNullOrWhiteSpace(lastName))
                {
                    finalDisplayName = $"{firstName} {lastName}".Trim();
                }
                else
                {
                    finalDisplayName = emailAddress;
                }
            }

            // Normalize blank first_name and last_name to empty strings
            if (string.IsNullOrWhiteSpace(firstName))
            {
                firstName = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(lastName))
            {
                lastName = string.Empty;
            }

            var targetSql = @"
                INSERT INTO tenant_users (
                    user_id, tenant_id, email_address, password, display_name,
                    first_name, last_name, phone_number, is_active, revision_date_time_utc
                )
                VALUES (
                    @user_id, @tenant_id, @email_address, @password, @display_name,
                    @first_name, @last_name, @phone_number, @is_active, @revision_date_time_utc
                )
                ON CONFLICT (user_id) DO NOTHING";

            await using var insertCommand = new NpgsqlCommand(targetSql, targetConnection);
            insertCommand.Parameters.AddWithValue("user_id", userId);
            insertCommand.Parameters.AddWithValue("tenant_id", tenantId);
            insertCommand.Parameters.AddWithValue("email_address", emailAddress);
            // The cast to object? lets ?? yield DBNull.Value, which is how an ADO.NET parameter
            // sends SQL NULL.
            insertCommand.Parameters.AddWithValue("password", (object?)password ?? DBNull.Value);
            // Never null here, because the fallback chain ends at emailAddress, which is read
            // without a null check.
            insertCommand.Parameters.AddWithValue("display_name", finalDisplayName);
            insertCommand.Parameters.AddWithValue("first_name", firstName);
            insertCommand.Parameters.AddWithValue("last_name", lastName);
            insertCommand.Parameters.AddWithValue("phone_number", (object?)phoneNumber ?? DBNull.Value);
            insertCommand.Parameters.AddWithValue("is_active", isActive);
            insertCommand.Parameters.AddWithValue("revision_date_time_utc", revisionDateTimeUtc);

            var rowsInserted = await insertCommand.ExecuteNonQueryAsync(cancellationToken);
            if (rowsInserted > 0)
            {
                count++;
                Console.WriteLine($"  Migrated user {userId}: {emailAddress} (Tenant: {tenantId})");
            }
        }

        return count;
    }

    /// <summary>
    /// Prints the total row counts in the target, which include rows present before this run, so
    /// they can exceed the migrated counts; nothing is compared and no mismatch throws.
    /// </summary>
    private async Task VerifyMigrationAsync(
        NpgsqlConnection targetConnection,
        CancellationToken cancellationToken)
    {
        var tenantCountSql = "SELECT COUNT(*) FROM tenants";
        await using var tenantCountCommand = new NpgsqlCommand(tenantCountSql, targetConnection);
        // PostgreSQL COUNT(*) is bigint, so this is a boxed long that is printed as is.
        var tenantCount = await tenantCountCommand.ExecuteScalarAsync(cancellationToken);
        Console.WriteLine($"Total tenants in core_local: {tenantCount}");

        var userCountSql = "SELECT COUNT(*) FROM tenant_users";
        await using var userCountCommand = new NpgsqlCommand(userCountSql, targetConnection);
        var userCount = await userCountCommand.ExecuteScalarAsync(cancellationToken);
        Console.WriteLine($"Total tenant users in core_local: {userCount}");
    }
}
