/*
 * Builds Core's EF Core model. The DbSet properties expose only some of the mapped entity types.
 * OnModelCreating calls a fixed sequence of partial-class helpers and ModelBuilder extension
 * methods, then maps tenants and two user tables inline. Next it applies every
 * IEntityTypeConfiguration found in this assembly, and finally calls MapTimestampsWithoutTimeZone.
 * When two steps configure the same entity or property, the later fluent call wins, so reordering
 * these steps can change the resulting schema.
 */
using System.Linq.Expressions;
using Core.Persistence.Entities;
using Core.Persistence.Entities.Administration;
using Core.Persistence.Entities.ApiGateway;
using Core.Persistence.Entities.Authorization;
using Core.Persistence.Entities.Config;
using Core.Persistence.Entities.Features;
using Core.Persistence.Entities.Jobs;
using Core.Persistence.Entities.Localization;
using Core.Persistence.Entities.Platform;
using Core.Persistence.Entities.Reporting;
using Core.Persistence.Entities.Terminology;
using Core.Persistence.Entities.Versioning;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Core.Persistence;

/// <summary>
/// Core-owned EF Core <see cref="DbContext"/> exposing Core's primary
/// `identity`, `tenancy`, `audit`, and `identity_outbox` entities.
/// </summary>
public partial class CoreDbContext : DbContext
{
    /// <summary>
    /// Build a context with the supplied options. Used by DI, tests, and
    /// design-time tooling.
    /// </summary>
    [ActivatorUtilitiesConstructor]
    public CoreDbContext(DbContextOptions<CoreDbContext> options) : base(options)
    {
    }

    #region identity

    /// <summary>
    /// EF Core assigns DbSet properties when the context is constructed; the null-forgiving
    /// initializer only silences nullable warnings.
    /// </summary>
    public DbSet<IdentityUserEntity> Users { get; set; } = null!;

    #endregion

    #region terminology

    public DbSet<TenantTerminologyEntity> TenantTerminologies { get; set; } = null!;

    #endregion

    #region authorization

    public DbSet<CoreRoleEntity> CoreRoles { get; set; } = null!;

    public DbSet<CoreGrantEntity> CoreGrants { get; set; } = null!;

    #endregion

    #region platform-admin

    public DbSet<PlatformSectionEntitlementEntity> PlatformSectionEntitlements { get; set; } = null!;

    public DbSet<TenantModuleEntitlementEntity> TenantModuleEntitlements { get; set; } = null!;

    public DbSet<TenantModuleSettingEntity> TenantModuleSettings { get; set; } = null!;

    public DbSet<UserMfaTicketEntity> UserMfaTickets { get; set; } = null!;

    public DbSet<CodeRelayRecordEntity> CodeRelayRecords { get; set; } = null!;

    public DbSet<TenantPreferenceEntity> TenantPreferences { get; set; } = null!;

    #endregion

    /// <summary>
    /// Applies Configure on every <c>IEntityTypeConfiguration&lt;TEntity&gt;</c>
    /// declared in this assembly. Picks up new entities automatically when
    /// you add a configuration class without touching this method.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Fails fast with ArgumentNullException before any helper touches the builder.
        ArgumentNullException.ThrowIfNull(modelBuilder);

        // The helpers run in this order, and settings from later calls replace earlier ones for
        // the same entity, so moving a helper can change column names, keys or indexes.
        ConfigureSnakeCaseModel(modelBuilder);
        ConfigureNotificationsAndMessaging(modelBuilder);
        ConfigureWebhooksFilesAndTerminology(modelBuilder);
        ConfigureOutboxAndNotifications(modelBuilder);
        ConfigureJobsAndTerminology(modelBuilder);
        ConfigureJobsAndAuthorization(modelBuilder);
        ConfigureAuthorizationAndReporting(modelBuilder);
        ConfigureApiGatewayAndFeatures(modelBuilder);
        ConfigureAutomation(modelBuilder);
        ConfigureIdentityEventsAndLinks(modelBuilder);
        ConfigureIdentitySessions(modelBuilder);
        ConfigureEventsAndActivities(modelBuilder);
        ConfigurePlatformBillingEntities(modelBuilder);
        ConfigurePlatformControl(modelBuilder);
        // These are ModelBuilder extension methods rather than members of this partial class.
        modelBuilder.ConfigureCoreIndexingJob();
        modelBuilder.ConfigureApiVersion();
        modelBuilder.ConfigureClientVersionPin();
        modelBuilder.ConfigureTenantVersionPin();
        modelBuilder.ConfigureLocalizationResource();
        modelBuilder.ConfigureTenantLocalizationOverride();

        // Tenants live in the tenancy schema under the table tenants.
        modelBuilder.Entity<TenantEntity>(entity =>
        {
            _ = entity.ToTable("tenants", "tenancy");
            _ = entity.HasKey(e => e.TenantId);
            // With ValueGeneratedNever the caller must set TenantId before saving, because EF Core
            // will not generate it.
            _ = entity.Property(e => e.TenantId).ValueGeneratedNever();
            _ = entity.Property(e => e.TenantNumber).HasColumnName("tenant_number");
            _ = entity.Property(e => e.TenantCode).HasColumnName("tenant_code").HasMaxLength(64);
            _ = entity.Property(e => e.TenantType).HasColumnName("tenant_type").HasMaxLength(64);
            _ = entity.Property(e => e.ApiAccessEnabled).HasColumnName("api_access_enabled");
            _ = entity.HasIndex(e => e.DisplayName);
            // A second tenant with the same TenantNumber is rejected by the database on
            // SaveChanges and surfaces as an update exception.
            _ = entity.HasIndex(e => e.TenantNumber).IsUnique();
        });

        modelBuilder.Entity<IdentityUserEntity>(entity =>
        {
            _ = entity.ToTable("users", "identity");
            _ = entity.HasKey(e => e.UserUid);
            _ = entity.Property(e => e.UserUid).ValueGeneratedNever();
            _ = entity.HasIndex(e => e.TenantUid);
            _ = entity.HasIndex(e => e.UserType);
            // Email is indexed for lookups but may repeat across users, unlike PrimaryEmail on
            // core_users below.
            _ = entity.HasIndex(e => e.Email).IsUnique(false);
            // An optional hash maps to a nullable column, so users without a password can be
            // stored.
            _ = entity.Property(e => e.PasswordHash).IsRequired(false);
        });

        // A separate user table in the same identity schema, also keyed by a caller-assigned
        // UserUid.
        modelBuilder.Entity<Entities.Identity.CoreIdentityUserEntity>(entity =>
        {
            _ = entity.ToTable("core_users", "identity");
            _ = entity.HasKey(e => e.UserUid);
            _ = entity.Property(e => e.UserUid).ValueGeneratedNever();
            _ = entity.HasIndex(e => e.PrimaryEmail).IsUnique();
            _ = entity.HasIndex(e => e.Status);
        });

        // Runs after the inline mappings, so a configuration class for the same entity overrides
        // the settings above.
        modelBuilder.ApplyConfigurationsFromAssembly(typeof(CoreDbContext).Assembly);
        // Runs last so it sees every entity registered by all earlier steps.
        MapTimestampsWithoutTimeZone(modelBuilder);
    }
}
