namespace Core.Persistence;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.Metrics;
using Core.Persistence.Entities;
using Core.Persistence.Entities.ApiGateway;
using Core.Persistence.Entities.Authorization;
using Core.Persistence.Entities.Config;
using Core.Persistence.Entities.Features;
using Core.Persistence.Entities.Identity;
using Core.Persistence.Entities.Jobs;
using Core.Persistence.Entities.Localization;
using Core.Persistence.Entities.Platform;
using Core.Persistence.Entities.Reporting;
using Core.Persistence.Entities.Terminology;
using Core.Persistence.Entities.Versioning;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Diagnostics;

/// <summary>
/// Core Database Context. Aggregates all per-feature schemas into a single DbContext.
/// </summary>
public partial class CoreDbContext : DbContext
{
    /// <summary>
    /// Gets or sets for the <see cref="TenantEntity"/>.
    /// </summary>
    public DbSet<TenantEntity> Tenants { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="IdentityUserEntity"/>.
    /// </summary>
    public DbSet<IdentityUserEntity> IdentityUsers { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreIdentityUserEntity"/>.
    /// </summary>
    public DbSet<CoreIdentityUserEntity> CoreIdentityUsers { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreIdentityMembershipEntity"/>.
    /// </summary>
    public DbSet<CoreIdentityMembershipEntity> CoreIdentityMemberships { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreIdentityRoleEntity"/>.
    /// </summary>
    public DbSet<CoreIdentityRoleEntity> CoreIdentityRoles { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreIdentityPermissionEntity"/>.
    /// </summary>
    public DbSet<CoreIdentityPermissionEntity> CoreIdentityPermissions { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="UserAuthProviderEntity"/>.
    /// </summary>
    public DbSet<UserAuthProviderEntity> UserAuthProviders { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="ExternalPasswordResetTokenEntity"/>.
    /// </summary>
    public DbSet<ExternalPasswordResetTokenEntity> ExternalPasswordResetTokens { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="LegacyUserLinkEntity"/>.
    /// </summary>
    public DbSet<LegacyUserLinkEntity> LegacyUserLinks { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="ConsumerIdentityLinkEntity"/>.
    /// </summary>
    public DbSet<ConsumerIdentityLinkEntity> ConsumerIdentityLinks { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="ExternalProfileEntity"/>.
    /// </summary>
    public DbSet<ExternalProfileEntity> ExternalProfiles { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreSessionEntity"/>.
    /// </summary>
    public DbSet<CoreSessionEntity> CoreSessions { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreEventEntity"/>.
    /// </summary>
    public DbSet<CoreEventEntity> CoreEvents { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="AutomationRuleEntity"/>.
    /// </summary>
    public DbSet<AutomationRuleEntity> AutomationRules { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="AutomationEventEntity"/>.
    /// </summary>
    public DbSet<AutomationEventEntity> AutomationEvents { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="AutomationScheduledJobEntity"/>.
    /// </summary>
    public DbSet<AutomationScheduledJobEntity> AutomationScheduledJobs { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="AutomationAuditLogEntity"/>.
    /// </summary>
    public DbSet<AutomationAuditLogEntity> AutomationAuditLogs { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="AuditLogEntity"/>.
    /// </summary>
    public DbSet<AuditLogEntity> AuditLogs { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="OutboxRecordEntity"/>.
    /// </summary>
    public DbSet<OutboxRecordEntity> OutboxRecords { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreNotificationDeliveryEntity"/>.
    /// </summary>
    public DbSet<CoreNotificationDeliveryEntity> CoreNotificationDeliveries { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreNotificationEntity"/>.
    /// </summary>
    public DbSet<CoreNotificationEntity> CoreNotifications { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreNotificationCategoryEntity"/>.
    /// </summary>
    public DbSet<CoreNotificationCategoryEntity> CoreNotificationCategories { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreNotificationTemplateEntity"/>.
    /// </summary>
    public DbSet<CoreNotificationTemplateEntity> CoreNotificationTemplates { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreInAppNotificationEntity"/>.
    /// </summary>
    public DbSet<CoreInAppNotificationEntity> CoreInAppNotifications { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreNotificationPreferencesEntity"/>.
    /// </summary>
    public DbSet<CoreNotificationPreferencesEntity> CoreNotificationPreferences { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreNotificationScheduleEntity"/>.
    /// </summary>
    public DbSet<CoreNotificationScheduleEntity> CoreNotificationSchedules { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CorePushRegistrationEntity"/>.
    /// </summary>
    public DbSet<CorePushRegistrationEntity> CorePushRegistrations { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreMessageEntity"/>.
    /// </summary>
    public DbSet<CoreMessageEntity> CoreMessages { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreMessageTemplateEntity"/>.
    /// </summary>
    public DbSet<CoreMessageTemplateEntity> CoreMessageTemplates { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="WebhookConfigEntity"/>.
    /// </summary>
    public DbSet<WebhookConfigEntity> WebhookConfigs { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="InboundWebhookEventEntity"/>.
    /// </summary>
    public DbSet<InboundWebhookEventEntity> InboundWebhookEvents { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreFileEntity"/>.
    /// </summary>
    public DbSet<CoreFileEntity> CoreFiles { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreFileVariantEntity"/>.
    /// </summary>
    public DbSet<CoreFileVariantEntity> CoreFileVariants { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CanonicalTermEntity"/>.
    /// </summary>
    public DbSet<CanonicalTermEntity> CanonicalTerms { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="TenantTerminologyEntity"/>.
    /// </summary>
    public DbSet<TenantTerminologyEntity> TenantTerminology { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreJobEntity"/>.
    /// </summary>
    public DbSet<CoreJobEntity> CoreJobs { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreDeadLetterJobEntity"/>.
    /// </summary>
    public DbSet<CoreDeadLetterJobEntity> CoreDeadLetterJobs { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreRecurringJobEntity"/>.
    /// </summary>
    public DbSet<CoreRecurringJobEntity> CoreRecurringJobs { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreIndexingJobEntity"/>.
    /// </summary>
    public DbSet<CoreIndexingJobEntity> CoreIndexingJobs { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="ApiVersionEntity"/>.
    /// </summary>
    public DbSet<ApiVersionEntity> ApiVersions { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="TenantVersionPinEntity"/>.
    /// </summary>
    public DbSet<TenantVersionPinEntity> TenantVersionPins { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="ClientVersionPinEntity"/>.
    /// </summary>
    public DbSet<ClientVersionPinEntity> ClientVersionPins { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="LocalizationResourceEntity"/>.
    /// </summary>
    public DbSet<LocalizationResourceEntity> LocalizationResources { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="TenantLocalizationOverrideEntity"/>.
    /// </summary>
    public DbSet<TenantLocalizationOverrideEntity> TenantLocalizationOverrides { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="AnalyticsEventEntity"/>.
    /// </summary>
    public DbSet<AnalyticsEventEntity> AnalyticsEvents { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="AnalyticsMetricEntity"/>.
    /// </summary>
    public DbSet<AnalyticsMetricEntity> AnalyticsMetrics { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="ReportDefinitionEntity"/>.
    /// </summary>
    public DbSet<ReportDefinitionEntity> ReportDefinitions { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="ReportInstanceEntity"/>.
    /// </summary>
    public DbSet<ReportInstanceEntity> ReportInstances { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreRoleEntity"/>.
    /// </summary>
    public DbSet<CoreRoleEntity> Roles { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreGrantEntity"/>.
    /// </summary>
    public DbSet<CoreGrantEntity> Grants { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreConfigurationEntryEntity"/>.
    /// </summary>
    public DbSet<CoreConfigurationEntryEntity> CoreConfigurationEntries { get; set; }

    /// <summary>
    /// Gets or sets for the <see cref="CoreSecretEntryEntity"/>.
    /// </summary>
    public DbSet<CoreSecretEntryEntity> CoreSecretEntries { get; set; }

    /// <summary>
    /// Gets or sets for the api key registry.
    /// </summary>
    public DbSet<ApiKeyEntity> ApiKeys { get; set; }

    /// <summary>
    /// Gets or sets the per-scope API key rules.
    /// </summary>
    public DbSet<ScopedApiKeyRuleEntity> ScopedApiKeyRules { get; set; }

    /// <summary>
    /// Gets or sets for the feature-flag definitions.
    /// </summary>
    public DbSet<FeatureFlagEntity> FeatureFlags { get; set; }

    /// <summary>
    /// Gets or sets for feature-flag overrides.
    /// </summary>
    public DbSet<FeatureFlagOverrideEntity> FeatureFlagOverrides { get; set; }

    /// <summary>
    /// Gets or sets for feature exposures.
    /// </summary>
    public DbSet<FeatureExposureEntity> FeatureExposures { get; set; }

    /// <summary>
    /// Gets or sets for experiments.
    /// </summary>
    public DbSet<ExperimentEntity> Experiments { get; set; }

    /// <summary>
    /// Gets or sets for experiment assignments.
    /// </summary>
    public DbSet<ExperimentAssignmentEntity> ExperimentAssignments { get; set; }

    /// <summary>
    /// Gets or sets for the platform notification outbox.
    /// </summary>
    public DbSet<PlatformNotificationOutboxEntity> PlatformNotificationOutbox { get; set; }

    /// <summary>
    /// Gets or sets for the contact intake queue.
    /// </summary>
    public DbSet<ContactIntakeQueueEntity> ContactIntakeQueue { get; set; }

    /// <summary>
    /// Gets or sets for checkout sessions.
    /// </summary>
    public DbSet<BillingCheckoutSessionEntity> BillingCheckoutSessions { get; set; }

    /// <summary>
    /// Gets or sets for subscription-state mirrors.
    /// </summary>
    public DbSet<BillingSubscriptionStateEntity> BillingSubscriptionStates { get; set; }

    /// <summary>
    /// Gets or sets for processed billing webhook events.
    /// </summary>
    public DbSet<BillingProcessedWebhookEventEntity> BillingProcessedWebhookEvents { get; set; }

    /// <inheritdoc/>
    public override int SaveChanges()
    {
        // The count is added only after the base save returns. A save that throws is not counted,
        // and a call with nothing to save still counts one.
        var result = base.SaveChanges();
        Core.Metrics.CoreMetrics.DbOperations.Add(1, new KeyValuePair<string, object?>("context", nameof(CoreDbContext)));
        return result;
    }

    /// <inheritdoc/>
    public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
    {
        // As in SaveChanges, a failed or cancelled save skips the counter.
        var result = await base.SaveChangesAsync(cancellationToken);
        // The tag value is the class name, so renaming the context changes the metric label.
        Core.Metrics.CoreMetrics.DbOperations.Add(1, new KeyValuePair<string, object?>("context", nameof(CoreDbContext)));
        return result;
    }

    /// <summary>
    /// Scans added or modified entities outside the identity schema and converts
    /// <c>DateTimeKind.Utc</c> values to <c>DateTimeKind.Unspecified</c>.
    ///
    /// Values of any other kind and non-DateTime properties are left untouched.
    /// </summary>
    private void ConvertUtcToUnspecified()
    {
        // Walks every tracked entry, including unchanged and deleted ones.
        foreach (var entry in this.ChangeTracker.Entries())
        {
            var entityType = entry.Metadata;
            var schema = entityType.GetSchema();
            // Identity tables keep their DateTime kinds, and this exclusion must match the one in
            // MapTimestampsWithoutTimeZone. An entity type with no schema is processed.
            if (string.Equals(schema, "identity", StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            // Unchanged and deleted entries keep their values; only rows about to be inserted or
            // updated are rewritten.
            if (entry.State is not (EntityState.Added or EntityState.Modified))
            {
                continue;
            }

            foreach (var property in entry.Properties)
            {
                var clrType = property.Metadata.ClrType;
                // Unwraps DateTime? so nullable columns are converted too.
                var underlyingType = Nullable.GetUnderlyingType(clrType) ?? clrType;
                // Other types, including DateTimeOffset, are left alone.
                if (underlyingType != typeof(DateTime))
                {
                    continue;
                }

                // A null value fails the pattern and is skipped. SpecifyKind keeps the ticks, so
                // 12:00 Utc becomes 12:00 Unspecified with no shift. Properties without a CLR
                // property, such as shadow properties, are left unchanged.
                if (property.CurrentValue is DateTime dt && dt.Kind == DateTimeKind.Utc)
                {
                    // EF compares DateTimes without their Kind, so the value is written to the entity itself.
                    property.Metadata.PropertyInfo?.SetValue(entry.Entity, DateTime.SpecifyKind(dt, DateTimeKind.Unspecified));
                }
            }
        }
    }

    /// <summary>
    /// Maps DateTime columns outside the identity schema to <c>timestamp without time zone</c>,
    /// the column type that takes the values <see cref="ConvertUtcToUnspecified"/> leaves there.
    /// </summary>
    private static void MapTimestampsWithoutTimeZone(ModelBuilder modelBuilder)
    {
        // Only entity types already in the model are seen, so this must run after every entity is
        // configured; types added later keep the provider's default DateTime mapping.
        foreach (var property in modelBuilder.Model.GetEntityTypes()
            .Where(entityType => !string.Equals(entityType.GetSchema(), "identity", StringComparison.OrdinalIgnoreCase))
            .SelectMany(entityType => entityType.GetProperties())
            .Where(property => (Nullable.GetUnderlyingType(property.ClrType) ?? property.ClrType) == typeof(DateTime)))
        {
            // Npgsql refuses DateTime values of Utc kind for this column type, hence the
            // conversion in ConvertUtcToUnspecified.
            property.SetColumnType("timestamp without time zone");
        }
    }

    /// <summary>
    /// Configures the context to ignore pending model change warnings.
    /// </summary>
    /// <param name="optionsBuilder">A builder used to create or modify options for this context.</param>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        base.OnConfiguring(optionsBuilder);

        // EF Core raises PendingModelChangesWarning when the model differs from the last migration
        // snapshot, and by default treats it as an error during Migrate. Ignoring it lets
        // migration go ahead with such a difference unreported.
        optionsBuilder.ConfigureWarnings(
            warnings => warnings.Ignore(RelationalEventId.PendingModelChangesWarning));
    }
}
