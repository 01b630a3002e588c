/*
 * Maps the background-job, idempotency, outbox, unit-of-work, correlation, projected-listing,
 * authorization and configuration entities onto database tables for CoreDbContext. The DbSet
 * properties give typed query access to these tables. ConfigureJobsAndAuthorization takes the
 * ModelBuilder and sets table names, keys, column lengths, indexes and foreign keys. Its settings
 * only take effect if it runs while EF Core builds the model. The jsonb column types tie this
 * mapping to PostgreSQL.
 */
using Core.Persistence.Entities;
using Core.Persistence.Entities.Authorization;
using Core.Persistence.Entities.Config;
using Core.Persistence.Entities.Jobs;
using Core.Persistence.Entities.ProjectedListing;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence;

public partial class CoreDbContext : DbContext
{
    /// <summary>
    /// Each property is expression-bodied, so every read calls Set&lt;T&gt;() on the context rather
    /// than reading a stored field.
    /// </summary>
    public DbSet<CoreJobEntity> Jobs => Set<CoreJobEntity>();
    public DbSet<CoreJobAttemptEntity> JobAttempts => Set<CoreJobAttemptEntity>();
    public DbSet<CoreJobLeaseEntity> JobLeases => Set<CoreJobLeaseEntity>();
    public DbSet<CoreJobEventEntity> JobEvents => Set<CoreJobEventEntity>();
    public DbSet<CoreIdempotencyEntity> IdempotencyEntries => Set<CoreIdempotencyEntity>();
    public DbSet<CoreOutboxEventEntity> OutboxEvents => Set<CoreOutboxEventEntity>();
    public DbSet<CoreProjectedListingItemEntity> ProjectedListingItems => Set<CoreProjectedListingItemEntity>();
    public DbSet<CoreUnitOfWorkEntity> UnitsOfWork => Set<CoreUnitOfWorkEntity>();
    public DbSet<CoreCorrelationLinkEntity> CorrelationLinks => Set<CoreCorrelationLinkEntity>();
    public DbSet<CorePermissionDefinitionEntity> PermissionDefinitions => Set<CorePermissionDefinitionEntity>();
    public DbSet<CoreRolePermissionEntity> RolePermissions => Set<CoreRolePermissionEntity>();
    public DbSet<CoreAssignmentRuleEntity> AssignmentRules => Set<CoreAssignmentRuleEntity>();
    public DbSet<CoreConfigNamespaceEntity> ConfigNamespaces => Set<CoreConfigNamespaceEntity>();
    public DbSet<CoreConfigurationEntryEntity> ConfigurationEntries => Set<CoreConfigurationEntryEntity>();
    public DbSet<CoreSecretEntryEntity> SecretEntries => Set<CoreSecretEntryEntity>();
    public DbSet<CoreCredentialReferenceEntity> CredentialReferences => Set<CoreCredentialReferenceEntity>();
    public DbSet<CoreTrustAnchorEntity> TrustAnchors => Set<CoreTrustAnchorEntity>();
    public DbSet<CoreKeyMaterialReferenceEntity> KeyMaterialReferences => Set<CoreKeyMaterialReferenceEntity>();
    public DbSet<CoreRolloutDecisionEntity> RolloutDecisions => Set<CoreRolloutDecisionEntity>();
    public DbSet<IdentityAccountEntity> IdentityAccounts => Set<IdentityAccountEntity>();
    public DbSet<TenantMembershipEntity> TenantMemberships => Set<TenantMembershipEntity>();
    public DbSet<ClassificationNodeEntity> ClassificationNodes => Set<ClassificationNodeEntity>();
    public DbSet<ClassificationNodeAliasEntity> ClassificationNodeAliases => Set<ClassificationNodeAliasEntity>();
    public DbSet<SpecModuleDefinitionEntity> SpecModuleDefinitions => Set<SpecModuleDefinitionEntity>();

    private static void ConfigureJobsAndAuthorization(ModelBuilder modelBuilder)
    {
        // Job rows are the queue itself, so the indexes here serve pickup queries and duplicate
        // suppression rather than the key.
        modelBuilder.Entity<CoreJobEntity>(entity =>
        {
            entity.ToTable("core_jobs");
            entity.HasKey(job => job.Id);
            entity.Property(job => job.Queue).HasMaxLength(128).IsRequired();
            entity.Property(job => job.JobType).HasMaxLength(256).IsRequired();
            entity.Property(job => job.Status).HasMaxLength(32).IsRequired();
            entity.Property(job => job.CorrelationId).HasMaxLength(256);
            entity.Property(job => job.IdempotencyKey).HasMaxLength(512);
            // Queue and Status lead so that a pickup query with equality on both, such as queue
            // "mail" and one status, can then scan AvailableAtUtc in order. Priority and
            // CreatedAtUtc follow as tie-breakers.
            entity.HasIndex(job => new { job.Queue, job.Status, job.AvailableAtUtc, job.Priority, job.CreatedAtUtc });
            entity.HasIndex(job => job.CorrelationId);
            // At most one job per queue may carry a given IdempotencyKey, and the same key may be
            // reused on another queue. IdempotencyKey is optional, and PostgreSQL treats NULLs as
            // distinct in a unique index, so any number of keyless jobs can share a queue.
            entity.HasIndex(job => new { job.Queue, job.IdempotencyKey }).IsUnique();
        });

        modelBuilder.Entity<CoreJobAttemptEntity>(entity =>
        {
            entity.ToTable("core_job_attempts");
            entity.HasKey(attempt => attempt.Id);
            entity.Property(attempt => attempt.Status).HasMaxLength(32).IsRequired();
            entity.Property(attempt => attempt.Worker).HasMaxLength(256);
            // Not unique, so the database itself does not stop two attempts from recording the
            // same AttemptNumber for one job. Any such rule must be kept by the writing code.
            entity.HasIndex(attempt => new { attempt.JobId, attempt.AttemptNumber });
        });

        modelBuilder.Entity<CoreJobLeaseEntity>(entity =>
        {
            entity.ToTable("core_job_leases");
            entity.HasKey(lease => lease.Id);
            entity.Property(lease => lease.LeaseToken).HasMaxLength(256).IsRequired();
            // The unique JobId index allows at most one lease row per job. A second worker
            // inserting a lease for a job that is already leased gets a unique-constraint failure.
            entity.HasIndex(lease => lease.JobId).IsUnique();
            entity.HasIndex(lease => lease.LeaseToken).IsUnique();
            // A plain index on expiry lets a sweep find leases whose ExpiresAtUtc is before a
            // given instant without a full table scan.
            entity.HasIndex(lease => lease.ExpiresAtUtc);
        });

        modelBuilder.Entity<CoreJobEventEntity>(entity =>
        {
            entity.ToTable("core_job_events");
            entity.HasKey(jobEvent => jobEvent.Id);
            entity.Property(jobEvent => jobEvent.EventType).HasMaxLength(128).IsRequired();
            entity.HasIndex(jobEvent => new { jobEvent.JobId, jobEvent.OccurredAtUtc });
        });

        modelBuilder.Entity<CoreIdempotencyEntity>(entity =>
        {
            entity.ToTable("core_idempotency");
            entity.HasKey(idempotency => idempotency.Id);
            entity.Property(idempotency => idempotency.Scope).HasMaxLength(256).IsRequired();
            entity.Property(idempotency => idempotency.Key).HasMaxLength(512).IsRequired();
            entity.Property(idempotency => idempotency.RequestHash).HasMaxLength(128).IsRequired();
            entity.Property(idempotency => idempotency.Status).HasMaxLength(32).IsRequired();
            // Uniqueness is per Scope plus Key, so the same Key can be stored once under each
            // scope. When two requests insert the same pair at the same time, one of them fails on
            // this index.
            entity.HasIndex(idempotency => new { idempotency.Scope, idempotency.Key }).IsUnique();
        });

        modelBuilder.Entity<CoreOutboxEventEntity>(entity =>
        {
            entity.ToTable("core_outbox_events");
            entity.HasKey(outboxEvent => outboxEvent.Id);
            entity.Property(outboxEvent => outboxEvent.EventType).HasMaxLength(128).IsRequired();
            entity.Property(outboxEvent => outboxEvent.Status).HasMaxLength(32).IsRequired();
            // Status leads and AvailableAtUtc follows, matching a dispatcher that selects one
            // status and reads events due by a given time in creation order.
            entity.HasIndex(outboxEvent => new { outboxEvent.Status, outboxEvent.AvailableAtUtc, outboxEvent.CreatedAtUtc });
        });

        modelBuilder.Entity<CoreUnitOfWorkEntity>(entity =>
        {
            entity.ToTable("core_units_of_work");
            entity.HasKey(unitOfWork => unitOfWork.Id);
            entity.Property(unitOfWork => unitOfWork.Kind).HasMaxLength(128).IsRequired();
            entity.Property(unitOfWork => unitOfWork.State).HasMaxLength(32).IsRequired();
            entity.Property(unitOfWork => unitOfWork.CorrelationId).HasMaxLength(256).IsRequired();
            entity.Property(unitOfWork => unitOfWork.CausationId).HasMaxLength(256);
            entity.Property(unitOfWork => unitOfWork.IdempotencyKey).HasMaxLength(512);
            entity.Property(unitOfWork => unitOfWork.RequestedBy).HasMaxLength(256);
            // With a jsonb column type, PostgreSQL rejects text that is not valid JSON when the
            // row is written. Because the column is required, an empty result must still be stored
            // as JSON, not NULL.
            entity.Property(unitOfWork => unitOfWork.OutputReferencesJson).HasColumnType("jsonb").IsRequired();
            entity.Property(unitOfWork => unitOfWork.ErrorCode).HasMaxLength(128);
            entity.HasIndex(unitOfWork => unitOfWork.CorrelationId);
            entity.HasIndex(unitOfWork => new { unitOfWork.State, unitOfWork.UpdatedAtUtc });
            // Unlike the job index on Queue and IdempotencyKey, this one is not unique, so
            // repeated units of work with the same Kind and key are allowed.
            entity.HasIndex(unitOfWork => new { unitOfWork.Kind, unitOfWork.IdempotencyKey });
        });

        modelBuilder.Entity<CoreCorrelationLinkEntity>(entity =>
        {
            entity.ToTable("core_correlation_links");
            entity.HasKey(link => link.Id);
            entity.Property(link => link.CorrelationId).HasMaxLength(256).IsRequired();
            entity.Property(link => link.OwnerKind).HasMaxLength(128).IsRequired();
            entity.Property(link => link.RelationshipType).HasMaxLength(128).IsRequired();
            entity.Property(link => link.MetadataJson).HasColumnType("jsonb").IsRequired();
            // Two indexes with different leading columns let lookups run in both directions: from
            // a CorrelationId to its owners, and from an owner (OwnerKind, OwnerId) to its
            // correlations.
            entity.HasIndex(link => new { link.CorrelationId, link.OwnerKind });
            entity.HasIndex(link => new { link.OwnerKind, link.OwnerId, link.CorrelationId });
        });

        modelBuilder.Entity<CoreProjectedListingItemEntity>(entity =>
        {
            entity.ToTable("core_projected_listing_items");
            entity.HasKey(item => item.Id);
            entity.Property(item => item.ProjectionKind).HasMaxLength(128).IsRequired();
            entity.Property(item => item.CorrelationId).HasMaxLength(256).IsRequired();
            entity.Property(item => item.Title).HasMaxLength(512).IsRequired();
            entity.Property(item => item.Summary).HasMaxLength(2048).IsRequired();
            entity.Property(item => item.ReviewState).HasMaxLength(32).IsRequired();
            entity.Property(item => item.PublicationState).HasMaxLength(32).IsRequired();
            entity.Property(item => item.TenantId).HasMaxLength(256);
            entity.Property(item => item.LocaleCode).HasMaxLength(64);
            entity.Property(item => item.CurrentVersion).HasMaxLength(64).IsRequired();
            entity.Property(item => item.ReferencesJson).HasColumnType("jsonb").IsRequired();
            entity.Property(item => item.LastSourceVersion).HasMaxLength(128);
            // Gives the index an explicit name, so it does not depend on EF's naming convention.
            // Each SubjectId has at most one listing row per ProjectionKind, and a second
            // projection of the same subject must update that row rather than insert a new one.
            entity.HasIndex(item => new { item.ProjectionKind, item.SubjectId })
                .HasDatabaseName("uq_core_projected_listing_items_subject")
                .IsUnique();
            entity.HasIndex(item => new { item.ProjectionKind, item.PublicationState, item.UpdatedAtUtc });
            // TenantId is optional, so rows with a NULL tenant are still stored in this index
            // under NULL and are reached through the index above.
            entity.HasIndex(item => new { item.TenantId, item.ProjectionKind, item.PublicationState, item.UpdatedAtUtc });
            entity.HasIndex(item => item.CorrelationId);
        });
        modelBuilder.Entity<CorePermissionDefinitionEntity>(entity =>
        {
            // Auth tables live in the "auth" schema, and every column is given an explicit
            // snake_case name here.
            entity.ToTable("permission_definitions", "auth");
            entity.HasKey(e => e.PermissionUid);
            entity.Property(e => e.PermissionUid).HasColumnName("permission_uid");
            entity.Property(e => e.PermissionKey).HasColumnName("permission_key");
            entity.Property(e => e.DisplayName).HasColumnName("display_name");
            entity.Property(e => e.Description).HasColumnName("description");
            entity.Property(e => e.Scope).HasColumnName("scope");
            entity.Property(e => e.IsSystem).HasColumnName("is_system");
            entity.Property(e => e.CreatedAtUtc).HasColumnName("created_at_utc");
            entity.Property(e => e.DeprecatedAtUtc).HasColumnName("deprecated_at_utc");
            // PermissionKey is unique across all permissions, while PermissionUid remains the key
            // that role_permissions references.
            entity.HasIndex(e => e.PermissionKey).IsUnique();
        });

        // Configuring CoreRoleEntity here adds it to the model, so it can be queried through
        // Set<CoreRoleEntity>() even though it has no property of its own in this class.
        modelBuilder.Entity<CoreRoleEntity>(entity =>
        {
            entity.ToTable("roles", "auth");
            entity.HasKey(e => e.RoleUid);
            // The two Property calls configure the same property, and their settings combine. With
            // a default SQL value, the database fills RoleUid from uuidv7() on insert.
            entity.Property(e => e.RoleUid).HasDefaultValueSql("uuidv7()");
            entity.Property(e => e.RoleUid).HasColumnName("role_uid");
            entity.Property(e => e.TenantUid).HasColumnName("tenant_uid");
            entity.Property(e => e.SystemKey).HasColumnName("system_key");
            entity.Property(e => e.DisplayName).HasColumnName("display_name");
            entity.Property(e => e.Description).HasColumnName("description");
            entity.Property(e => e.IsSystem).HasColumnName("is_system");
            entity.Property(e => e.IsTenantAssignable).HasColumnName("is_tenant_assignable");
            entity.Property(e => e.IsSupportRole).HasColumnName("is_support_role");
            entity.Property(e => e.IsReadOnly).HasColumnName("is_read_only");
            entity.Property(e => e.CreatedAtUtc).HasColumnName("created_at_utc");
            entity.Property(e => e.UpdatedAtUtc).HasColumnName("updated_at_utc");
            entity.Property(e => e.DeletedAtUtc).HasColumnName("deleted_at_utc");
            entity.HasIndex(e => e.TenantUid);
            entity.HasIndex(e => e.IsSystem);
            // Restrict means a tenant cannot be deleted while any role still points at it through
            // TenantUid. EF does not cascade that delete to the roles.
            entity.HasOne<TenantEntity>(e => e.Tenant).WithMany().HasForeignKey(e => e.TenantUid).OnDelete(DeleteBehavior.Restrict);
        });

        modelBuilder.Entity<CoreRolePermissionEntity>(entity =>
        {
            entity.ToTable("role_permissions", "auth");
            // The composite key allows each permission to be linked to a role only once. Adding
            // the same pair again fails as a duplicate key.
            entity.HasKey(e => new { e.RoleUid, e.PermissionUid });
            entity.Property(e => e.RoleUid).HasColumnName("role_uid");
            entity.Property(e => e.PermissionUid).HasColumnName("permission_uid");
            entity.Property(e => e.GrantedAtUtc).HasColumnName("granted_at_utc");
            // Deleting a role removes its permission links. Deleting a permission that any role
            // still links to is refused because of the Restrict on the second relationship.
            entity.HasOne(e => e.Role).WithMany(r => r.RolePermissions).HasForeignKey(e => e.RoleUid).OnDelete(DeleteBehavior.Cascade);
            entity.HasOne(e => e.Permission).WithMany().HasForeignKey(e => e.PermissionUid).OnDelete(DeleteBehavior.Restrict);
        });

        modelBuilder.Entity<CoreGrantEntity>(entity =>
        {
            entity.ToTable("grants", "auth");
            entity.HasKey(e => e.GrantUid);
            // As with roles, the database fills GrantUid from uuidv7() when the insert supplies no
            // value.
            entity.Property(e => e.GrantUid).HasDefaultValueSql("uuidv7()");
            entity.Property(e => e.GrantUid).HasColumnName("grant_uid");
            entity.Property(e => e.UserUid).HasColumnName("user_uid");
            entity.Property(e => e.RoleUid).HasColumnName("role_uid");
            entity.Property(e => e.TenantUid).HasColumnName("tenant_uid");
            entity.Property(e => e.AttributesJson).HasColumnName("attributes_json").HasColumnType("jsonb");
            entity.Property(e => e.EffectiveFromUtc).HasColumnName("effective_from_utc");
            entity.Property(e => e.EffectiveToUtc).HasColumnName("effective_to_utc");
            entity.Property(e => e.CreatedAtUtc).HasColumnName("created_at_utc");
            // Not unique, so the same user, role and tenant combination can appear on several
            // grants. For example, grants with different EffectiveFromUtc and EffectiveToUtc
            // windows can coexist.
            entity.HasIndex(e => new { e.UserUid, e.RoleUid, e.TenantUid });
            // Deleting the identity user or the role deletes its grants. Deleting a tenant keeps
            // its grants and sets their TenantUid to NULL.
            entity.HasOne(e => e.IdentityUser).WithMany().HasForeignKey(e => e.UserUid).OnDelete(DeleteBehavior.Cascade);
            entity.HasOne(e => e.Role).WithMany().HasForeignKey(e => e.RoleUid).OnDelete(DeleteBehavior.Cascade);
            entity.HasOne(e => e.Tenant).WithMany().HasForeignKey(e => e.TenantUid).OnDelete(DeleteBehavior.SetNull);
        });

        modelBuilder.Entity<CoreConfigurationEntryEntity>(entity =>
        {
            // Only the key column is renamed. The other properties, including those in the index,
            // keep the column names EF derives by convention.
            entity.ToTable("configuration_entries", "config");
            entity.HasKey(e => e.ConfigUid);
            entity.Property(e => e.ConfigUid).HasColumnName("config_uid");
            // ScopeType, TenantUid and Key are indexed for lookup but are not unique, so the
            // database allows several entries with the same scope, tenant and key.
            entity.HasIndex(e => new { e.ScopeType, e.TenantUid, e.Key });
        });

        modelBuilder.Entity<CoreSecretEntryEntity>(entity =>
        {
            entity.ToTable("secret_entries", "config");
            entity.HasKey(e => e.SecretUid);
            entity.Property(e => e.SecretUid).HasColumnName("secret_uid");
            // Only the column name is mapped here. The stored value comes in already in the form
            // the property holds, and this mapping does no encryption itself.
            entity.Property(e => e.EncryptedValue).HasColumnName("encrypted_value");
            // Uses the same non-unique scope, tenant and key index layout as configuration
            // entries, so secrets are looked up the same way.
            entity.HasIndex(e => new { e.ScopeType, e.TenantUid, e.Key });
        });
    }
}
