/*
 * Extends the context with query properties for many entity types and with the table mapping for
 * jobs, dead-letter jobs, recurring jobs and tenant terminology. Each property asks the context
 * for its set on every access, so no per-property state is kept. ConfigureJobsAndTerminology maps
 * four entity types into the jobs and terminology schemas, with keys the caller assigns, jsonb
 * payload columns and the indexes their lookups rely on. Its mappings take effect only if it runs
 * against the ModelBuilder while the model is being built.
 */
using Core.Metrics;
using Core.Persistence.Entities.Admin;
using Core.Persistence.Entities.Audit;
using Core.Persistence.Entities.Context;
using Core.Persistence.Entities.Diagnostics;
using Core.Persistence.Entities.Idempotency;
using Core.Persistence.Entities.IntegrationConfigs;
using Core.Persistence.Entities.Jobs;
using Core.Persistence.Entities.Reconciliation;
using Core.Persistence.Entities.Routing;
using Core.Persistence.Entities.Security;
using Core.Persistence.Entities.Terminology;
using Core.Persistence.Entities.Tracing;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence;

public partial class CoreDbContext : DbContext
{
    /// <summary>
    /// Each expression-bodied property calls Set&lt;T&gt;() on every access, so no field or
    /// constructor setup is needed. If an entity type is not part of the model, the error appears
    /// only when that set is first used, not at startup.
    /// </summary>
    public DbSet<EnvironmentEntity> Environments => Set<EnvironmentEntity>();
    public DbSet<ApiCredentialEntity> ApiCredentials => Set<ApiCredentialEntity>();
    public DbSet<ApiCredentialEnvironmentEntity> ApiCredentialEnvironments => Set<ApiCredentialEnvironmentEntity>();
    public DbSet<IntegrationEntity> Integrations => Set<IntegrationEntity>();
    public DbSet<IntegrationEndpointEntity> IntegrationEndpoints => Set<IntegrationEndpointEntity>();
    public DbSet<IntegrationMetadataEntity> IntegrationMetadata => Set<IntegrationMetadataEntity>();
    public DbSet<IntegrationOwnershipEntity> IntegrationOwnership => Set<IntegrationOwnershipEntity>();
    public DbSet<RouteEntity> Routes => Set<RouteEntity>();
    public DbSet<RouteRuleEntity> RouteRules => Set<RouteRuleEntity>();
    public DbSet<IdempotencyRecordEntity> IdempotencyRecords => Set<IdempotencyRecordEntity>();
    public DbSet<IdempotencyRequestEntity> IdempotencyRequests => Set<IdempotencyRequestEntity>();
    public DbSet<RequestEntity> Requests => Set<RequestEntity>();
    public DbSet<RequestResultEntity> RequestResults => Set<RequestResultEntity>();
    public DbSet<MessageEntity> Messages => Set<MessageEntity>();
    public DbSet<MessageBodyVersionEntity> MessageBodyVersions => Set<MessageBodyVersionEntity>();
    public DbSet<MessageAttemptEntity> MessageAttempts => Set<MessageAttemptEntity>();
    public DbSet<MessageBodyEntity> MessageBodies => Set<MessageBodyEntity>();
    public DbSet<MessageHeaderEntity> MessageHeaders => Set<MessageHeaderEntity>();
    public DbSet<MessageTagEntity> MessageTags => Set<MessageTagEntity>();
    public DbSet<MessageCustomFieldEntity> MessageCustomFields => Set<MessageCustomFieldEntity>();
    public DbSet<MessageAuditEntryEntity> MessageAuditEntries => Set<MessageAuditEntryEntity>();
    public DbSet<CoreDeadLetterJobEntity> DeadLetterJobs => Set<CoreDeadLetterJobEntity>();
    public DbSet<CoreRecurringJobEntity> RecurringJobs => Set<CoreRecurringJobEntity>();
    public DbSet<ReconciliationMatchEntity> ReconciliationMatches => Set<ReconciliationMatchEntity>();
    public DbSet<ReconciliationMatchVersionEntity> ReconciliationMatchVersions => Set<ReconciliationMatchVersionEntity>();
    public DbSet<ContextGroupEntity> ContextGroups => Set<ContextGroupEntity>();
    public DbSet<RequestByContextGroupEntity> RequestsByContextGroup => Set<RequestByContextGroupEntity>();
    public DbSet<ContextGroupTagEntity> ContextGroupTags => Set<ContextGroupTagEntity>();
    public DbSet<TransmissionLogEntity> TransmissionLogs => Set<TransmissionLogEntity>();
    public DbSet<RouteExecutionLogEntity> RouteExecutionLogs => Set<RouteExecutionLogEntity>();
    public DbSet<MessageDiagnosticCorrelationEntity> MessageDiagnosticCorrelations => Set<MessageDiagnosticCorrelationEntity>();
    public DbSet<LogEntryEntity> LogEntries => Set<LogEntryEntity>();
    public DbSet<MessageTraceEntity> MessageTraces => Set<MessageTraceEntity>();
    public DbSet<MessageActivityEntity> MessageActivities => Set<MessageActivityEntity>();
    public DbSet<DispositionEntity> Dispositions => Set<DispositionEntity>();
    public DbSet<DispositionMetadataEntity> DispositionMetadata => Set<DispositionMetadataEntity>();
    public DbSet<DispositionTimelineEventEntity> DispositionTimelineEvents => Set<DispositionTimelineEventEntity>();
    public DbSet<AuditRecordEntity> AuditRecords => Set<AuditRecordEntity>();
    public DbSet<AccessReviewSnapshotEntity> AccessReviewSnapshots => Set<AccessReviewSnapshotEntity>();
    public DbSet<AccessReviewDecisionEntity> AccessReviewDecisions => Set<AccessReviewDecisionEntity>();
    public DbSet<AccessReminderSettingsEntity> AccessReminderSettings => Set<AccessReminderSettingsEntity>();
    public DbSet<AccessReminderJobEntity> AccessReminderJobs => Set<AccessReminderJobEntity>();
    public DbSet<AccessReminderTargetEntity> AccessReminderTargets => Set<AccessReminderTargetEntity>();
    public DbSet<AccessReminderDeliveryAttemptEntity> AccessReminderDeliveryAttempts => Set<AccessReminderDeliveryAttemptEntity>();
    public DbSet<CapabilityEntity> Capabilities => Set<CapabilityEntity>();
    public DbSet<RoleCapabilityEntity> RoleCapabilities => Set<RoleCapabilityEntity>();
    public DbSet<ExternalPrincipalEntity> ExternalPrincipals => Set<ExternalPrincipalEntity>();
    public DbSet<UserAlternateLoginEntity> UserAlternateLogins => Set<UserAlternateLoginEntity>();
    public DbSet<SecurityAuditEventEntity> SecurityAuditEvents => Set<SecurityAuditEventEntity>();
    public DbSet<SecurityAccountStateEntity> SecurityAccountStates => Set<SecurityAccountStateEntity>();
    public DbSet<SecurityRefreshTokenEntity> SecurityRefreshTokens => Set<SecurityRefreshTokenEntity>();
    public DbSet<TechnicalValidationResultEntity> TechnicalValidationResults => Set<TechnicalValidationResultEntity>();
    public DbSet<TechnicalValidationErrorEntity> TechnicalValidationErrors => Set<TechnicalValidationErrorEntity>();
    public DbSet<TerminologyBindingRuleEntity> TerminologyBindingRules => Set<TerminologyBindingRuleEntity>();
    public DbSet<TerminologyAuditEntryEntity> TerminologyAuditEntries => Set<TerminologyAuditEntryEntity>();
    public DbSet<TerminologyVersionEntity> TerminologyVersions => Set<TerminologyVersionEntity>();

    /// <summary>
    /// The method is static and receives the builder explicitly, so it reads no context instance
    /// state. Calling Entity&lt;T&gt;() again for the same type changes the existing configuration
    /// instead of adding a second mapping.
    /// </summary>
    private static void ConfigureJobsAndTerminology(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<CoreJobEntity>(entity =>
        {
            // The table name comes first and the schema second, so rows are stored in jobs.jobs.
            entity.ToTable("jobs", "jobs");
            entity.HasKey(e => e.JobUid);
            // Neither EF Core nor the database generates this key, so callers must set JobUid
            // before adding a job. If two jobs both keep the default value, the second insert
            // fails on the primary key.
            entity.Property(e => e.JobUid).ValueGeneratedNever();
            // Stores the payload as PostgreSQL jsonb, so the JSON must be valid when it is
            // written.
            entity.Property(e => e.PayloadJson).HasColumnType("jsonb");
            // Column order matters. Queries filtering on TenantUid, or on TenantUid and
            // ProductArea, can use this index. A query on JobType alone cannot.
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.JobType });
            // Status is the leading column, so a query for one status with a NextAttemptAtUtc
            // range becomes a single index range scan. Filtering on NextAttemptAtUtc without
            // Status gains little from this index.
            entity.HasIndex(e => new { e.Status, e.NextAttemptAtUtc });
            // The index is not unique. Lookups by DedupeKey are fast, but the database still
            // accepts several jobs with the same key.
            entity.HasIndex(e => e.DedupeKey);
        });

        modelBuilder.Entity<CoreDeadLetterJobEntity>(entity =>
        {
            entity.ToTable("dead_letter_jobs", "jobs");
            entity.HasKey(e => e.DeadLetterUid);
            // The same rule applies as for jobs: DeadLetterUid must be assigned by the caller
            // before insert.
            entity.Property(e => e.DeadLetterUid).ValueGeneratedNever();
            entity.Property(e => e.PayloadJson).HasColumnType("jsonb");
            // JobUid is only indexed here. No relationship to the jobs table is configured in this
            // mapping, so no foreign-key constraint comes from it.
            entity.HasIndex(e => e.JobUid);
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.JobType });
            // Supports ordering or range filtering of dead letters by failure time.
            entity.HasIndex(e => e.FailedAtUtc);
        });

        modelBuilder.Entity<CoreRecurringJobEntity>(entity =>
        {
            entity.ToTable("recurring_jobs", "jobs");
            entity.HasKey(e => e.RecurringUid);
            // RecurringUid is also caller-assigned and never generated.
            entity.Property(e => e.RecurringUid).ValueGeneratedNever();
            entity.Property(e => e.PayloadJson).HasColumnType("jsonb");
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea });
            // With IsEnabled leading, a query for enabled schedules ordered by LastRunAtUtc can
            // read them straight from this index.
            entity.HasIndex(e => new { e.IsEnabled, e.LastRunAtUtc });
        });

        modelBuilder.Entity<TenantTerminologyEntity>(entity =>
        {
            entity.ToTable("tenant_terminology", "terminology");
            entity.HasKey(e => e.TerminologyUid);
            entity.Property(e => e.TerminologyUid).ValueGeneratedNever();
            // Synonyms and API aliases are stored as jsonb documents rather than child tables.
            entity.Property(e => e.SynonymsJson).HasColumnType("jsonb");
            entity.Property(e => e.ApiAliasesJson).HasColumnType("jsonb");
            // This unique index allows at most one row per tenant, product area and canonical key.
            // For example, a second row for tenant A, area X and key k fails on save, while key k
            // under area Y is accepted.
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.CanonicalKey })
                .IsUnique();
        });
    }

}
