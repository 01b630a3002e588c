/*
 * Integration tests against a real PostgreSQL database that every test in the class shares through
 * the PostgresDatabase fixture. xUnit builds a new instance for each test, so the constructor runs
 * EnsureCreated every time: the first call creates the schema and later calls do nothing. The
 * tests check four things: tables exist for the whole model and a sample of each entity kind
 * round-trips; two users without password hashes can coexist; unique table rules reject a
 * duplicate while allowing repeated soft deletes; and saving stamps times, handles DateTime kinds
 * and records one metric per save. Writes use short-lived contexts, so reads come from the
 * database rather than from a change tracker.
 */
using System.Diagnostics.Metrics;
using Core.Persistence;
using Core.Persistence.Entities;
using Core.Persistence.Entities.Activities;
using Core.Persistence.Entities.ApiGateway;
using Core.Persistence.Entities.Authorization;
using Core.Persistence.Entities.Config;
using Core.Persistence.Entities.Events;
using Core.Persistence.Entities.Features;
using Core.Persistence.Entities.IntegrationConfigs;
using Core.Persistence.Entities.Jobs;
using Core.Persistence.Entities.Localization;
using Core.Persistence.Entities.Platform;
using Core.Persistence.Entities.Platform.Control;
using Core.Persistence.Entities.ProjectedListing;
using Core.Persistence.Entities.Reporting;
using Core.Persistence.Entities.Routing;
using Core.Persistence.Entities.Security;
using Core.Persistence.Entities.Terminology;
using Core.Persistence.Entities.Tracing;
using Core.Persistence.Entities.Versioning;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Xunit;

namespace Core.Persistence.Tests;

public class SchemaTests : IClassFixture<PostgresDatabase>
{
    /// <summary>
    /// Fill offsets generated times from this fixed instant, and the save test compares ticks
    /// against it.
    /// </summary>
    private static readonly DateTime Instant = new(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);

    private readonly PostgresDatabase database;
    /// <summary>
    /// Goes up once for each property Fill visits, so strings, numbers and times differ across
    /// properties and samples within one test instance.
    /// </summary>
    private int counter;

    public SchemaTests(PostgresDatabase database)
    {
        this.database = database;
        using var context = database.CreateContext();
        context.Database.EnsureCreated();
    }

    [Fact]
    public void EnsureCreated_makes_every_table_and_each_area_saves_and_reads_back()
    {
        using (var context = database.CreateContext())
        {
            // Returns false because the constructor already created the schema. Counted tables
            // must equal the distinct (schema, table) pairs, since several entity types can map to
            // one table.
            Assert.False(context.Database.EnsureCreated());
            var tables = Convert.ToInt64(database.Scalar(
                "SELECT count(*) FROM information_schema.tables WHERE table_schema NOT IN ('pg_catalog', 'information_schema')"));
            Assert.Equal(context.Model.GetEntityTypes().Select(e => (e.GetSchema(), e.GetTableName())).Where(t => t.Item2 != null).Distinct().Count(), tables);
        }

        // Maps each saved sample's CLR type to the instance, so later samples can copy the
        // principal's key into their foreign keys. A sample whose principal appears later in the
        // list keeps its default foreign key value, which makes the order below matter.
        var saved = new Dictionary<Type, object>();
        // TenantCreationEntry's preset Status survives Fill, because non-empty strings are kept.
        object[] samples =
        [
            new TenantEntity(), new IdentityUserEntity(), new CoreSessionEntity(), new ExternalPasswordResetTokenEntity(),
            new LegacyUserLinkEntity(), new ConsumerIdentityLinkEntity(), new AutomationRuleEntity(), new AuditLogEntity(),
            new CoreEventEntity(), new OutboxRecordEntity(), new CoreNotificationEntity(), new CorePushRegistrationEntity(),
            new CoreMessageEntity(), new WebhookConfigEntity(), new CoreFileEntity(), new CanonicalTermEntity(),
            new LocalizationResourceEntity(), new ApiVersionEntity(), new CoreJobEntity(), new CoreIndexingJobEntity(),
            new ReportDefinitionEntity(), new CoreRoleEntity(), new CoreConfigurationEntryEntity(), new ApiKeyEntity(),
            new FeatureFlagEntity(), new ExperimentEntity(), new BillingCheckoutSessionEntity(), new ContactIntakeQueueEntity(),
            new PlatformNotificationOutboxEntity(), new TenantCreationEntry { Status = "Applied" }, new EventKindEntity(),
            new ActivityKindEntity(), new IntegrationEntity(), new RouteEntity(), new MessageEntity(), new SecurityRefreshTokenEntity(),
        ];

        foreach (var sample in samples)
        {
            // One context and one SaveChanges per sample, so a failing insert stops at that
            // sample.
            using var context = database.CreateContext();
            var entityType = context.Model.FindEntityType(sample.GetType())!;
            Fill(entityType, sample, saved);
            context.Add(sample);
            context.SaveChanges();
            saved[sample.GetType()] = sample;
        }

        using var reader = database.CreateContext();
        foreach (var sample in samples)
        {
            var entityType = reader.Model.FindEntityType(sample.GetType())!;
            // Key values are read in primary key property order, which is the order Find expects.
            var key = entityType.FindPrimaryKey()!.Properties.Select(p => p.PropertyInfo!.GetValue(sample)).ToArray();
            var loaded = reader.Find(sample.GetType(), key);
            Assert.NotNull(loaded);
            foreach (var property in entityType.GetProperties().Where(p => p.PropertyInfo != null))
            {
                // DateTime is compared by Ticks and DateTimeOffset by UtcTicks, so a changed Kind
                // or offset after the round trip does not count as a difference.
                Assert.Equal(Comparable(property.PropertyInfo!.GetValue(sample)), Comparable(property.PropertyInfo.GetValue(loaded)));
            }
        }
    }

    [Fact]
    public void Two_users_of_one_tenant_without_password_hash_or_legacy_email_save_and_read_back()
    {
        // A shared tenant id lets the query below pick out exactly these two rows from the shared
        // database.
        var tenantUid = Guid.NewGuid();
        IdentityUserEntity NewUser(string name) => new()
        {
            UserUid = Guid.NewGuid(), TenantUid = tenantUid, UserType = "external_platform_only", EmailAddress = name + "@example.com",
            DisplayName = name, FirstName = name, LastName = "User", CreatedAtUtc = Instant, UpdatedAtUtc = Instant,
        };
        // Neither user sets PasswordHash, so saving both in one batch shows the table accepts two
        // such rows for one tenant.
        var users = new[] { NewUser("first"), NewUser("second") };
        using (var context = database.CreateContext())
        {
            context.Users.AddRange(users);
            context.SaveChanges();
        }

        using var reader = database.CreateContext();
        // Ordering by DisplayName makes "first" come before "second" for the assertion.
        var loaded = reader.Users.Where(u => u.TenantUid == tenantUid).OrderBy(u => u.DisplayName).ToList();
        Assert.Equal(["first@example.com", "second@example.com"], loaded.Select(u => u.EmailAddress));
        Assert.All(loaded, u => Assert.Null(u.PasswordHash));
    }

    [Fact]
    public void Table_rules_take_each_job_kind_repeated_deletes_and_one_listing_item_per_subject()
    {
        // Builds a pending job. The idempotency key is the prefix (or the type) plus a fresh
        // attempt uid, e.g. "automation:" followed by that guid, so every key is distinct.
        ExecutionJobEntity Job(string type, string queue, Guid? context, Guid? durable, string payload, string? prefix = null)
        {
            var attempt = Guid.NewGuid();
            return new()
            {
                ExecutionJobUid = Guid.NewGuid(), WorkerImplementationType = type, QueueName = queue, ExecutionContextUid = context,
                DurableEffectUid = durable, PluginUid = Guid.Empty, AttemptUid = attempt, RequestPayloadJson = payload,
                IdempotencyKey = (prefix ?? type) + ":" + attempt, Status = "Pending", AttemptCount = 0, MaxAttempts = 3,
            };
        }

        // The first two jobs share this context uid, and the second uses the first one's type as
        // its key prefix.
        var persistent = Guid.Parse("019e6758-1f0c-7849-8a79-4e56e1b5f3f6");
        const string workshop = "platform-feature:update-local-workshop";
        var tenantId = Guid.NewGuid();
        TenantTerminologyEntity Term(bool deleted) => new() { TerminologyUid = Guid.NewGuid(), TenantId = tenantId, Key = "site", Value = "Site", IsDeleted = deleted };
        CoreProjectedListingItemEntity Item(Guid subject) => new() { Id = Guid.NewGuid(), ProjectionKind = "offer", SubjectId = subject, ReferencesJson = "{}" };
        var subject = Guid.NewGuid();
        // Every row here must save: three jobs of different kinds, two deleted terms with the same
        // tenant and key, one live term, and one listing item.
        object[] rows =
        [
            Job(workshop, "automation", persistent, Guid.NewGuid(), """{"link-host": "example.com", "reviewer-invite-emails": ["a@example.com"]}"""),
            Job("feature:SendLocalWorkshopCompletedSms", "automation", persistent, Guid.NewGuid(), """{"signatory_phones": ["+100"]}""", workshop),
            Job("automation.renew-google-calendar-push-watch", "google-watch-renewal", Guid.Parse("019fcba4-85c3-703a-ba12-44a6a82b69cd"), null,
                """{"googleProvider": "google", "credentialScope": "calendar", "spaceUid": "s1", "webhookUrl": "https://example.com/hook"}"""),
            Term(true), Term(true), Term(false), Item(subject),
        ];
        foreach (var row in rows)
        {
            using var context = database.CreateContext();
            context.Add(row);
            context.SaveChanges();
        }

        // A second live term for the same tenant and key, and a second item for the same subject,
        // must each be rejected.
        foreach (var row in new object[] { Term(false), Item(subject) })
        {
            using var context = database.CreateContext();
            context.Add(row);
            // 23505 is PostgreSQL's unique_violation; Npgsql's exception arrives wrapped inside EF
            // Core's DbUpdateException.
            Assert.Equal("23505", Assert.IsType<Npgsql.PostgresException>(Assert.Throws<DbUpdateException>(() => context.SaveChanges()).InnerException).SqlState);
        }
    }

    [Fact]
    public async Task Saving_stamps_auditionable_entities_converts_utc_outside_identity_and_counts_each_save()
    {
        // Sums every value reported on the DbOperations counter while this listener runs.
        var saves = 0L;
        using var listener = new MeterListener();
        listener.InstrumentPublished = (instrument, l) =>
        {
            // Only that instrument is enabled, so no other measurement changes the sum.
            if (instrument == Core.Metrics.CoreMetrics.DbOperations)
            {
                l.EnableMeasurementEvents(instrument);
            }
        };
        listener.SetMeasurementEventCallback<long>((_, value, _, _) => Interlocked.Add(ref saves, value));
        listener.Start();

        // The three entries differ only in CreatedAtUtc: left unset, set as UTC, and set with
        // Local kind.
        var fresh = new TenantCreationEntry { TenantCreationEntryUid = Guid.NewGuid(), Status = "Pending" };
        var utc = new TenantCreationEntry { TenantCreationEntryUid = Guid.NewGuid(), Status = "Pending", CreatedAtUtc = Instant };
        var local = new TenantCreationEntry { TenantCreationEntryUid = Guid.NewGuid(), Status = "Pending", CreatedAtUtc = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Local) };
        var tenant = new TenantEntity { TenantId = Guid.NewGuid(), TenantNumber = 9001, DisplayName = "Saving", RevisionDateTimeUtc = Instant };
        var session = new CoreSessionEntity { SessionUid = Guid.NewGuid(), SessionToken = "saving-session", ExpiresAtUtc = Instant };
        using (var context = database.CreateContext())
        {
            context.AddRange(fresh, utc, local, tenant, session);
            context.SaveChanges();
        }

        // One SaveChanges with five entities adds exactly one, so the counter counts saves, not
        // rows.
        Assert.Equal(1, Interlocked.Read(ref saves));
        // An unset creation time is stamped on save, and UpdatedAtUtc gets the same value.
        Assert.NotEqual(default, fresh.CreatedAtUtc);
        Assert.Equal(fresh.CreatedAtUtc, fresh.UpdatedAtUtc);
        // A UTC value that was supplied keeps its ticks.
        Assert.Equal(Instant.Ticks, utc.CreatedAtUtc.Ticks);
        // The test only checks that the Local-kind value no longer falls in 2001 after saving.
        Assert.NotEqual(2001, local.CreatedAtUtc.Year);
        // After saving, the tenant's time has Unspecified kind while the session's stays Utc.
        Assert.Equal(DateTimeKind.Unspecified, tenant.RevisionDateTimeUtc.Kind);
        Assert.Equal(DateTimeKind.Utc, session.ExpiresAtUtc.Kind);

        using (var context = database.CreateContext())
        {
            var entry = await context.Set<TenantCreationEntry>().SingleAsync(e => e.TenantCreationEntryUid == fresh.TenantCreationEntryUid);
            entry.ContactEmail = "changed@example.com";
            await context.SaveChangesAsync();
            // An update moves UpdatedAtUtc past CreatedAtUtc.
            Assert.True(entry.UpdatedAtUtc > entry.CreatedAtUtc);
        }

        // SaveChangesAsync adds to the same counter as the synchronous save.
        Assert.Equal(2, Interlocked.Read(ref saves));
        using (var context = database.CreateContext())
        {
            // The tenant's value reads back with the original ticks despite the kind change, and
            // the session reads back as Utc with unchanged ticks.
            Assert.Equal(Instant.Ticks, context.Tenants.Single(t => t.TenantId == tenant.TenantId).RevisionDateTimeUtc.Ticks);
            var readSession = context.CoreSessions.Single(s => s.SessionUid == session.SessionUid).ExpiresAtUtc;
            Assert.Equal((DateTimeKind.Utc, Instant.Ticks), (readSession.Kind, readSession.Ticks));
        }
    }

    /// <summary>
    /// Sets every mapped property that has a public setter. Foreign key properties copy the first
    /// principal key property of an already saved principal, or stay untouched if there is none; a
    /// property in several foreign keys follows only the first. Other properties get a value chosen
    /// by CLR type.
    /// </summary>
    private void Fill(IEntityType entityType, object entity, Dictionary<Type, object> saved)
    {
        foreach (var property in entityType.GetProperties().Where(p => p.PropertyInfo?.CanWrite == true && p.PropertyInfo.SetMethod!.IsPublic))
        {
            var foreignKey = property.GetContainingForeignKeys().FirstOrDefault();
            if (foreignKey != null)
            {
                if (saved.TryGetValue(foreignKey.PrincipalEntityType.ClrType, out var principal))
                {
                    property.PropertyInfo!.SetValue(entity, foreignKey.PrincipalKey.Properties[0].PropertyInfo!.GetValue(principal));
                }

                continue;
            }

            // Unwrapping nullable types means an int? property gets an int like a plain int.
            var type = Nullable.GetUnderlyingType(property.ClrType) ?? property.ClrType;
            // The counter goes up even when the type gets no value, so n is never reused.
            var n = ++counter;
            var text = "v" + n;
            // Cases are tried in order: JSON columns get "{}"; existing non-empty strings are
            // kept; other strings get "v" plus n, cut to the maximum length (64 if none), e.g. n =
            // 12 with max length 2 gives "v1". Times add n minutes to Instant, and numbers take n.
            object? value = type switch
            {
                _ when type == typeof(string) && property.GetColumnType() is "jsonb" or "json" => "{}",
                _ when type == typeof(string) && property.PropertyInfo!.GetValue(entity) is string { Length: > 0 } preset => preset,
                _ when type == typeof(string) => text[..Math.Min(text.Length, property.GetMaxLength() ?? 64)],
                _ when type == typeof(Guid) => Guid.NewGuid(),
                _ when type == typeof(DateTime) => Instant.AddMinutes(n),
                _ when type == typeof(DateTimeOffset) => new DateTimeOffset(Instant.AddMinutes(n)),
                _ when type == typeof(bool) => true,
                _ when type == typeof(int) => n,
                _ when type == typeof(long) => (long)n,
                _ when type == typeof(short) => (short)n,
                _ when type == typeof(decimal) => (decimal)n,
                _ when type == typeof(double) => (double)n,
                _ => null,
            };
            // Types with no case, such as enums or byte arrays, keep their current value.
            if (value != null)
            {
                property.PropertyInfo!.SetValue(entity, value);
            }
        }
    }

    /// <summary>
    /// Reduces date values to ticks so round-trip comparisons ignore Kind and offset.
    /// </summary>
    private static object? Comparable(object? value) => value switch
    {
        DateTime dateTime => dateTime.Ticks,
        DateTimeOffset offset => offset.UtcTicks,
        _ => value,
    };
}
