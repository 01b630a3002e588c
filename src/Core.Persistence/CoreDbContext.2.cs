using System.Linq.Expressions;
using Core.Persistence.Entities;
using Core.Persistence.Entities.Administration;
using Core.Persistence.Entities.ApiGateway;
using Core.Persistence.Entities.Authorization;
using Core.Persistence.Entities.Billing;
using Core.Persistence.Entities.Config;
using Core.Persistence.Entities.Features;
using Core.Persistence.Entities.Jobs;
using Core.Persistence.Entities.Legacy;
using Core.Persistence.Entities.Localization;
using Core.Persistence.Entities.Platform;
using Core.Persistence.Entities.Reporting;
using Core.Persistence.Entities.Terminology;
using Core.Persistence.Entities.Versioning;
using Microsoft.EntityFrameworkCore;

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
    public CoreDbContext(DbContextOptions<CoreDbContext> options) : base(options)
    {
    }

    #region identity

    public DbSet<TenantEntity> Tenants { get; set; } = null!;

    public DbSet<IdentityUserEntity> Users { get; set; } = null!;

    public DbSet<Entities.Identity.CoreIdentityUserEntity> CoreIdentityUsers { get; set; } = null!;

    public DbSet<Entities.Identity.CoreIdentityMembershipEntity> CoreIdentityMemberships { get; set; } = null!;

    public DbSet<Entities.Identity.CoreIdentityRoleEntity> CoreIdentityRoles { get; set; } = null!;

    public DbSet<Entities.Identity.CoreIdentityPermissionEntity> CoreIdentityPermissions { get; set; } = null!;

    public DbSet<UserAuthProviderEntity> UserAuthProviders { get; set; } = null!;

    public DbSet<ExternalPasswordResetTokenEntity> ExternalPasswordResetTokens { get; set; } = null!;

    public DbSet<ExternalProfileEntity> ExternalProfiles { get; set; } = null!;

    public DbSet<CoreSessionEntity> CoreSessions { get; set; } = null!;

    #endregion

    #region audit

    public DbSet<CoreEventEntity> CoreEvents { get; set; } = null!;

    #endregion

    #region legacy-migration

    public DbSet<LegacyUserLinkEntity> LegacyUserLinks { get; set; } = null!;

    public DbSet<ConsumerIdentityLinkEntity> ConsumerIdentityLinks { get; set; } = null!;

    #endregion

    #region automation

    public DbSet<AutomationRuleEntity> AutomationRules { get; set; } = null!;

    public DbSet<AutomationEventEntity> AutomationEvents { get; set; } = null!;

    public DbSet<AutomationScheduledJobEntity> AutomationScheduledJobs { get; set; } = null!;

    public DbSet<AutomationAuditLogEntity> AutomationAuditLogs { get; set; } = null!;

    #endregion

    #region outbox

    public DbSet<AuditLogEntity> AuditLogs { get; set; } = null!;

    public DbSet<OutboxRecordEntity> OutboxRecords { get; set; } = null!;

    #endregion

    #region notification

    public DbSet<CoreNotificationDeliveryEntity> CoreNotificationDeliveries { get; set; } = null!;

    public DbSet<CoreNotificationEntity> CoreNotifications { get; set; } = null!;

    public DbSet<CoreNotificationCategoryEntity> CoreNotificationCategories { get; set; } = null!;

    public DbSet<CoreNotificationTemplateEntity> CoreNotificationTemplates { get; set; } = null!;

    public DbSet<CoreInAppNotificationEntity> CoreInAppNotifications { get; set; } = null!;

    public DbSet<CoreNotificationPreferencesEntity> CoreNotificationPreferences { get; set; } = null!;

    public DbSet<CoreNotificationScheduleEntity> CoreNotificationSchedules { get; set; } = null!;

    public DbSet<CorePushRegistrationEntity> CorePushRegistrations { get; set; } = null!;

    #endregion

    #region messaging

    public DbSet<CoreMessageEntity> CoreMessages { get; set; } = null!;

    public DbSet<CoreMessageTemplateEntity> CoreMessageTemplates { get; set; } = null!;

    #endregion

    #region webhooks

    public DbSet<WebhookConfigEntity> WebhookConfigs { get; set; } = null!;

    public DbSet<InboundWebhookEventEntity> InboundWebhookEvents { get; set; } = null!;

    #endregion

    #region files

    public DbSet<CoreFileEntity> CoreFiles { get; set; } = null!;

    public DbSet<CoreFileVariantEntity> CoreFileVariants { get; set; } = null!;

    #endregion

    #region terminology

    public DbSet<CanonicalTermEntity> CanonicalTerms { get; set; } = null!;

    public DbSet<TenantTerminologyEntity> TenantTerminologies { get; set; } = null!;

    #endregion

    #region jobs

    public DbSet<CoreJobEntity> CoreJobs { get; set; } = null!;

    public DbSet<CoreDeadLetterJobEntity> CoreDeadLetterJobs { get; set; } = null!;

    public DbSet<CoreRecurringJobEntity> CoreRecurringJobs { get; set; } = null!;

    public DbSet<CoreIndexingJobEntity> CoreIndexingJobs { get; set; } = null!;

    #endregion

    #region versioning

    public DbSet<ApiVersionEntity> ApiVersions { get; set; } = null!;

    public DbSet<TenantVersionPinEntity> TenantVersionPins { get; set; } = null!;

    public DbSet<ClientVersionPinEntity> ClientVersionPins { get; set; } = null!;

    #endregion

    #region localization

    public DbSet<LocalizationResourceEntity> LocalizationResources { get; set; } = null!;

    public DbSet<TenantLocalizationOverrideEntity> TenantLocalizationOverrides { get; set; } = null!;

    #endregion

    #region reporting

    public DbSet<AnalyticsEventEntity> AnalyticsEvents { get; set; } = null!;

    public DbSet<AnalyticsMetricEntity> AnalyticsMetrics { get; set; } = null!;

    public DbSet<ReportDefinitionEntity> ReportDefinitions { get; set; } = null!;

    public DbSet<ReportInstanceEntity> ReportInstances { get; set; } = null!;

    #endregion

    #region authorization

    public DbSet<CoreRoleEntity> CoreRoles { get; set; } = null!;

    public DbSet<CoreGrantEntity> CoreGrants { get; set; } = null!;

    #endregion

    #region config

    public DbSet<CoreConfigurationEntryEntity> CoreConfigurationEntries { get; set; } = null!;

    public DbSet<CoreSecretEntryEntity> CoreSecretEntries { get; set; } = null!;

    #endregion

    #region api-gateway

    public DbSet<ApiKeyEntity> ApiKeys { get; set; } = null!;

    public DbSet<ScopedApiKeyRuleEntity> ScopedApiKeyRules { get; set; } = null!;

    #endregion

    #region features

    public DbSet<FeatureFlagEntity> FeatureFlags { get; set; } = null!;

    public DbSet<FeatureFlagOverrideEntity> FeatureFlagOverrides { get; set; } = null!;

    public DbSet<FeatureExposureEntity> FeatureExposures { get; set; } = null!;

    public DbSet<ExperimentEntity> Experiments { get; set; } = null!;

    public DbSet<ExperimentAssignmentEntity> ExperimentAssignments { get; set; } = null!;

    #endregion

    #region platform

    public DbSet<PlatformNotificationOutboxEntity> PlatformNotificationOutbox { get; set; } = null!;

    public DbSet<ContactIntakeQueueEntity> ContactIntakeQueue { get; set; } = null!;

    public DbSet<BillingCheckoutSessionEntity> BillingCheckoutSessions { get; set; } = null!;

    public DbSet<BillingSubscriptionStateEntity> BillingSubscriptionStates { get; set; } = null!;

    public DbSet<BillingProcessedWebhookEventEntity> BillingProcessedWebhookEvents { get; set; } = null!;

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
        ArgumentNullException.ThrowIfNull(modelBuilder);

        modelBuilder.Entity<TenantEntity>(entity =>
        {
            _ = entity.ToTable("tenants", "tenancy");
            _ = entity.HasKey(e => e.TenantId);
            _ = entity.Property(e => e.TenantId).ValueGeneratedNever();
            _ = entity.Property(e => e.TenantNumber).HasColumnName("tenant_number");
            _ = entity.Property(e => e.TenantCode).HasColumnName("tenant_code").HasMaxLength(64);
            _ = entity.Property(e => e.TenantType).HasColumnName("tenant_type").HasMaxLength(64);
            _ = entity.Property(e => e.ApiAccessEnabled).HasColumnName("api_access_enabled");
            _ = entity.HasIndex(e => e.DisplayName);
            _ = entity.HasIndex(e => e.TenantNumber).IsUnique();
        });

        modelBuilder.Entity<IdentityUserEntity>(entity =>
        {
            _ = entity.ToTable("users", "identity");
            _ = entity.HasKey(e => e.UserUid);
            _ = entity.Property(e => e.UserUid).ValueGeneratedNever();
            _ = entity.HasIndex(e => e.TenantUid);
            _ = entity.HasIndex(e => e.UserType);
        });

        modelBuilder.Entity<Entities.Identity.CoreIdentityUserEntity>(entity =>
        {
            _ = entity.ToTable("core_users", "identity");
            _ = entity.HasKey(e => e.UserUid);
            _ = entity.Property(e => e.UserUid).ValueGeneratedNever();
            _ = entity.HasIndex(e => e.PrimaryEmail).IsUnique();
            _ = entity.HasIndex(e => e.Status);
        });

        modelBuilder.ApplyConfigurationsFromAssembly(typeof(CoreDbContext).Assembly);
    }
}
