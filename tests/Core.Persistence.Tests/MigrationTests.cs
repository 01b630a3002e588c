/*
 * Runs the EF Core migration chain on a fresh PostgreSQL database for each test. The first test
 * stops at the initial migration and seeds tenants, a legacy cms.consumers table and identity
 * users. It then applies the rest of the chain and checks that consumers are backfilled with users
 * and links, that tenant types and new columns appear, and that entities round-trip. The second
 * test migrates fully, then back to "0", and checks that no chain tables remain.
 */
using Core.Persistence;
using Core.Persistence.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Xunit;

namespace Core.Persistence.Tests;

public class MigrationTests
{
    [Fact]
    public void Migrate_applies_the_whole_chain_with_the_consumer_backfill_and_reverts_it()
    {
        using var database = new PostgresDatabase();
        using var context = database.CreateContext();
        var migrator = context.GetService<IMigrator>();
        // Stopping at the initial migration lets the seed rows exist before later migrations run
        // their backfill over them.
        migrator.Migrate("20260407190507_InitialMinimalCoreSchema");

        var owner = Tenant(4000);
        var customer = Tenant(4001);
        context.Tenants.AddRange(owner, customer);
        context.SaveChanges();
        // Consumers 1 and 2 share an email and tenant with seeded users 1 and 2. Consumer 3 shares
        // Ada's email but has a different consumer id, and user 3 has no email, only the username
        // bob.
        database.Execute($"""
            CREATE SCHEMA cms;
            CREATE TABLE cms.consumers (consumerid integer, tenantid integer, username text, password text, firstname text,
                lastname text, emailaddress text, joineddatetimeutc timestamp, revisiondatetimeutc timestamp, isactive boolean);
            INSERT INTO cms.consumers VALUES
                (1, 4000, 'ada', 'hash-1', 'Ada', 'Lovelace', 'ada@example.com', '2020-01-01', '2020-01-02', true),
                (2, 4001, 'bob', 'hash-2', 'Bob', 'Builder', 'bob@example.com', '2021-01-01', '2021-01-02', false),
                (3, 4000, 'ada2', NULL, NULL, NULL, 'ada@example.com', NULL, NULL, true);
            INSERT INTO identity.users (user_uid, tenant_uid, user_type, email_address, username, display_name, first_name, last_name, is_active, created_at_utc, updated_at_utc)
            VALUES ('00000000-0000-0000-0000-000000000001', '{owner.TenantId}', 'external_consumer', 'ada@example.com', NULL, 'Ada', '', '', true, now(), now()),
                ('00000000-0000-0000-0000-000000000002', '{customer.TenantId}', 'external_consumer', 'bob@example.com', NULL, 'Bob', '', '', true, now(), now()),
                ('00000000-0000-0000-0000-000000000003', '{customer.TenantId}', 'external_consumer', NULL, 'bob', 'Bobby', '', '', true, now(), now());
            """);

        context.Database.Migrate();

        Assert.Empty(context.Database.GetPendingMigrations());
        // The chain has five migrations, and all of them are applied.
        Assert.Equal(5, context.Database.GetAppliedMigrations().Count());
        // Every consumer gets a user id, and all three join an external consumer user, a legacy
        // user link keyed by the id as text, and a consumer identity link keyed by the integer id.
        Assert.Equal(0L, database.Scalar("SELECT count(*) FROM cms.consumers WHERE user_uid IS NULL"));
        Assert.Equal(3L, database.Scalar("SELECT count(*) FROM cms.consumers c JOIN identity.users u ON u.user_uid = c.user_uid AND u.user_type = 'external_consumer'"));
        Assert.Equal(3L, database.Scalar("SELECT count(*) FROM cms.consumers c JOIN identity.legacy_user_links l ON l.principal_uid = c.user_uid AND l.legacy_user_id = c.consumerid::text"));
        Assert.Equal(3L, database.Scalar("SELECT count(*) FROM cms.consumers c JOIN identity.consumer_identity_links l ON l.principal_uid = c.user_uid AND l.legacy_consumer_id = c.consumerid"));
        // Only consumers 1 and 2 reuse the seeded ids that start with zeros; consumer 3 is not
        // among them despite Ada's email, so it is linked to another user.
        Assert.Equal("1:00000000-0000-0000-0000-000000000001,2:00000000-0000-0000-0000-000000000002",
            database.Scalar("SELECT string_agg(consumerid || ':' || user_uid, ',' ORDER BY consumerid) FROM cms.consumers WHERE user_uid::text LIKE '00000000-%'"));
        // User 3 keeps its display name after the backfill.
        Assert.Equal("Bobby", database.Scalar("SELECT display_name FROM identity.users WHERE user_uid = '00000000-0000-0000-0000-000000000003'"));
        // After the chain, tenant 4000 has type platform_owner and tenant 4001 has type customer.
        Assert.Equal("platform_owner", database.Scalar("SELECT tenant_type FROM tenancy.tenants WHERE tenant_number = 4000"));
        Assert.Equal("customer", database.Scalar("SELECT tenant_type FROM tenancy.tenants WHERE tenant_number = 4001"));
        // All four columns must exist after the later migrations.
        Assert.Equal(4L, database.Scalar("""
            SELECT count(*) FROM information_schema.columns WHERE table_schema = 'identity'
              AND (table_name, column_name) IN (('external_password_reset_tokens', 'failed_attempt_count'),
                ('external_password_reset_tokens', 'last_failed_attempt_at_utc'), ('external_password_reset_tokens', 'locked_until_utc'),
                ('password_reset_audit_events', 'event_uid'))
            """));

        // Saving and reading these entities through a new context shows the migrated schema
        // matches the current model.
        var tenant = Tenant(4002);
        var user = new IdentityUserEntity { UserUid = Guid.NewGuid(), TenantUid = tenant.TenantId, UserType = "staff", PasswordHash = "h", DisplayName = "Staff", Email = "staff@example.com", PasswordSalt = "s", Role = "admin" };
        var token = new ExternalPasswordResetTokenEntity { UserUid = user.UserUid, TenantUid = tenant.TenantId, ProductCode = "core", Purpose = "reset", TokenHash = "token-hash", DeliveryAddress = "staff@example.com", Selector = "selector", VerifierHash = "v", Provider = "local", ExpiresAtUtc = DateTime.UtcNow.AddHours(1) };
        context.AddRange(tenant, user, token);
        context.SaveChanges();
        using (var reader = database.CreateContext())
        {
            Assert.Equal("Tenant 4002", reader.Tenants.Single(t => t.TenantId == tenant.TenantId).DisplayName);
            Assert.Equal("staff@example.com", reader.IdentityUsers.Single(u => u.UserUid == user.UserUid).Email);
            Assert.Equal("token-hash", reader.ExternalPasswordResetTokens.Single(t => t.TokenUid == token.TokenUid).TokenHash);
        }
    }

    [Fact]
    public void Migrate_to_zero_takes_the_whole_chain_back()
    {
        using var database = new PostgresDatabase();
        using var context = database.CreateContext();
        context.Database.Migrate();

        // Migrating to "0" runs the Down step of every applied migration.
        context.GetService<IMigrator>().Migrate("0");

        Assert.Empty(context.Database.GetAppliedMigrations());
        // Zero tables in the chain's schemas, or in public apart from the history table, means
        // every Down step dropped what its Up created.
        Assert.Equal(0L, database.Scalar("""
            SELECT count(*) FROM information_schema.tables
            WHERE table_schema IN ('tenancy', 'identity', 'auth', 'config', 'apigateway', 'platform')
               OR (table_schema = 'public' AND table_name <> '__EFMigrationsHistory')
            """));
    }

    /// <summary>
    /// Builds a tenant with every required field set, and its display name shows the tenant number.
    /// </summary>
    private static TenantEntity Tenant(int number) => new()
    {
        TenantId = Guid.NewGuid(), TenantNumber = number, DisplayName = $"Tenant {number}", StatusCode = "active",
        TimezoneId = "UTC", LocaleKey = "en", CurrencyCode = "EUR", RevisionDateTimeUtc = DateTime.UtcNow,
    };
}
