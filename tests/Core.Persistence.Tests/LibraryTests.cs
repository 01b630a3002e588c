/*
 * Exercises the public helpers of the persistence library against one shared PostgreSQL database:
 * contact intake queueing, validation queries, service registration, the design-time factory, id
 * generation and snake-case naming, Npgsql parameter and reader extensions, SQL statement
 * builders, computed entity properties and the null grid state service. The database is built from
 * the EF model, and each test writes its own rows or uses in-memory objects. The tests that touch
 * the database read results back through a new context or a raw connection.
 */
using Core.Persistence;
using Core.Persistence.Entities;
using Core.Persistence.Entities.Config;
using Core.Persistence.Entities.Localization;
using Core.Persistence.Entities.Versioning;
using Core.Persistence.PostgreSql;
using Core.Persistence.ValueConverters;
using Core.Primitives;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Xunit;

namespace Core.Persistence.Tests;

/// <summary>
/// The class fixture gives every test in this class the same database instance.
/// </summary>
public class LibraryTests : IClassFixture<PostgresDatabase>
{
    private readonly PostgresDatabase database;

    public LibraryTests(PostgresDatabase database)
    {
        this.database = database;
        // xUnit builds a new class instance for each test, so this runs before every test.
        // EnsureCreated builds the schema from the model rather than from migrations and does
        // nothing once the tables exist.
        using var context = database.CreateContext();
        context.Database.EnsureCreated();
    }

    [Fact]
    public async Task Contact_intake_is_enqueued_trimmed_and_blank_senders_or_messages_are_refused()
    {
        using (var context = database.CreateContext())
        {
            // The string overload trims each value; the whitespace-only source host is stored as
            // null, as the reader checks below, and the call returns 1 for the row written.
            Assert.Equal(1, await context.EnqueueContactIntakeAsync("  core ", "  ", " Ada ", " ada@example.com ", " Hello ", " Message "));
            // Create trims the host " example.com " to "example.com" before the entity is queued.
            var entity = ContactIntakeSubmission.Create("core", " example.com ", "Bob", "bob@example.com", "Subject", "Body");
            Assert.Equal(1, await context.EnqueueContactIntakeAsync(entity));
        }

        // A fresh context reads the saved rows from the database instead of the tracked entities.
        using var reader = database.CreateContext();
        var ada = await reader.ContactIntakeQueue.SingleAsync(c => c.SenderName == "Ada");
        Assert.Equal(("core", null, "ada@example.com", "Hello", "Message", "Queued"), (ada.ProductAreaCode, ada.SourceHost, ada.SenderEmail, ada.Subject, ada.Message, ada.Status));
        Assert.Equal(7, ada.ContactIntakeUid.Version);
        Assert.Equal("example.com", (await reader.ContactIntakeQueue.SingleAsync(c => c.SenderName == "Bob")).SourceHost);

        // A blank sender name or an empty email throws ArgumentException, while a null message
        // throws the narrower ArgumentNullException.
        Assert.Throws<ArgumentException>(() => ContactIntakeSubmission.Create("core", null, " ", "a@example.com", "s", "m"));
        Assert.Throws<ArgumentException>(() => ContactIntakeSubmission.Create("core", null, "Ada", "", "s", "m"));
        Assert.Throws<ArgumentNullException>(() => ContactIntakeSubmission.Create("core", null, "Ada", "a@example.com", "s", null!));
    }

    [Fact]
    public async Task Validation_helpers_answer_from_saved_rows()
    {
        var tenant = new TenantEntity { TenantId = Guid.NewGuid(), TenantNumber = 7001, DisplayName = "Validation", StatusCode = "active", TimezoneId = "UTC", LocaleKey = "en", CurrencyCode = "EUR" };
        var emptyTenant = new TenantEntity { TenantId = Guid.NewGuid(), TenantNumber = 7002, DisplayName = "Empty", StatusCode = "active", TimezoneId = "UTC", LocaleKey = "en", CurrencyCode = "EUR" };
        var user = new IdentityUserEntity { UserUid = Guid.NewGuid(), TenantUid = tenant.TenantId, EmailAddress = "validation@example.com", DisplayName = "Validation" };
        // The preference row stores the user's id in TenantUid, and CanDeleteTenantUserAsync later
        // reports it as the user's "preferences".
        var preference = new CoreConfigurationEntryEntity { ConfigUid = Guid.NewGuid(), ScopeType = "user_preference", TenantUid = user.UserUid, Key = "theme", ValueJson = "{}" };
        using var context = database.CreateContext();
        context.AddRange(tenant, emptyTenant, user, preference);
        await context.SaveChangesAsync();

        Assert.True(await ValidationHelpers.TenantExistsAsync(context, tenant.TenantId));
        Assert.False(await ValidationHelpers.TenantExistsAsync(context, Guid.NewGuid()));
        Assert.True(await ValidationHelpers.TenantUserExistsAsync(context, user.UserUid));
        Assert.False(await ValidationHelpers.TenantUserExistsAsync(context, Guid.NewGuid()));
        Assert.True(await ValidationHelpers.TenantUserBelongsToTenantAsync(context, user.UserUid, tenant.TenantId));
        // The user exists but belongs to another tenant, so membership is false.
        Assert.False(await ValidationHelpers.TenantUserBelongsToTenantAsync(context, user.UserUid, emptyTenant.TenantId));
        var tenantCheck = await ValidationHelpers.CanDeleteTenantAsync(context, tenant.TenantId);
        // The tenant with a user cannot be deleted and reports exactly one blocking type; the
        // preference, keyed by the user's id, is not counted for the tenant.
        Assert.Equal((false, "tenant users"), (tenantCheck.CanDelete, Assert.Single(tenantCheck.AssociatedDataTypes)));
        Assert.True((await ValidationHelpers.CanDeleteTenantAsync(context, emptyTenant.TenantId)).CanDelete);
        var userCheck = await ValidationHelpers.CanDeleteTenantUserAsync(context, user.UserUid);
        Assert.Equal((false, "preferences"), (userCheck.CanDelete, Assert.Single(userCheck.AssociatedDataTypes)));
        // An unknown user has nothing attached, so deletion is allowed.
        Assert.True((await ValidationHelpers.CanDeleteTenantUserAsync(context, Guid.NewGuid())).CanDelete);
    }

    [Fact]
    public async Task AddCorePlatformDatabase_registers_a_context_and_factory_and_requires_the_setting()
    {
        // The in-memory configuration supplies only the connection string that the registration
        // reads.
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["ConnectionStrings:CoreDatabase"] = database.ConnectionString })
            .Build();
        // ValidateScopes and ValidateOnBuild make the build fail on lifetime errors or
        // unresolvable registrations instead of at first use.
        using var provider = new ServiceCollection().AddCorePlatformDatabase(configuration)
            .BuildServiceProvider(new ServiceProviderOptions { ValidateScopes = true, ValidateOnBuild = true });
        // The context is taken from a scope, as scope validation rejects scoped services resolved
        // from the root provider.
        using (var scope = provider.CreateScope())
        {
            Assert.True(await scope.ServiceProvider.GetRequiredService<CoreDbContext>().Database.CanConnectAsync());
        }

        // The factory is resolved from the root, and the caller owns and disposes each context it
        // creates.
        using (var context = await provider.GetRequiredService<IDbContextFactory<CoreDbContext>>().CreateDbContextAsync())
        {
            Assert.True(await context.Database.CanConnectAsync());
        }

        // With no setting, registration itself throws, and the message names the missing key.
        var error = Assert.Throws<InvalidOperationException>(() => new ServiceCollection().AddCorePlatformDatabase(new ConfigurationBuilder().Build()));
        Assert.Contains("ConnectionStrings:CoreDatabase", error.Message);
    }

    [Fact]
    public void Design_time_factory_yields_a_migrations_script_of_the_chain()
    {
        // The design-time factory is called with no arguments, as the EF tools would call it, so
        // it needs no running database.
        using var context = new CoreDbContextFactory().CreateDbContext([]);
        // GenerateScript with no bounds scripts the whole chain, and each migration id appears in
        // it; the named migration must be part of that chain.
        var script = context.GetService<IMigrator>().GenerateScript();
        foreach (var migration in context.Database.GetMigrations())
        {
            Assert.Contains(migration, script);
        }

        Assert.Contains("20260418000000_AddLegacyUserLinksAndTenantType", script);
    }

    [Fact]
    public void Ids_are_time_ordered_version_7_and_names_become_snake_case()
    {
        var generator = new Uuid7ValueGenerator();
        var ids = new List<Guid>();
        // The 2 ms pauses put each id in a later millisecond; within one millisecond the random
        // bits of version-7 ids could break the order.
        for (var i = 0; i < 3; i++)
        {
            ids.Add(StableIdHelper.CreateVersion7());
            Thread.Sleep(2);
            ids.Add(Uuid7.New().ToGuid());
            Thread.Sleep(2);
            // The generator is called with a null entry and makes its id without it.
            ids.Add(generator.Next(null!).ToGuid());
            Thread.Sleep(2);
        }

        Assert.All(ids, id => Assert.Equal(7, id.Version));
        // Version-7 ids start with the timestamp, so sorting their text gives generation order,
        // and the list must already be in that order.
        Assert.Equal(ids.OrderBy(id => id.ToString()), ids);
        // False means the generated ids are kept as real key values.
        Assert.False(generator.GeneratesTemporaryValues);
        Assert.Equal("tenant_uid", SnakeCaseModelBuilderExtensions.ToSnakeCase("TenantUid"));
        Assert.Equal("created_at_utc", SnakeCaseModelBuilderExtensions.ToSnakeCase("createdAtUtc"));
        Assert.Equal(string.Empty, SnakeCaseModelBuilderExtensions.ToSnakeCase(string.Empty));
    }

    [Fact]
    public void Npgsql_helpers_send_null_as_null_and_values_as_values()
    {
        // A raw Npgsql connection is used so the helpers are tested without EF.
        using var connection = new NpgsqlConnection(database.ConnectionString);
        connection.Open();
        // A UTC value in whole seconds round-trips exactly through PostgreSQL's microsecond
        // timestamps.
        var now = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        var id = Guid.NewGuid();
        // The output columns follow the placeholder order, so reader indexes 0 to 15 match the
        // parameters added below.
        using (var command = connection.CreateCommand(
            "SELECT @g, @i, @ni, @d, @nd, @b, @nb, @s, @ns, @pi, @pd, @pf, @ps, @pt, @pb, @nn"))
        {
            command.AddGuidParameter("g", id);
            command.AddIntParameter("i", 5);
            command.AddNullableIntParameter("ni", null);
            command.AddDateTimeParameter("d", now);
            command.AddNullableDateTimeParameter("nd", null);
            command.AddBooleanParameter("b", true);
            command.AddNullableBooleanParameter("nb", false);
            command.AddStringParameter("s", "text");
            command.AddNullableStringParameter("ns", null);
            command.Parameters.AddNullableIntValue("pi", 7);
            command.Parameters.AddNullableDoubleValue("pd", 1.5);
            command.Parameters.AddNullableFloatValue("pf", null);
            command.Parameters.AddNullableStringValue("ps", null);
            command.Parameters.AddNullableDateTimeValue("pt", null);
            command.Parameters.AddNullableBooleanValue("pb", null);
            command.Parameters.AddNullableIntValue("nn", null);
            using var reader = command.ExecuteReader();
            Assert.True(reader.Read());
            Assert.Equal(id, reader.GetGuid(0));
            Assert.Equal(5, reader.GetInt(1));
            Assert.Null(reader.GetNullableInt(2));
            Assert.Equal(now, reader.GetNullableDateTime(3));
            Assert.Null(reader.GetNullableDateTime(4));
            // GetDefaultedBoolean returns the stored value when there is one; on the NULL in
            // column 14 it returns the default true.
            Assert.True(reader.GetDefaultedBoolean(5, false));
            Assert.False(reader.GetNullableBoolean(6));
            Assert.Equal("text", reader.GetNullableString(7));
            Assert.Null(reader.GetNullableString(8));
            Assert.Equal(7, reader.GetNullableInt(9));
            Assert.Equal(1.5, reader.GetNullableDouble(10));
            // Null float, string, date and boolean values all reach the server as NULL.
            Assert.True(reader.IsDBNull(11) && reader.IsDBNull(12) && reader.IsDBNull(13) && reader.IsDBNull(14));
            Assert.True(reader.GetDefaultedBoolean(14, true));
            // Column 15 was sent as a NULL int and reads back as a null double.
            Assert.Null(reader.GetNullableDouble(15));
        }

        // The values are bound in order to @1 and @2, with null sent as NULL; the casts fix the
        // column types.
        using (var positional = connection.CreateCommand("SELECT @1::text, @2::int", null!, 3))
        {
            using var reader = positional.ExecuteReader();
            Assert.True(reader.Read());
            Assert.Null(reader.GetNullableString(0));
            Assert.Equal(3, reader.GetNullableInt(1));
        }
    }

    [Fact]
    public void Sql_helper_statement_builders_give_exact_statements()
    {
        // Each comma-separated column becomes a parameter, an assignment or a prefixed name:
        // "a,b,c" gives "@a,@b,@c", and with no prefix a column stays as it is.
        Assert.Equal("@a,@b,@c", StatementBuilder.Insert("a,b,c"));
        Assert.Equal("a=@a,b=@b", StatementBuilder.Update("a,b"));
        Assert.Equal("t.a,t.b", StatementBuilder.Select("a,b", "t."));
        Assert.Equal("a", StatementBuilder.Select("a"));
    }

    [Fact]
    public void Entity_rules_hold_at_their_boundaries()
    {
        var now = DateTimeOffset.UtcNow;
        // A pin that expired a second ago is expired, inactive and temporary with a negative time
        // left; one a minute ahead is active; a pin with no expiry is permanent with no time left.
        var expired = new ClientVersionPinEntity { ExpiresAtUtc = now.AddSeconds(-1) };
        var ahead = new TenantVersionPinEntity { ExpiresAtUtc = now.AddMinutes(1) };
        Assert.True(expired.IsExpired && !expired.IsActive && expired.IsTemporary && expired.TimeUntilExpiration < TimeSpan.Zero);
        Assert.True(!ahead.IsExpired && ahead.IsActive && !ahead.IsPermanent && ahead.TimeUntilExpiration > TimeSpan.Zero);
        Assert.True(new ClientVersionPinEntity().IsPermanent && new TenantVersionPinEntity().TimeUntilExpiration == null);

        // With sunset 10 days away, an 11-day notice started a day ago, giving "deprecated"; a
        // 9-day notice starts a day from now, so the phase stays "active". The start date is the
        // sunset minus the notice days, and a past sunset gives "sunset".
        var sunset = now.AddDays(10);
        Assert.Equal("active", new ApiVersionEntity().LifecyclePhase);
        Assert.Equal("deprecated", new ApiVersionEntity { SunsetDateUtc = sunset, DeprecationNoticePeriodInDays = 11 }.LifecyclePhase);
        Assert.Equal("active", new ApiVersionEntity { SunsetDateUtc = sunset, DeprecationNoticePeriodInDays = 9 }.LifecyclePhase);
        Assert.Equal("sunset", new ApiVersionEntity { SunsetDateUtc = now.AddSeconds(-1), DeprecationNoticePeriodInDays = 9 }.LifecyclePhase);
        Assert.Equal(sunset.AddDays(-9), new ApiVersionEntity { SunsetDateUtc = sunset, DeprecationNoticePeriodInDays = 9 }.DeprecationStartDateUtc);
        // A version with status deprecated is still available, but one with status sunset is not.
        Assert.True(new ApiVersionEntity { Status = "deprecated" }.IsAvailable && !new ApiVersionEntity { Status = "sunset" }.IsAvailable);

        // A job is tenant-specific only when TenantUid is set; a Failed job is neither pending nor
        // completed.
        Assert.True(new CoreIndexingJobEntity { Status = "Pending", TenantUid = Guid.NewGuid() } is { IsPending: true, IsCompleted: false, IsTenantSpecific: true });
        Assert.True(new CoreIndexingJobEntity { Status = "Completed" } is { IsPending: false, IsCompleted: true, IsTenantSpecific: false });
        Assert.False(new CoreIndexingJobEntity { Status = "Failed" }.IsPending);

        var created = DateTime.UtcNow;
        // IsModified is true only when the modified time differs from the creation time, even by
        // one tick. A JSON list counts as placeholders and whitespace does not. ResourceKey joins
        // area and key with a dot.
        Assert.False(new LocalizationResourceEntity { CreatedAtUtc = created, ModifiedAtUtc = created }.IsModified);
        Assert.True(new LocalizationResourceEntity { CreatedAtUtc = created, ModifiedAtUtc = created.AddTicks(1), PlaceholdersJson = "[\"name\"]" } is { IsModified: true, HasPlaceholders: true });
        var tenantOverride = new TenantLocalizationOverrideEntity { ProductArea = "crm", Key = "greeting", PlaceholdersJson = " " };
        Assert.Equal("crm.greeting", tenantOverride.ResourceKey);
        Assert.False(tenantOverride.HasPlaceholders || tenantOverride.IsModified);
    }

    [Fact]
    public async Task Null_grid_state_service_stores_nothing()
    {
        // The null service reads as empty, reports updates as not applied, and refuses creation
        // with NotSupportedException.
        var service = new NullGridStateService();
        Assert.Empty(await service.GetGridStatesAsync(Guid.NewGuid(), null, "core", "grid"));
        Assert.Null(await service.GetByUidAsync(Guid.NewGuid()));
        Assert.False(await service.UpdateGridStateAsync(Guid.NewGuid(), "{}", false));
        await Assert.ThrowsAsync<NotSupportedException>(() => service.CreateGridStateAsync(Guid.NewGuid(), Guid.NewGuid(), null, "core", "grid", "{}", false));
    }

    /// <summary>
    /// Derives from SqlHelperBase so the test can call its statement builders as static methods.
    /// </summary>
    private sealed class StatementBuilder : SqlHelperBase
    {
        public static string Insert(string columns) => CreateInsertValuesStatement(columns);

        public static string Update(string columns) => CreateUpdateValuesStatement(columns);

        public static string Select(string columns, string prefix = "") => GenerateFullSelectColumns(columns, prefix);
    }
}
