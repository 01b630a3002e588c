/*
 * Maps the platform, automation and feature entities to PostgreSQL tables, schemas, keys, indexes
 * and check constraints, and stamps audit times whenever changes are saved. Both save overrides
 * first set CreatedAtUtc and UpdatedAtUtc on tracked IAuditionableEntity rows through
 * ApplyAuditionableEntities, then run ConvertUtcToUnspecified, then hand off to the base save.
 * ConfigurePlatformControl receives a ModelBuilder and registers the model. Many of its
 * constraints tie a job's worker_implementation_type to a required queue, idempotency key shape
 * and request_payload_json fields, so code that writes such rows must meet those rules already, or
 * the database rejects the statement.
 */
using Core.Persistence.Entities;
using Core.Persistence.Entities.Features;
using Core.Persistence.Entities.Platform;
using Core.Persistence.Entities.Platform.Control;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence;

public partial class CoreDbContext : DbContext
{
    /// <summary>
    /// EF Core's parameterless SaveChanges() calls this overload with true, so every synchronous
    /// save passes through the audit stamping. Stamping runs before ConvertUtcToUnspecified so the
    /// fresh timestamps are already in place when that step runs.
    /// </summary>
    public override int SaveChanges(bool acceptAllChangesOnSuccess)
    {
        ApplyAuditionableEntities();
        ConvertUtcToUnspecified();
        return base.SaveChanges(acceptAllChangesOnSuccess);
    }

    /// <summary>
    /// SaveChangesAsync(cancellationToken) reaches this overload as well, so async saves get the
    /// same stamping and conversion in the same order as the synchronous path.
    /// </summary>
    public override Task<int> SaveChangesAsync(
        bool acceptAllChangesOnSuccess,
        CancellationToken cancellationToken = default)
    {
        ApplyAuditionableEntities();
        ConvertUtcToUnspecified();
        return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
    }

    /// <summary>
    /// Builds the whole model for this part of the context in one pass. It only registers
    /// configuration on the builder and touches no data or tracked state.
    /// </summary>
    private static void ConfigurePlatformControl(ModelBuilder modelBuilder)
    {
        // A feature row is valid only when its code column equals its unique_key column, so the
        // two values must always be written together.
        modelBuilder.Entity<Feature>().ToTable("features", "platform", table =>
        {
            table.HasCheckConstraint(
                "ck_platform_features_code_unique_key",
                "\"code\" = \"unique_key\"");
        });

        // Rows with no tenant_uid are allowed only when unique_key is 'global'. Any other
        // enablement must name a tenant.
        modelBuilder.Entity<FeatureEnablement>().ToTable("feature_enablements", "platform", table =>
        {
            table.HasCheckConstraint(
                "ck_platform_feature_enablements_tenant_unique_key",
                "\"tenant_uid\" IS NOT NULL OR \"unique_key\" = 'global'");
        });
        // These unique indexes stop a second product with the same ProductUniqueKey, or a second
        // tenant with the same Key. The ContactEmail index is not unique, so several tenants may
        // share one address.
        modelBuilder.Entity<Product>().HasIndex(product => product.ProductUniqueKey).IsUnique();
        modelBuilder.Entity<TenantEntity>().HasIndex(tenant => tenant.Key).IsUnique();
        modelBuilder.Entity<TenantEntity>().HasIndex(tenant => tenant.ContactEmail);
        modelBuilder.Entity<TenantCreationEntry>().ToTable("tenant_creation_entries", "platform", table =>
        {
            table.HasCheckConstraint(
                "ck_platform_tenant_creation_entries_normalized_email",
                "\"normalized_email\" = lower(trim(\"normalized_email\"))");
            // Status and the apply fields must move together. A Pending row has no
            // idempotency_key_hash or applied_tenant_uid, and an Applied row has both. A row with
            // any other status value fails both branches and is rejected.
            table.HasCheckConstraint(
                "ck_platform_tenant_creation_entries_apply_idempotency",
                "(\"status\" = 'Pending' AND "
                + "\"idempotency_key_hash\" IS NULL AND "
                + "\"applied_tenant_uid\" IS NULL) OR "
                + "(\"status\" = 'Applied' AND "
                + "\"idempotency_key_hash\" IS NOT NULL AND "
                + "\"applied_tenant_uid\" IS NOT NULL)");
        });
        // Configures the same table a second time, with explicit snake_case column names that
        // match the names the check constraints above refer to.
        modelBuilder.Entity<TenantCreationEntry>(entity =>
        {
            entity.ToTable("tenant_creation_entries", "platform");
            entity.HasKey(entry => entry.TenantCreationEntryUid);
            // The key is never generated, so the caller has to assign TenantCreationEntryUid
            // before adding the entry.
            entity.Property(entry => entry.TenantCreationEntryUid).ValueGeneratedNever();
            entity.Property(entry => entry.TenantCreationEntryUid).HasColumnName("tenant_creation_entry_uid");
            entity.Property(entry => entry.NormalizedEmail).HasColumnName("normalized_email");
            entity.Property(entry => entry.ContactEmail).HasColumnName("contact_email");
            entity.Property(entry => entry.InvitationCode).HasColumnName("invitation_code");
            entity.Property(entry => entry.IdempotencyKeyHash).HasColumnName("idempotency_key_hash");
            entity.Property(entry => entry.AppliedTenantUid).HasColumnName("applied_tenant_uid");
            entity.Property(entry => entry.CreatedAtUtc).HasColumnName("created_at_utc");
            entity.Property(entry => entry.UpdatedAtUtc).HasColumnName("updated_at_utc");
            entity.Property(entry => entry.AppliedAtUtc).HasColumnName("applied_at_utc");
            entity.Property(entry => entry.ExpiresAtUtc).HasColumnName("expires_at_utc");
            entity.Property(entry => entry.RowVersion).HasColumnName("row_version");
            entity.Property(entry => entry.IsDeleted).HasColumnName("is_deleted");
            // The composite (Status, ExpiresAtUtc) index supports lookups that filter by status
            // and then by expiry.
            entity.HasIndex(entry => new { entry.Status, entry.ExpiresAtUtc });
            entity.HasIndex(entry => entry.NormalizedEmail);
            entity.HasIndex(entry => entry.IdempotencyKeyHash);
        });

        // This and the next type are keyless and mapped to no table or view, so migrations create
        // nothing for them. They are filled only by queries that supply their own SQL, whose
        // column names must match the names mapped here.
        modelBuilder.Entity<TenantDtoQueryView>(entity =>
        {
            entity.HasNoKey();
            entity.ToView(null);
            entity.Property(tenant => tenant.GeoLocationCenterCoordinates).HasColumnType("GEOMETRY");
            entity.Property(tenant => tenant.IdpStorageReady).HasColumnName("idp_storage_ready");
        });
        modelBuilder.Entity<TenantMembershipDtoQueryView>(entity =>
        {
            entity.HasNoKey();
            entity.ToView(null);
            entity.Property(membership => membership.MembershipKind).HasColumnName("membership_kind");
        });
        modelBuilder.Entity<TenantMembershipEntity>()
            .HasIndex(membership => membership.UserUid);
        // The unique pair means a user can have at most one membership row per tenant. The
        // single-column indexes only speed up lookups and allow duplicates.
        modelBuilder.Entity<TenantMembershipEntity>()
            .HasIndex(membership => new { membership.TenantUid, membership.UserUid })
            .IsUnique();
        modelBuilder.Entity<TenantMembershipEntity>()
            .HasIndex(membership => membership.PrimaryContactEmail);
        modelBuilder.Entity<TenantMembershipEntity>()
            .HasIndex(membership => membership.PrimaryContactPhone);

        // These two flags cannot both be true. A plan enablement is either open to tenant
        // self-service or limited to system admins, or neither. No schema is given, so the table
        // goes into the default schema.
        modelBuilder.Entity<PlanEnablement>().ToTable("plan_enablements", t =>
        {
            t.HasCheckConstraint(
                "ck_PlanEnablement_tenant_self_service_not_both",
                "\"AllowedForTenantSelfService\" = FALSE OR \"OnlyForSystemAdmins\" = FALSE");
        });
        // ConfigurationUid is the key, and the check rejects the all-zero GUID, so an override
        // whose key was never assigned fails at insert.
        modelBuilder.Entity<CustomerOverrides>(entity =>
        {
            entity.HasKey(custom => custom.ConfigurationUid);
            entity.ToTable("customer_overrides", t =>
            {
                t.HasCheckConstraint(
                    "ck_CustomerOverrides_configurationUid_not_default",
                    "\"ConfigurationUid\" <> '00000000-0000-0000-0000-000000000000'");
            });
        });

        // All three subscription relations use Restrict. Deleting a subscription that still has
        // usage records, usage reports or a usage progress row fails, so those dependents must be
        // removed first.
        modelBuilder.Entity<Subscription>()
            .HasMany(sub => sub.UsageRecords)
            .WithOne(rec => rec.Subscription)
            .HasForeignKey(rec => rec.SubscriptionUid)
            .OnDelete(DeleteBehavior.Restrict);

        modelBuilder.Entity<Subscription>()
            .HasMany(sub => sub.UsageReports)
            .WithOne(report => report.Subscription)
            .HasForeignKey(report => report.SubscriptionUid)
            .OnDelete(DeleteBehavior.Restrict);

        // This is one-to-one, and the foreign key sits on SubscriptionUsageProgressEntity, so each
        // progress row points at exactly one subscription.
        modelBuilder.Entity<Subscription>()
            .HasOne(sub => sub.UsageProgress)
            .WithOne(progress => progress.Subscription)
            .HasForeignKey<SubscriptionUsageProgressEntity>(progress => progress.SubscriptionUid)
            .OnDelete(DeleteBehavior.Restrict);

        modelBuilder.Entity<ExecutionJobEntity>(entity =>
        {
            entity.ToTable("execution_jobs", "automation");
            // Every execution job must have SelectedTenantAccountUid NULL. The second check
            // accepts a row when its worker type is one of the three listed types, or when
            // execution_context_uid equals the fixed value, and rejects anything else.
            entity.HasCheckConstraint("ck_automation_execution_jobs_no_tenant", "\"SelectedTenantAccountUid\" IS NULL");
            entity.HasCheckConstraint(
                "ck_automation_execution_jobs_click_follow_up_persistent_execution",
                "\"worker_implementation_type\" IN ('automation.sort-solution-inventory', "
                + "'automation.renew-google-calendar-push-watch', 'automation.monitoring.platform-task-job') OR "
                + "\"execution_context_uid\" = '019e6758-1f0c-7849-8a79-4e56e1b5f3f6'");
            // Status must be one of these six literal names. attempt_count may be zero, and
            // max_attempts must be at least one.
            entity.HasCheckConstraint(
                "ck_automation_execution_jobs_status",
                "\"status\" IN ('Pending', 'Running', 'Completed', 'Failed', 'DeadLetter', 'Canceled')");
            entity.HasCheckConstraint("ck_automation_execution_jobs_attempt_count", "\"attempt_count\" >= 0");
            entity.HasCheckConstraint("ck_automation_execution_jobs_max_attempts", "\"max_attempts\" > 0");
            // Applies only to the two local-workshop worker types. Both need queue 'automation', a
            // durable_effect_uid, and an idempotency_key of the update-local-workshop prefix
            // followed by attempt_uid. An update job needs a non-blank link host under either key
            // spelling, a non-empty reviewer email array, and both kebab-case keys present. An SMS
            // job needs signatory_phones to be a non-empty JSON array.
            entity.HasCheckConstraint(
                "ck_automation_execution_jobs_local_workshop_contract",
                "\"worker_implementation_type\" NOT IN "
                + "('platform-feature:update-local-workshop', 'feature:SendLocalWorkshopCompletedSms') OR ("
                + "\"queue_name\" = 'automation' AND "
                + "\"durable_effect_uid\" IS NOT NULL AND "
                + "\"idempotency_key\" = 'platform-feature:update-local-workshop:' || "
                + "\"attempt_uid\"::text AND "
                + "CASE WHEN \"worker_implementation_type\" = "
                + "'platform-feature:update-local-workshop' "
                + "THEN length(btrim(coalesce(\"request_payload_json\"->>'link-host', \"request_payload_json\"->>'linkHost', ''))) > 0 "
                + "ELSE true END AND "
                + "CASE WHEN \"worker_implementation_type\" = "
                + "'platform-feature:update-local-workshop' THEN "
                + "coalesce(jsonb_array_length(\"request_payload_json\"->'reviewer-invite-emails'), "
                + "jsonb_array_length(\"request_payload_json\"->'reviewerInviteEmails'), 0) > 0 AND "
                + "(\"request_payload_json\" ? 'link-host' AND \"request_payload_json\" ? 'reviewer-invite-emails') "
                + "ELSE true END AND "
                + "CASE WHEN \"worker_implementation_type\" = "
                + "'feature:SendLocalWorkshopCompletedSms' THEN "
                + "jsonb_typeof(\"request_payload_json\"->'signatory_phones') = 'array' AND "
                + "jsonb_array_length(\"request_payload_json\"->'signatory_phones') > 0 "
                + "ELSE true END)");
            // A sort-solution-inventory job must use this exact context, queue, api, command and
            // plugin_uid, with no durable effect, no artifact and no tenantUid in the payload. Its
            // idempotency key is the type prefix plus attempt_uid. The second clause requires a
            // content-item job to have non-blank URL, date and link fields, an affiliate key at
            // least 32 characters after trimming, a positive capturedRecipeVersion and an array of
            // channels.
            entity.HasCheckConstraint(
                "ck_automation_execution_jobs_sortsol_inventory_contract",
                "\"worker_implementation_type\" <> 'automation.sort-solution-inventory' OR ("
                + "\"execution_context_uid\" = '019fe160-3c89-7ae6-90b5-270135255fc1' AND "
                + "\"queue_name\" = 'data-load' AND "
                + "\"api_name\" = 'sort-solutions' AND "
                + "\"command\" = 'command.generate' AND "
                + "\"plugin_uid\" = '00000000-0000-0000-0000-000000000000' AND "
                + "\"durable_effect_uid\" IS NULL AND "
                + "\"idempotency_key\" = "
                + "'automation.sort-solution-inventory:' || \"attempt_uid\" AND "
                + "\"artifact_id\" IS NULL AND "
                + "coalesce(\"request_payload_json\"->>'tenantUid', '') = '') AND "
                + "(\"worker_implementation_type\" <> 'content-generation.content-item' OR ("
                + "\"queue_name\" = 'data-load' AND "
                + "\"api_name\" = 'content-items' AND "
                + "\"command\" = 'command.generate' AND"
                + " length(btrim(coalesce(\"request_payload_json\"->>'masterUrl', ''))) > 0 AND"
                + " length(btrim(coalesce(\"request_payload_json\"->>'externalTargetDate', ''))) > 0 AND"
                + " length(btrim(coalesce(\"request_payload_json\"->>'externalPrettyLink', ''))) > 0 AND"
                + " length(btrim(coalesce(\"request_payload_json\"->>'externalDisplayUrl', ''))) > 0 AND"
                + " length(btrim(coalesce(\"request_payload_json\"->>'affiliateConfigurationKeyUid', '')))"
                + " >= 32 AND "
                + "coalesce((\"request_payload_json\"->>'capturedRecipeVersion')::int, 0) > 0 AND"
                + " jsonb_typeof(\"request_payload_json\"->'channels') = 'array'))");
            // A content-item job's idempotency_key must equal the payload fields joined with
            // colons in this order. For example, tenant t, recipe r, version 3 and so on give
            // "content-generation.content-item-nested-v2:site:t:r:3:...:channels:" followed by the
            // channels JSON text.
            entity.HasCheckConstraint(
                "ck_automation_execution_jobs_content_item_affiliate_key",
                "\"worker_implementation_type\" <> 'content-generation.content-item' OR \"idempotency_key\" = "
                + "('content-generation.content-item-nested-v2:site:' || "
                + "(\"request_payload_json\"->>'tenantUid') || ':' || "
                + "(\"request_payload_json\"->>'recipeUid') || ':' || "
                + "(\"request_payload_json\"->>'capturedRecipeVersion') || ':' || "
                + "(\"request_payload_json\"->>'masterUrl') || ':' || "
                + "(\"request_payload_json\"->>'externalTargetDate') || ':' || "
                + "(\"request_payload_json\"->>'externalPrettyLink') || ':' || "
                + "(\"request_payload_json\"->>'externalDisplayUrl') || ':' || "
                + "(\"request_payload_json\"->>'affiliateConfigurationKeyUid') || "
                + "':channels:' || (\"request_payload_json\"->>'channels'))");
            // A job of this worker type must have an id made of the fixed prefix, then groups of
            // 13, 13 and 17 digits, then a final run of one or more digits, all separated by
            // colons.
            entity.HasCheckConstraint(
                "ck_automation_execution_jobs_nudge_synthetic_exception_contract",
                "\"worker_implementation_type\" <> 'automation.nudge-synthetic-exception-medic' "
                + "OR \"id\" ~ "
                + "'^nudge-synthetic-exception-medic:site:[0-9]{13}:[0-9]{13}:[0-9]{17}:[0-9]+$'");
            // A Google watch-renewal job must use this fixed context, queue and plugin_uid, with
            // no durable effect, no artifact and no tenantUid. Its idempotency key is the type
            // prefix plus attempt_uid. The payload must carry googleProvider 'google' and
            // non-empty credentialScope, spaceUid and webhookUrl.
            entity.HasCheckConstraint(
                "ck_automation_execution_jobs_renew_google_watch_contract",
                "\"worker_implementation_type\" <> 'automation.renew-google-calendar-push-watch' OR "
                + "(\"execution_context_uid\" = '019fcba4-85c3-703a-ba12-44a6a82b69cd' "
                + "AND \"plugin_uid\" = '00000000-0000-0000-0000-000000000000' "
                + "AND \"queue_name\" = 'google-watch-renewal' "
                + "AND \"durable_effect_uid\" IS NULL "
                + "AND \"idempotency_key\" = 'automation.renew-google-calendar-push-watch:' "
                + "|| \"attempt_uid\" "
                + "AND \"artifact_id\" IS NULL "
                + "AND coalesce(\"request_payload_json\"->>'tenantUid', '') = '' "
                + "AND coalesce(\"request_payload_json\"->>'googleProvider', '') = 'google' "
                + "AND coalesce(\"request_payload_json\"->>'credentialScope', '') <> '' "
                + "AND coalesce(\"request_payload_json\"->>'spaceUid', '') <> '' "
                + "AND coalesce(\"request_payload_json\"->>'webhookUrl', '') <> '')");
            // Monitoring jobs need jobKey to be "monitoring:operationKind:taskKey". For example,
            // "monitoring:sync:daily" at attempt_count 2 needs the key "monitoring:sync:daily#2".
            // The reset form appends "#reset:" plus the length of max_attempts, max_attempts
            // itself, the payload length, the payload and the id. When tenantId is all digits,
            // SelectedTenantAccountUid must be (first nine digits plus the rest rounded up over
            // 16) times 4294967296, plus detailId. For example, "12345678917" gives 123456791 as
            // that multiplier.
            entity.HasCheckConstraint(
                "ck_automation_execution_jobs_monitoring_platform_task_contract",
                "\"worker_implementation_type\" <> 'automation.monitoring.platform-task-job' OR "
                + "(\"execution_context_uid\" = '019fcd42-585a-7010-9c4d-b76ec0af3911' "
                + "AND \"queue_name\" = 'monitoring' "
                + "AND \"durable_effect_uid\" IS NULL "
                + "AND \"artifact_id\" IS NULL "
                + "AND coalesce(\"request_payload_json\"->>'taskKey', '') "
                + "~ '^[A-Za-z0-9_.:-]{1,200}$' "
                + "AND coalesce(\"request_payload_json\"->>'tenantId', '') = '' "
                + "AND coalesce((\"request_payload_json\"->>'surfaceLabelUids')::jsonb, '[]'::jsonb) "
                + "= '[4,5]'::jsonb "
                + "AND coalesce(\"request_payload_json\"->>'jobKey', '') = concat_ws(':', 'monitoring',"
                + " \"request_payload_json\"->>'operationKind', \"request_payload_json\"->>'taskKey')"
                + " AND (\"idempotency_key\" = concat(\"request_payload_json\"->>'jobKey', '#',"
                + " \"attempt_count\") OR \"idempotency_key\" = concat(\"request_payload_json\"->>'jobKey',"
                + " '#', \"attempt_count\", '#reset:', ((length(\"max_attempts\"::text)::text"
                + " || \"max_attempts\"::text || length(\"request_payload_json\"::text)::text"
                + " || \"request_payload_json\"::text || \"id\")))) "
                + "AND CASE WHEN \"request_payload_json\"->>'tenantId' ~ "
                + "'^(0|[1-9][0-9]*)$' AND (substring(\"request_payload_json\"->>'tenantId' from 1 for 9)::int "
                + "+ (substring(\"request_payload_json\"->>'tenantId' from 10)::int + 15) / 16) "
                + "<= 2147483647 THEN \"SelectedTenantAccountUid\" = ("
                + "(substring(\"request_payload_json\"->>'tenantId' from 1 for 9)::int + "
                + "(substring(\"request_payload_json\"->>'tenantId' from 10)::int + 15) / 16)::bigint"
                + " * 4294967296) + coalesce((\"request_payload_json\"->>'detailId')::int, 0) ELSE true END)");
            entity.HasKey(job => job.ExecutionJobUid);
            entity.HasIndex(job => job.IdempotencyKey);
            entity.HasIndex(job => new { job.Status, job.AvailableAttemptUid });
            entity.HasIndex(job => new { job.Status, job.ExecutionContextUid, job.AvailableAttemptUid });
            entity.HasIndex(job => new { job.ExecutionContextUid, job.IdempotencyKey });
            // This filtered unique index allows at most one nudge-synthetic job in Pending or
            // Running per execution context. Finished jobs fall outside the filter, so a new one
            // can then be queued.
            entity.HasIndex(job => job.ExecutionContextUid)
                .HasDatabaseName("ux_automation_execution_jobs_nudge_synthetic_one_active")
                .IsUnique()
                .HasFilter("\"worker_implementation_type\" = "
                    + "'automation.nudge-synthetic-exception-medic' "
                    + "AND \"status\" IN ('Pending', 'Running')");
        });
        modelBuilder.Entity<AttemptEntity>(entity =>
        {
            entity.ToTable("attempts", "automation");
            entity.HasKey(attempt => attempt.AttemptUid);
            entity.HasIndex(attempt => new { attempt.ExecutionJobUid, attempt.AttemptNumber });
            // Each attempt number can appear once per job, so a retry must take the next free
            // number.
            entity.HasIndex(attempt => new { attempt.ExecutionJobUid, attempt.AttemptNumber })
                .HasDatabaseName("ux_automation_attempts_job_attempt_number")
                .IsUnique();
        });
        modelBuilder.Entity<WorkerLeaseEntity>(entity =>
        {
            entity.ToTable("worker_leases", "automation");
            entity.HasKey(lease => lease.WorkerLeaseUid);
            entity.HasIndex(lease => new { lease.LeaseExpiresAtUtc, lease.RenewalCount });
            entity.HasIndex(lease => new { lease.AttemptUid, lease.OwnerKey });
            // A given owner can hold at most one lease row per attempt.
            entity.HasIndex(lease => new { lease.AttemptUid, lease.OwnerKey })
                .HasDatabaseName("ux_automation_worker_leases_attempt_owner")
                .IsUnique();
        });
        // The sequence lives in the automation schema, and TelemetryId defaults to its next value,
        // so the database fills the column when an insert omits it.
        modelBuilder.HasSequence<long>("execution_outcome_telemetry_id_seq", "automation");
        modelBuilder.Entity<ExecutionOutcomeEntity>(entity =>
        {
            entity.ToTable("execution_outcomes", "automation");
            entity.Property(outcome => outcome.TelemetryId)
                .HasDefaultValueSql("nextval('automation.execution_outcome_telemetry_id_seq'::regclass)");
            entity.HasKey(outcome => outcome.ExecutionOutcomeUid);
            // The unique AttemptUid index allows at most one recorded outcome per attempt.
            entity.HasIndex(outcome => outcome.AttemptUid).IsUnique();
            entity.HasIndex(outcome => new { outcome.DurableEffectUid, outcome.ExecutionJobUid });
            entity.Property(outcome => outcome.Error).HasColumnType("jsonb");
            entity.Property(outcome => outcome.ArtifactRefs).HasColumnType("jsonb");
        });
        // The check constraints compare stock_status, process_status and type against literal
        // names. These enums are stored as strings, so renaming an enum member also requires the
        // matching constraint list to change.
        modelBuilder.Entity<LocalWorkshopPrintReservationEntity>(entity =>
        {
            entity.ToTable(
                "local_workshop_print_reservations",
                "automation",
                table =>
                {
                    table.HasCheckConstraint(
                        "ck_local_workshop_print_stock_contract",
                        "stock_status IN ('ProviderReady', 'ProviderMissing', 'Printed', "
                            + "'PrintRejected', 'PrintUnknown', 'NeedsRejectionAudit')");
                    table.HasCheckConstraint(
                        "ck_local_workshop_print_process_contract",
                        "process_status IN ('Pending', 'NeedsRejectionAudit', 'RejectionAudited')");
                    table.HasCheckConstraint("ck_local_workshop_print_attempt_count", "attempt_count >= 0");
                    // A PrintUnknown stock status is valid only after at least one attempt has
                    // been made.
                    table.HasCheckConstraint(
                        "ck_local_workshop_print_unknown_attempt",
                        "stock_status <> 'PrintUnknown' OR attempt_count >= 1");
                    // Every inventory component key must start with this versioned prefix. The
                    // run_id and attempt_id columns must always be NULL.
                    table.HasCheckConstraint(
                        "ck_local_workshop_print_inventory_component_contract",
                        "inventory_component_key LIKE "
                        + "'local-workshop-print-stock:v1:publish-contract:%'");
                    table.HasCheckConstraint(
                        "ck_local_workshop_print_difference_reason",
                        "type IN "
                        + "('Negative', 'Zero', 'Dsnt', 'OutOfApple', 'Rsm', 'OutOfNames', 'Room404', 'Url')");
                    table.HasCheckConstraint("ck_local_workshop_print_manual_no_run_id", "run_id IS NULL");
                    table.HasCheckConstraint(
                        "ck_local_workshop_print_manual_no_attempt_id",
                        "attempt_id IS NULL");
                });
            entity.Property(reservation => reservation.Type).HasConversion<string?>();
            entity.Property(reservation => reservation.StockStatus).HasConversion<string>();
            entity.Property(reservation => reservation.ProcessStatus).HasConversion<string>();
            // The key is ExecutionJobUid, so there is at most one reservation per job. The unique
            // (TenantUid, IobUid) and (TenantUid, Sku, ProductUid) indexes stop a tenant from
            // reserving the same IOB or SKU-product pair twice.
            entity.HasKey(reservation => reservation.ExecutionJobUid);
            entity.HasIndex(reservation => new { reservation.TenantUid, reservation.IobUid })
                .HasDatabaseName("ux_automation_local_workshop_print_reservation_iob")
                .IsUnique();
            entity.HasIndex(reservation => new { reservation.TenantUid, reservation.IobUid });
            entity.HasIndex(reservation => new { reservation.TenantUid, reservation.Sku, reservation.ProductUid })
                .IsUnique();
            // Only Printed rows are in this filtered index, so a meter reading slot can be printed
            // at most once per appointment. Rows with other statuses may repeat the same slot.
            entity.HasIndex(reservation => new
                {
                    reservation.OlwAppointmentUid,
                    reservation.StockStatus,
                    reservation.MeterReadingSlotUid
                })
                .HasDatabaseName("ux_automation_local_workshop_batch_printed_slot")
                .IsUnique()
                .HasFilter("stock_status = 'Printed'");
        });
        // There is one external task per execution job, and processing_count may not go below
        // zero.
        modelBuilder.Entity<LocalWorkshopPrintExternalTaskEntity>(entity =>
        {
            entity.ToTable(
                "local_workshop_print_external_tasks",
                "automation",
                table =>
                {
                    table.HasCheckConstraint(
                        "ck_local_workshop_print_external_processing_count",
                        "processing_count >= 0");
                });
            entity.HasKey(task => task.ExecutionJobUid);
            entity.HasIndex(task => new { task.ParentSiteOwnerTenantUid, task.Status })
                .HasDatabaseName("ix_automation_local_workshop_print_external_tasks_parent_status");
        });
        modelBuilder.Entity<LocalWorkshopExternalSiteTargetEntity>(entity =>
        {
            entity.ToTable(
                "local_workshop_external_site_targets",
                "automation",
                table =>
                {
                    // A site target may not point at its own parent owner, which blocks the
                    // simplest cycle. Its kind must be Info, Service or Sale.
                    table.HasCheckConstraint(
                        "ck_local_workshop_external_site_targets_cycle",
                        "parent_site_owner_tenant_uid <> target_site_owner_tenant_uid");
                    table.HasCheckConstraint(
                        "ck_local_workshop_external_site_targets_target_kind",
                        "target_site_kind IN ('Info', 'Service', 'Sale')");
                });
            entity.HasKey(target => target.ExecutionJobUid);
            entity.HasIndex(target => new { target.TargetSiteOwnerTenantUid, target.TargetSiteKind });
            entity.HasIndex(target => new { target.ParentSiteOwnerTenantUid, target.OlwAppointmentUid });
        });

        modelBuilder.Entity<ExperimentEntity>(entity =>
        {
            entity.ToTable("experiments", "features");
            entity.HasKey(experiment => experiment.ExperimentUid);
            // Experiment keys are never generated, so the caller assigns them. The Key column is
            // unique across all experiments.
            entity.Property(experiment => experiment.ExperimentUid).ValueGeneratedNever();
            entity.Property(experiment => experiment.VariantsJson).HasColumnType("jsonb");
            entity.Property(experiment => experiment.TargetingRulesJson).HasColumnType("jsonb");
            entity.HasIndex(experiment => experiment.Key).IsUnique();
            entity.HasIndex(experiment => new { experiment.ProductArea, experiment.Status });
        });

        modelBuilder.Entity<ExperimentAssignmentEntity>(entity =>
        {
            entity.ToTable("experiment_assignments", "features");
            entity.HasKey(assignment => assignment.AssignmentUid);
            entity.Property(assignment => assignment.AssignmentUid).ValueGeneratedNever();
            entity.HasIndex(assignment => assignment.ExperimentUid);
            // An experiment can have at most one assignment for each combination of tenant,
            // product area and user.
            entity.HasIndex(assignment => new { assignment.ExperimentUid, assignment.TenantUid, assignment.ProductArea, assignment.UserUid })
                .IsUnique();
        });

        modelBuilder.Entity<PlatformNotificationOutboxEntity>(entity =>
        {
            entity.ToTable("notification_outbox", "platform");
            entity.HasKey(notification => notification.NotificationOutboxUid);
            // Because the key is marked as never generated, EF always sends the Uid value on
            // insert. The uuidv7() default therefore applies only to inserts that leave the column
            // out.
            entity.Property(notification => notification.NotificationOutboxUid).ValueGeneratedNever();
            entity.Property(notification => notification.NotificationOutboxUid).HasDefaultValueSql("uuidv7()");
            entity.Property(notification => notification.PayloadJson).HasColumnType("jsonb");
            entity.HasIndex(notification => new { notification.Status, notification.ExecuteAtUtc });
            entity.HasIndex(notification => new { notification.TenantUid, notification.CreatedAtUtc });
            // Restrict means a tenant cannot be deleted while any of its outbox notifications
            // remain.
            entity.HasOne(notification => notification.Tenant)
                .WithMany()
                .HasForeignKey(notification => notification.TenantUid)
                .OnDelete(DeleteBehavior.Restrict);
        });

        modelBuilder.Entity<ContactIntakeQueueEntity>(entity =>
        {
            entity.ToTable("contact_intake_queue", "platform");
            entity.HasKey(item => item.ContactIntakeUid);
            entity.Property(item => item.ContactIntakeUid).ValueGeneratedNever();
            entity.Property(item => item.Message).HasColumnType("text");
            entity.Property(item => item.Notes).HasColumnType("text");
            entity.HasIndex(item => new { item.Status, item.CreatedAtUtc });
        });

        modelBuilder.Entity<BillingCheckoutSessionEntity>(entity =>
        {
            entity.ToTable("billing_checkout_sessions", "platform");
            entity.HasKey(session => session.BillingCheckoutSessionUid);
            entity.Property(session => session.BillingCheckoutSessionUid).ValueGeneratedNever();
            // A checkout SessionId can be recorded only once across all tenants.
            entity.HasIndex(session => session.SessionId).IsUnique();
            entity.HasIndex(session => new { session.TenantUid, session.CreatedAtUtc });
        });
    }

    /// <summary>
    /// Reads the time once, so every entity stamped in one save gets the same value. Only Added and
    /// Modified entries are changed. Unchanged and Deleted entries keep their timestamps.
    /// </summary>
    private void ApplyAuditionableEntities()
    {
        var utcNow = DateTime.UtcNow;

        foreach (var entry in ChangeTracker.Entries<IAuditionableEntity>())
        {
            switch (entry.State)
            {
                // New rows keep a caller-supplied UTC CreatedAtUtc, and UpdatedAtUtc is set equal
                // to it so the two start out the same.
                case EntityState.Added:
                    entry.Entity.CreatedAtUtc = ResolveTimestamp(entry.Entity.CreatedAtUtc, utcNow);
                    entry.Entity.UpdatedAtUtc = entry.Entity.CreatedAtUtc;
                    break;

                // Every modified row has UpdatedAtUtc overwritten with the current time, even if
                // the caller set it. CreatedAtUtc is left as the caller holds it.
                case EntityState.Modified:
                    entry.Entity.UpdatedAtUtc = utcNow;
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the current-time fallback for an unset value or a non-UTC kind. For example, a value
    /// with Kind Local or Unspecified is replaced by fallbackUtc, while 2:00 with Kind Utc is kept
    /// as it is.
    /// </summary>
    private static DateTime ResolveTimestamp(DateTime value, DateTime fallbackUtc)
    {
        if (value == default)
        {
            return fallbackUtc;
        }

        return value.Kind == DateTimeKind.Utc ? value : fallbackUtc;
    }
}
