/*
 * Maps the automation and audit entities onto PostgreSQL tables in the automation and audit
 * schemas. ConfigureAutomation takes a ModelBuilder and, for each of five entity types, sets the
 * table and schema, a primary key the caller must assign, jsonb columns for serialized data, and
 * secondary indexes.
 */
using System.Text.Json;
using Core.Persistence.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Configuration;

namespace Core.Persistence;

/// <summary>
/// Core DbContext for automation + audit (PostgreSQL).
/// </summary>
public partial class CoreDbContext : DbContext
{
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    public CoreDbContext(DbContextOptions<CoreDbContext> options, IConfiguration configuration)
        : this(options)
    {
        _ = configuration;
    }


    /// <summary>
    /// Set is called on every access rather than held in a field, and returns the context's set for
    /// this entity type.
    /// </summary>
    public DbSet<AutomationNotificationRuleEntity> AutomationNotificationRules => Set<AutomationNotificationRuleEntity>();




    private static void ConfigureAutomation(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<AutomationEventEntity>(entity =>
        {
            entity.ToTable("automation_events", "automation");
            entity.HasKey(e => e.EventUid);
            // Neither EF nor the database generates this key, so each event needs its EventUid set
            // before it is added; two rows with the same unset value would violate the primary
            // key.
            entity.Property(e => e.EventUid).ValueGeneratedNever();
            // jsonb makes PostgreSQL parse the payload on write, so invalid JSON is rejected and
            // the column can be queried with JSON operators.
            entity.Property(e => e.PayloadJson).HasColumnType("jsonb");
            // Column order matters: filters on TenantUid, or TenantUid with ProductArea, can use
            // this index, but a filter on EventType alone cannot.
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.EventType });
            entity.HasIndex(e => e.OccurredAtUtc);
        });

        modelBuilder.Entity<AutomationNotificationRuleEntity>(entity =>
        {
            entity.ToTable("automation_notification_rules", "automation");
            entity.HasKey(e => e.RuleUid);
            entity.Property(e => e.RuleUid).ValueGeneratedNever();
            entity.Property(e => e.ConditionDsl).HasColumnType("jsonb");
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.Enabled });
        });

        modelBuilder.Entity<AutomationScheduledJobEntity>(entity =>
        {
            entity.ToTable("automation_scheduled_jobs", "automation");
            entity.HasKey(e => e.JobUid);
            entity.Property(e => e.JobUid).ValueGeneratedNever();
            entity.Property(e => e.ScheduleConfigJson).HasColumnType("jsonb");
            entity.Property(e => e.ActionsJson).HasColumnType("jsonb");
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea });
            // Equality filters on Enabled and Status leave matching rows ordered by NextRunAtUtc,
            // which suits range or ordered reads on the next run time.
            entity.HasIndex(e => new { e.Enabled, e.Status, e.NextRunAtUtc });
        });

        modelBuilder.Entity<AutomationAuditLogEntity>(entity =>
        {
            entity.ToTable("automation_audit_logs", "automation");
            entity.HasKey(e => e.AuditUid);
            entity.Property(e => e.AuditUid).ValueGeneratedNever();
            entity.Property(e => e.DetailsJson).HasColumnType("jsonb");
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.OccurredAtUtc });
            // Lookups by EventUid or JobUid without RuleUid cannot use this index's leading
            // column.
            entity.HasIndex(e => new { e.RuleUid, e.EventUid, e.JobUid });
            entity.HasIndex(e => e.Outcome);
        });

        modelBuilder.Entity<AuditLogEntity>(entity =>
        {
            entity.ToTable("audit_logs", "audit");
            entity.HasKey(e => e.AuditUid);
            entity.Property(e => e.AuditUid).ValueGeneratedNever();
            entity.Property(e => e.BeforeJson).HasColumnType("jsonb");
            entity.Property(e => e.AfterJson).HasColumnType("jsonb");
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.CreatedAtUtc });
            entity.HasIndex(e => new { e.EntityType, e.EntityUid });
        });
    }
}
