/*
 * Tests two migrators that copy tenants and users from a legacy source database into a target
 * database whose tables come from a SQL script kept in the repository. Each test creates two fresh
 * PostgreSQL databases and seeds the source with raw SQL. It runs the target's script, then runs
 * the migrator twice and checks that the first run returns a row count and the second returns
 * zero. The assertions then read the target tables directly to check how names, blanks and tenant
 * references were mapped.
 */
using Core.Persistence.Migrations.Scripts;
using Xunit;

namespace Core.Persistence.Tests;

public class DataMigratorTests
{
    /// <summary>
    /// The scripts are read from the source tree, so the tests run the same files that ship with
    /// the persistence project.
    /// </summary>
    private static readonly string Scripts = Path.Combine(PostgresDatabase.RepositoryRoot, "src", "Core.Persistence", "Migrations", "Scripts");

    [Fact]
    public async Task StandaloneMigrator_copies_tenants_and_users_once()
    {
        // Source and target are separate databases, so the migrator reads and writes over two
        // connections; both are disposed when the test ends.
        using var source = new PostgresDatabase();
        using var target = new PostgresDatabase();
        // The legacy tables use lower-case unquoted names. Tenant 2 has a NULL display name, user
        // 11 has no display name but has first and last names, and user 12 has a blank display
        // name and a blank last name.
        source.Execute("""
            CREATE SCHEMA core;
            CREATE TABLE core.tenants (tenantid integer, displayname text, apikey text, isactive boolean, revisiondatetimeutc timestamp);
            CREATE TABLE core.users (userid integer, tenantid integer, emailaddress text, password text, displayname text,
                firstname text, lastname text, phonenumber text, isactive boolean, revisiondatetimeutc timestamp);
            INSERT INTO core.tenants VALUES (1, 'One', 'key-1', true, '2024-01-01'), (2, NULL, 'key-2', false, '2024-01-02');
            INSERT INTO core.users VALUES
                (10, 1, 'named@example.com', 'pw', 'Named', 'N', 'M', '123', true, '2024-02-01'),
                (11, 1, 'ada@example.com', NULL, NULL, 'Ada', 'Lovelace', NULL, true, '2024-02-02'),
                (12, 2, 'anon@example.com', NULL, ' ', NULL, ' ', NULL, false, '2024-02-03');
            """);
        // The target schema must exist before the migrator runs, because the migrator writes into
        // these tables.
        target.Execute(File.ReadAllText(Path.Combine(Scripts, "StandaloneMigrator.sql")));

        // The first run reports 5 rows, which is 2 tenants plus 3 users; the second run reports 0,
        // so a rerun adds nothing.
        Assert.Equal(5, await new StandaloneMigrator(source.ConnectionString, target.ConnectionString).MigrateAsync());
        Assert.Equal(0, await new StandaloneMigrator(source.ConnectionString, target.ConnectionString).MigrateAsync());

        Assert.Equal(2L, target.Scalar("SELECT count(*) FROM tenants"));
        // A NULL tenant display name is stored as an empty string.
        Assert.Equal("", target.Scalar("SELECT display_name FROM tenants WHERE tenant_id = 2"));
        // The display name falls back in order: user 10 keeps "Named", user 11 gets first and last
        // name joined, and user 12, with a blank name and no first name, gets its email address.
        Assert.Equal("Named|Ada Lovelace|anon@example.com", target.Scalar("SELECT string_agg(display_name, '|' ORDER BY user_id) FROM tenant_users"));
        // The blank last name of user 12 comes out as an empty string.
        Assert.Equal("", target.Scalar("SELECT last_name FROM tenant_users WHERE user_id = 12"));
    }

    [Fact]
    public async Task OfferRunner_migrator_maps_users_to_new_tenant_ids_and_resolves_them_on_a_second_run()
    {
        // This source uses quoted PascalCase identifiers in a "Core" schema, unlike the first
        // test.
        using var source = new PostgresDatabase();
        using var target = new PostgresDatabase();
        // User 12 points at tenant 99, which has no row, so it has no tenant to map to.
        source.Execute("""
            CREATE SCHEMA "Core";
            CREATE TABLE "Core"."Tenants" ("TenantId" integer, "DisplayName" text, "ApiKey" text, "IsActive" boolean, "RevisionDateTimeUtc" timestamp);
            CREATE TABLE "Core"."Users" ("UserId" integer, "TenantId" integer, "EmailAddress" text, "Password" text, "DisplayName" text,
                "FirstName" text, "LastName" text, "PhoneNumber" text, "IsActive" boolean, "RevisionDateTimeUtc" timestamp);
            INSERT INTO "Core"."Tenants" VALUES (1, 'One', 'key-1', true, '2024-01-01'), (2, 'Two', 'key-2', false, '2024-01-02');
            INSERT INTO "Core"."Users" VALUES
                (10, 1, 'ada@example.com', 'pw', NULL, 'Ada', 'Lovelace', NULL, true, '2024-02-01'),
                (11, 2, 'anon@example.com', NULL, '', '', NULL, NULL, true, '2024-02-02'),
                (12, 99, 'orphan@example.com', NULL, 'Orphan', NULL, NULL, NULL, true, '2024-02-03');
            """);
        target.Execute(File.ReadAllText(Path.Combine(Scripts, "MigrateTenantsAndUsersFromOfferRunner.sql")));

        // 4 rows are 2 tenants plus users 10 and 11; the orphan user is skipped, as the check
        // after the second run confirms.
        Assert.Equal(4, await new MigrateTenantsAndUsersFromOfferRunner(source.ConnectionString, target.ConnectionString).MigrateAsync());
        // The generated tenant ids are captured so the second run can be shown to reuse them
        // rather than create new ones.
        var firstTenantIds = target.Scalar("SELECT string_agg(tenant_id::text, ',' ORDER BY id) FROM tenants");
        Assert.Equal(0, await new MigrateTenantsAndUsersFromOfferRunner(source.ConnectionString, target.ConnectionString).MigrateAsync());

        Assert.Equal(firstTenantIds, target.Scalar("SELECT string_agg(tenant_id::text, ',' ORDER BY id) FROM tenants"));
        Assert.Equal(0L, target.Scalar("SELECT count(*) FROM tenant_users WHERE email_address = 'orphan@example.com'"));
        // Ada's name is built from her first and last names, and anon's empty names fall back to
        // the email. Tenant row ids 1 and 2 show each user joined to the tenant created for its
        // legacy tenant, with user type Consumer.
        Assert.Equal(
            "ada@example.com|Ada Lovelace|1|Consumer,anon@example.com|anon@example.com|2|Consumer",
            target.Scalar("""
                SELECT string_agg(u.email_address || '|' || u.display_name || '|' || t.id || '|' || u.user_type, ',' ORDER BY u.email_address)
                FROM tenant_users u JOIN tenants t ON t.tenant_id = u.tenant_id
                """));
    }
}
