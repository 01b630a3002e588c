/*
 * Builds the Entity Framework model for three PostgreSQL schemas: events, activities and identity.
 * It maps each entity to a named table and adds check constraints, keys, indexes and delete rules,
 * so the database itself rejects bad rows. ConfigureEventsAndActivities is the entry point: it
 * declares the extensions, calls ConfigureIdentity for the people, tenant, membership, role,
 * permission and auth-provider tables, then configures the event and activity tables. Most keys
 * are set to be assigned by the application, so code that inserts rows must fill them in before
 * saving.
 */
using Core.Persistence.Entities;
using Core.Persistence.Entities.Activities;
using Core.Persistence.Entities.Events;
using Core.Persistence.Entities.Identity;
using Core.Persistence.Entities.Work;
using Core.Persistence.Metrics.Entities;
using Microsoft.EntityFrameworkCore;

// ReSharper disable once CheckNamespace
namespace Core.Persistence;

public partial class CoreDbContext : DbContext
{
    /// <summary>
    /// Each set is the query and insert entry point for a table mapped below; the property names
    /// need not match the table names chosen with ToTable.
    /// </summary>
    public DbSet<UserEntity> CoreAccounts { get; set; }
    public DbSet<CoreIdentityPersonEntity> CoreIdentityPeople { get;  set; }
    public DbSet<CoreIdentityTenantEntity> CoreIdentityTenants { get;  set; }
    public DbSet<EventKindEntity> CoreEventKinds { get; set; }
    public DbSet<EventSourceEntity> CoreEventSources { get; set; }
    public DbSet<EventEntity> CoreCalendarEvents { get; set; }
    public DbSet<EventAttachmentEntity> CoreEventAttachments { get; set; }
    public DbSet<ActivityKindEntity> CoreActivityKinds { get; set; }
    public DbSet<ActivityWorkstreamEntity> CoreActivityWorkstreams { get; set; }
    public DbSet<ActivityEntity> CoreActivities { get; set; }
    public DbSet<ActivityRelationEntity> CoreActivityRelations { get; set; }
    public DbSet<ActivityEntryEntity> CoreActivityEntries { get; set; }
    public DbSet<ActivityAttachmentEntity> CoreActivityAttachments { get; set; }
    public DbSet<TimeLogEntity> CoreTimeLogs { get; set; }
    
    public DbSet<MetricEntity> CoreMetrics { get; set; }
    
      private static void ConfigureEventsAndActivities(ModelBuilder modelBuilder)
        {
            // Migrations emit CREATE EXTENSION for these two names so they exist in the database
            // before any table is built.
            modelBuilder.HasPostgresExtension("pgcrypto");
            modelBuilder.HasPostgresExtension("uuid-ossp");

            ConfigureIdentity(modelBuilder);

            // === core/events ===========================================================
            modelBuilder.Entity<EventKindEntity>(entity =>
            {
                entity.ToTable("core_event_kinds", "events", t =>
                {
                    // btrim strips leading and trailing spaces, so '  ' becomes '' with length 0
                    // and is rejected. A NULL column makes the expression NULL, which a CHECK
                    // treats as passing, so whether NULL is allowed depends on the column's
                    // nullability, not on this check.
                    t.HasCheckConstraint("ck_core_event_kinds_key_nonempty", "char_length(btrim(event_kind_key)) > 0");
                    t.HasCheckConstraint("ck_core_event_kinds_name_nonempty", "char_length(btrim(name)) > 0");
                    // Description may be NULL but not blank, so code that writes it should send
                    // NULL rather than an empty string.
                    t.HasCheckConstraint("ck_core_event_kinds_description_nonempty", "description IS NULL OR char_length(btrim(description)) > 0");
                });

                entity.HasKey(x => x.EventKindUid);
                // Neither EF nor the database generates this key, so the caller must assign a
                // unique value before SaveChanges or the insert fails on the primary key.
                entity.Property(x => x.EventKindUid).ValueGeneratedNever();
                // The unique key column lets code find a kind by its stable key instead of by its
                // uid.
                entity.HasIndex(x => x.EventKindKey).IsUnique();
            });

            modelBuilder.Entity<EventSourceEntity>(entity =>
            {
                entity.ToTable("core_event_sources", "events", t =>
                {
                    t.HasCheckConstraint("ck_core_event_sources_key_nonempty", "char_length(btrim(event_source_key)) > 0");
                    t.HasCheckConstraint("ck_core_event_sources_name_nonempty", "char_length(btrim(name)) > 0");
                });

                entity.HasKey(x => x.EventSourceUid);
                entity.Property(x => x.EventSourceUid).ValueGeneratedNever();
                entity.HasIndex(x => x.EventSourceKey).IsUnique();
            });

            modelBuilder.Entity<EventEntity>(entity =>
            {
                entity.ToTable("core_events", "events", t =>
                {
                    t.HasCheckConstraint("ck_core_events_subject_nonempty", "char_length(btrim(subject)) > 0");
                    // The allowed visibility values differ from those in the activities table.
                    // 'tenant_wide' and 'global' are valid here but fail
                    // ck_core_activities_visibility_scope_valid.
                    t.HasCheckConstraint("ck_core_events_visibility_scope_valid", "visibility_scope IN ('self_only', 'specific_user_tenant', 'specific_user_account_global', 'tenant_wide', 'global')");
                    // An open-ended event (NULL end) passes, and so does a zero-length one: start
                    // 10:00 and end 10:00 is allowed. Compare the strict < in the time-log range
                    // check.
                    t.HasCheckConstraint("ck_core_events_end_after_start", "ends_at_utc IS NULL OR ends_at_utc >= starts_at_utc");
                });

                entity.HasKey(x => x.EventUid);
                entity.Property(x => x.EventUid).ValueGeneratedNever();

                entity.HasIndex(x => new { x.TenantUid, x.PersonUid, x.StartsAtUtc });
                entity.HasIndex(x => new { x.TenantUid, x.EventKindUid, x.StartsAtUtc });
                // PostgreSQL treats NULLs in a unique index as distinct, so duplicates are
                // rejected only when all three columns are set. Two rows with the same source and
                // a NULL ExternalId would both be accepted.
                entity.HasIndex(x => new { x.TenantUid, x.EventSourceUid, x.ExternalId }).IsUnique();

                // With Restrict, a kind cannot be deleted while any event still references it. The
                // same holds for sources below.
                entity.HasOne(x => x.EventKind)
                    .WithMany(x => x.Events)
                    .HasForeignKey(x => x.EventKindUid)
                    .OnDelete(DeleteBehavior.Restrict);

                entity.HasOne(x => x.EventSource)
                    .WithMany(x => x.Events)
                    .HasForeignKey(x => x.EventSourceUid)
                    .OnDelete(DeleteBehavior.Restrict);
            });

            modelBuilder.Entity<EventAttachmentEntity>(entity =>
            {
                entity.ToTable("core_event_attachments", "events", t =>
                {
                    t.HasCheckConstraint("ck_core_event_attachments_purpose_nonempty", "char_length(btrim(purpose)) > 0");
                    t.HasCheckConstraint("ck_core_event_attachments_qdrant_ref_nonempty", "qdrant_ref IS NULL OR char_length(btrim(qdrant_ref)) > 0");

                    t.HasCheckConstraint(
                        "ck_core_event_attachments_ingest_status_valid",
                        "ingest_status IS NULL OR ingest_status IN ('processing', 'indexed', 'skipped', 'failed')"
                    );

                    // Whenever index_state is 'indexed', the row must also have an ingest time, an
                    // ingest_status of 'indexed' and a qdrant_ref. For example, index_state
                    // 'indexed' with ingest_status 'processing' is rejected, so code should set
                    // all of these fields in one update.
                    t.HasCheckConstraint(
                        "ck_core_event_attachments_indexed_state_valid",
                        "index_state <> 'indexed' OR (ingested_at_utc IS NOT NULL AND ingest_status = 'indexed' AND qdrant_ref IS NOT NULL)"
                    );
                });

                entity.HasKey(x => x.EventAttachmentUid);
                entity.Property(x => x.EventAttachmentUid).ValueGeneratedNever();
                // Each access object can back only one event attachment, which prevents two
                // attachment rows from sharing the same stored object.
                entity.HasIndex(x => x.AccessObjectUid).IsUnique();
                entity.HasIndex(x => new { x.EventUid, x.Purpose });
                // These two composite indexes support scans by state ordered by time, such as
                // picking up attachments still waiting to be indexed or ingested.
                entity.HasIndex(x => new { x.IndexState, x.CreatedAtUtc });
                entity.HasIndex(x => new { x.IngestStatus, x.IngestedAtUtc });
                entity.HasIndex(x => x.QdrantRef);

                // Deleting an event also deletes its attachment rows in the database. Any stored
                // object named by AccessObjectUid is not touched by this rule.
                entity.HasOne(x => x.Event)
                    .WithMany(x => x.EventAttachments)
                    .HasForeignKey(x => x.EventUid)
                    .OnDelete(DeleteBehavior.Cascade);
            });

            modelBuilder.Entity<ActivityKindEntity>(entity =>
            {
                entity.ToTable("core_activity_kinds", "activities", t =>
                {
                    t.HasCheckConstraint("ck_core_activity_kinds_key_nonempty", "char_length(btrim(activity_kind_key)) > 0");
                    t.HasCheckConstraint("ck_core_activity_kinds_name_nonempty", "char_length(btrim(name)) > 0");
                    t.HasCheckConstraint("ck_core_activity_kinds_description_nonempty", "description IS NULL OR char_length(btrim(description)) > 0");
                });

                entity.HasKey(x => x.ActivityKindUid);
                entity.Property(x => x.ActivityKindUid).ValueGeneratedNever();
                entity.HasIndex(x => x.ActivityKindKey).IsUnique();
            });

            modelBuilder.Entity<ActivityWorkstreamEntity>(entity =>
            {
                entity.ToTable("core_activity_workstreams", "activities", t =>
                {
                    // When tenant_uid is NULL the source is not checked at all. When tenant_uid is
                    // set, the source may be NULL but not blank.
                    t.HasCheckConstraint(
                        "ck_core_activity_workstreams_source_nonempty_for_person_scope",
                        "tenant_uid IS NULL OR workstream_source IS NULL OR char_length(btrim(workstream_source)) > 0"
                    );
                    t.HasCheckConstraint(
                        "ck_core_activity_workstreams_source_external_id_nonempty_for_person_scope",
                        "tenant_uid IS NULL OR workstream_source_external_id IS NULL OR char_length(btrim(workstream_source_external_id)) > 0"
                    ); 
                    // Unlike the two source checks, the name must be non-blank whatever tenant_uid
                    // holds.
                    t.HasCheckConstraint(
                    "ck_core_activity_workstreams_name_nonempty",
                        "char_length(btrim(name)) > 0"
                    );
                });

                entity.HasKey(x => x.ActivityWorkstreamUid);
                entity.Property(x => x.ActivityWorkstreamUid).ValueGeneratedNever();

                // Because NULLs are distinct, rows with a NULL TenantUid can repeat the same Key.
                // Uniqueness of Key is enforced only within a real tenant.
                entity.HasIndex(x => new { x.TenantUid, x.Key }).IsUnique();
                // The filter limits uniqueness to rows that carry a tenant, a source and an
                // external id. This lets an imported workstream be matched again by its source id
                // without blocking rows that lack one.
                entity.HasIndex(x => new { x.TenantUid, x.WorkstreamSource, x.WorkstreamSourceExternalId })
                    .HasFilter("tenant_uid IS NOT NULL AND workstream_source IS NOT NULL AND workstream_source_external_id IS NOT NULL")
                    .IsUnique();
            });

            modelBuilder.Entity<ActivityEntity>(entity =>
            {
                entity.ToTable("core_activities", "activities", t =>
                {
                    t.HasCheckConstraint("ck_core_activities_key_nonempty", "char_length(btrim(activity_key)) > 0");
                    t.HasCheckConstraint("ck_core_activities_subject_nonempty", "char_length(btrim(subject)) > 0");
                    t.HasCheckConstraint(
                        "ck_core_activities_visibility_scope_valid", 
                        """
                        visibility_scope IN (
                          'self_only', 
                          'all_in_tenant', 
                          'specific_user_tenant'
                        )
                        """
                    );
                    
                    // Only 'plan' and 'review' are accepted. Any new phase value needs this
                    // constraint changed through a migration as well as in code.
                    t.HasCheckConstraint("ck_core_activities_phase_valid", "phase IN ('plan', 'review')");
                }); 

                entity.HasKey(x => x.ActivityUid); 
                entity.Property(x => x.ActivityUid).ValueGeneratedNever(); 

                entity.HasIndex(x => x.TenantUid); 
                entity.HasIndex(x => new { x.PersonUid, x.ActivityKindUid }); 
                entity.HasIndex(x => x.ActivityWorkstreamUid);
                // Supports listing one person's activities in a phase, ordered or filtered by last
                // update. The (Phase, ReflectionDate) index below serves phase-wide date queries.
                entity.HasIndex(x => new { x.PersonUid, x.Phase, x.UpdatedAtUtc }); 
                // An activity key must be unique within its tenant. Rows with a NULL tenant are
                // not checked against each other.
                entity.HasIndex(x => new { x.TenantUid, x.ActivityKey }).IsUnique(); 
                entity.HasIndex(x => new { x.Phase, x.ReflectionDate });

                entity.HasOne(x => x.ActivityKind)
                    .WithMany(x => x.Activities)
                    .HasForeignKey(x => x.ActivityKindUid)
                    .OnDelete(DeleteBehavior.Restrict); 

                // A workstream cannot be deleted while any activity still points at it. The
                // activities must be moved or removed first.
                entity.HasOne(x => x.ActivityWorkstream)
                    .WithMany(x => x.Activities)
                    .HasForeignKey(x => x.ActivityWorkstreamUid)
                    .OnDelete(DeleteBehavior.Restrict);
            });

            modelBuilder.Entity<ActivityEntryEntity>(entity =>
            {
                entity.ToTable("core_activity_entries", "activities", t =>
                {
                    t.HasCheckConstraint("ck_core_activity_entries_body_nonempty", "char_length(btrim(body)) > 0");
                });

                entity.HasKey(x => x.ActivityEntryUid);
                entity.Property(x => x.ActivityEntryUid).ValueGeneratedNever();

                entity.HasIndex(x => x.ActivityUid);
                entity.HasIndex(x => x.RelatedEventUid);

                // Deleting an activity removes its entries, attachments and relations below. Time
                // logs are handled differently and survive the deletion.
                entity.HasOne(x => x.Activity)
                    .WithMany(x => x.ActivityEntries)
                    .HasForeignKey(x => x.ActivityUid)
                    .OnDelete(DeleteBehavior.Cascade);

                // Deleting the related event keeps the entry and sets RelatedEventUid to NULL, so
                // an entry's event link may be NULL even if it was set when created.
                entity.HasOne(x => x.RelatedEvent)
                    .WithMany(x => x.ActivityEntries)
                    .HasForeignKey(x => x.RelatedEventUid)
                    .OnDelete(DeleteBehavior.SetNull);
            });

            modelBuilder.Entity<ActivityAttachmentEntity>(entity =>
            {
                entity.ToTable("core_activity_attachments", "activities", t =>
                {
                    t.HasCheckConstraint("ck_core_activity_attachments_purpose_nonempty", "char_length(btrim(purpose)) > 0");
                    t.HasCheckConstraint("ck_core_activity_attachments_qdrant_ref_nonempty", "qdrant_ref IS NULL OR char_length(btrim(qdrant_ref)) > 0");

                    t.HasCheckConstraint(
                        "ck_core_activity_attachments_ingest_status_valid",
                        "ingest_status IS NULL OR ingest_status IN ('processing', 'indexed', 'skipped', 'failed')"
                    );

                    // This is the same rule as for event attachments. An 'indexed' state requires
                    // an ingest time, ingest_status 'indexed' and a qdrant_ref, all written
                    // together.
                    t.HasCheckConstraint(
                        "ck_core_activity_attachments_indexed_state_valid",
                        "index_state <> 'indexed' OR (ingested_at_utc IS NOT NULL AND ingest_status = 'indexed' AND qdrant_ref IS NOT NULL)"
                    );
                });

                entity.HasKey(x => x.ActivityAttachmentUid);
                entity.Property(x => x.ActivityAttachmentUid).ValueGeneratedNever();
                entity.HasIndex(x => x.AccessObjectUid).IsUnique();
                entity.HasIndex(x => new { x.ActivityUid, x.Purpose });
                entity.HasIndex(x => new { x.IndexState, x.CreatedAtUtc });
                entity.HasIndex(x => new { x.IngestStatus, x.IngestedAtUtc });
                entity.HasIndex(x => x.QdrantRef);

                // Unlike event attachments, which hang off events, these rows cascade from their
                // activity.
                entity.HasOne(x => x.Activity)
                    .WithMany(x => x.ActivityAttachments)
                    .HasForeignKey(x => x.ActivityUid)
                    .OnDelete(DeleteBehavior.Cascade);
            }); 

            modelBuilder.Entity<ActivityRelationEntity>(entity =>
            {
                entity.ToTable("core_activity_relations", "activities", t =>
                {
                    // A row is rejected only when both kind and uid match. Source (activity, A) to
                    // target (activity, A) fails, but (activity, A) to (event, A) passes.
                    t.HasCheckConstraint(
                        "ck_core_activity_relations_no_self",
                        "source_kind <> target_kind OR source_uid <> target_uid"
                    );
                });

                entity.HasKey(x => x.ActivityRelationUid); 
                entity.Property(x => x.ActivityRelationUid).ValueGeneratedNever(); 
                    
                // No relationship is configured for these columns, so the database does not check
                // that the source or target exists. Deleting either side leaves the relation row
                // in place, and cleanup falls to application code.
                entity.HasIndex(x => new { x.SourceKind, x.SourceUid }); 
                entity.HasIndex(x => new { x.TargetKind, x.TargetUid }); 
                // At most one row of each relation kind may exist per direction. A→B and B→A are
                // different rows and may both exist.
                entity.HasIndex(x => new { x.SourceKind, x.SourceUid, x.TargetKind, x.TargetUid, x.RelationKind }).IsUnique(); 
            }); 

            modelBuilder.Entity<TimeLogEntity>(entity =>
            {
                entity.ToTable("core_time_logs", "activities", t =>
                {
                    // The inequality is strict, so a zero-length entry is rejected: start 09:00
                    // with end 09:00 fails, while 09:00 to 09:01 passes.
                    t.HasCheckConstraint("ck_core_time_logs_time_range_order", "time_range_start_utc < time_range_end_utc");
                    t.HasCheckConstraint("ck_core_time_logs_source_nonempty", "char_length(btrim(time_logs_source)) > 0");
                    t.HasCheckConstraint(
                        "ck_core_time_logs_source_external_id_nonempty",
                        "time_logs_source_external_id IS NULL OR char_length(btrim(time_logs_source_external_id)) > 0"
                    );
                    t.HasCheckConstraint(
                        "ck_core_time_logs_source_payload_json_nonempty",
                        "time_logs_source_payload_json IS NULL OR char_length(btrim(time_logs_source_payload_json)) > 0"
                    );
                    // Manual logs must have neither an external id nor a payload, and every other
                    // source must have both. For example, source 'manual' with an external id
                    // fails, and source other than 'manual' without a payload fails.
                    t.HasCheckConstraint(
                        "ck_core_time_logs_source_identity_state",
                        "(time_logs_source = 'manual' AND time_logs_source_external_id IS NULL AND time_logs_source_payload_json IS NULL) OR " +
                        "(time_logs_source <> 'manual' AND time_logs_source_external_id IS NOT NULL AND time_logs_source_payload_json IS NOT NULL)"
                    );
                });

                entity.HasKey(x => x.TimeLogUid);
                entity.Property(x => x.TimeLogUid).ValueGeneratedNever();
                entity.HasIndex(x => new { x.PersonUid, x.TenantUid, x.TimeRangeStartUtc });
                // Manual rows carry a NULL external id, so they never collide here. For other
                // sources this stops the same external record from being imported twice into one
                // tenant.
                entity.HasIndex(
                    x => new { x.TenantUid, x.TimeLogsSource, x.TimeLogsSourceExternalId }
                ).IsUnique();

                // When the activity is deleted, the time log is kept and its ActivityUid becomes
                // NULL, so logged time outlives the activity.
                entity.HasOne(x => x.Activity)
                    .WithMany(x => x.TimeLogs)
                    .HasForeignKey(x => x.ActivityUid)
                    .OnDelete(DeleteBehavior.SetNull);
            });
        }

      private static void ConfigureIdentity(ModelBuilder modelBuilder)
      {
          modelBuilder.Entity<CoreIdentityPersonEntity>(entity =>
          {
              entity.ToTable("core_people", "identity", t =>
              {
                  t.HasCheckConstraint("ck_core_people_display_name_nonempty", "char_length(btrim(display_name)) > 0");
                  // position returns the 1-based index of the first '@', or 0 if there is none.
                  // 'a@b' gives 2 and passes, '@b' gives 1 and fails, 'ab' gives 0 and fails. This
                  // is the only format check applied.
                  t.HasCheckConstraint("ck_core_people_email_format", "email IS NULL OR position('@' IN email) > 1");
              });

              entity.HasKey(x => x.PersonUid);
              entity.Property(x => x.PersonUid).ValueGeneratedNever();
              // The email index is not unique, so several people may share an address, and a
              // lookup by email can return more than one row.
              entity.HasIndex(x => x.Email);
          });

          modelBuilder.Entity<CoreIdentityTenantEntity>(entity =>
          {
              entity.ToTable("core_tenants", "identity", t =>
              {
                  t.HasCheckConstraint("ck_core_tenants_key_nonempty", "char_length(btrim(tenant_key)) > 0");
                  t.HasCheckConstraint("ck_core_tenants_name_nonempty", "char_length(btrim(name)) > 0");
              });

              entity.HasKey(x => x.TenantUid);
              entity.Property(x => x.TenantUid).ValueGeneratedNever();
              entity.HasIndex(x => x.TenantKey).IsUnique();
          });

          modelBuilder.Entity<CoreIdentityMembershipEntity>(entity =>
          {
              entity.ToTable("core_memberships", "identity");

              entity.HasKey(x => x.MembershipUid);
              entity.Property(x => x.MembershipUid).ValueGeneratedNever();
              // These columns are jsonb, so PostgreSQL parses their text on write and rejects
              // values that are not valid JSON.
              entity.Property(x => x.RolesJson).HasColumnType("jsonb");
              entity.Property(x => x.PropertiesJson).HasColumnType("jsonb");
              entity.Property(x => x.ProductAreasJson).HasColumnType("jsonb");

              // A user can hold only one membership row per tenant. Roles and other settings for
              // that pair live in the jsonb columns rather than in extra rows.
              entity.HasIndex(x => new { x.TenantUid, x.UserUid }).IsUnique();
          });

          modelBuilder.Entity<CoreIdentityRoleEntity>(entity =>
          {
              entity.ToTable("core_roles", "identity");
              // Roles and permissions are keyed by their natural key, so renaming a key means
              // changing the primary key of the row.
              entity.HasKey(x => x.RoleKey);
              entity.Property(x => x.PermissionsJson).HasColumnType("jsonb");
          });

          modelBuilder.Entity<CoreIdentityPermissionEntity>(entity =>
          {
              entity.ToTable("core_permissions", "identity");
              entity.HasKey(x => x.PermissionKey);
          });

          modelBuilder.Entity<UserAuthProviderEntity>(entity =>
          {
              entity.ToTable("user_auth_providers", "identity");

              entity.HasKey(x => x.UserAuthProviderUid);
              // When an insert leaves the key unset, the database fills it from uuidv7(), so the
              // function must exist in the target database.
              entity.Property(x => x.UserAuthProviderUid).HasDefaultValueSql("uuidv7()");
              entity.Property(x => x.ProviderPayloadJson).HasColumnName("provider_payload").HasColumnType("jsonb");
              entity.Property(x => x.ProviderEmail).HasColumnName("provider_email");

              // The first index allows one link per provider name for each user. The second
              // ensures a provider's user id maps to only one local user, so a login can be
              // resolved to a single account.
              entity.HasIndex(x => new { x.UserUid, x.ProviderName }).IsUnique();
              entity.HasIndex(x => new { x.ProviderName, x.ProviderUserId }).IsUnique();
          });
      }
      
    
}
