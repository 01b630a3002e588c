/*
 * Maps five entity types onto database tables with EF Core's fluent API: one role table in the
 * auth schema and four reporting tables in the reporting schema. The static method only records
 * configuration on the ModelBuilder it is given, so it has effect only when called while the model
 * is being built. JSON-bearing properties are stored as jsonb, a PostgreSQL column type, which
 * ties this mapping to a PostgreSQL provider.
 */
using Core.Persistence.Entities.Authorization;
using Core.Persistence.Entities.Reporting;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence;

public partial class CoreDbContext : DbContext
{
    private static void ConfigureAuthorizationAndReporting(ModelBuilder modelBuilder)
    {
        #region ############## 1. Authorization: Roles ##############

        modelBuilder.Entity<CoreRoleEntity>(entity =>
        {
            entity.ToTable("roles", "auth");

            // RoleUid has no ValueGeneratedNever, unlike the reporting keys below, so EF's default
            // key-generation conventions apply to it.
            entity.HasKey(e => e.RoleUid);

            entity.Property(e => e.RoleUid)
                .HasColumnName("role_uid");

            entity.Property(e => e.RoleCode)
                .HasColumnName("role_code");

            entity.Property(e => e.DisplayName)
                .HasColumnName("display_name");

            entity.Property(e => e.Description)
                .HasColumnName("description");

            entity.Property(e => e.IsSystemRole)
                .HasColumnName("is_system_role");

            // The database rejects a second role with the same RoleCode, so such an insert fails
            // at SaveChanges.
            entity.HasIndex(e => e.RoleCode)
                .IsUnique();
        });

        #endregion

        #region ############## 2. Reporting: Report Definitions ##############

        modelBuilder.Entity<ReportDefinitionEntity>(entity =>
        {
            entity.ToTable("report_definitions", "reporting");

            entity.HasKey(e => e.ReportUid);
            // EF will not generate this key, so callers must set ReportUid before adding. An unset
            // key inserts the type's default, and a second such row collides on the primary key.
            entity.Property(e => e.ReportUid).ValueGeneratedNever();

            entity.Property(e => e.ParametersJson).HasColumnType("jsonb");
            entity.Property(e => e.QueryDefinitionJson).HasColumnType("jsonb");
            entity.Property(e => e.ScheduleJson).HasColumnType("jsonb");

            // Uniqueness is per pair: (A, "x") and (B, "x") may both exist, but a second (A, "x")
            // is rejected.
            entity.HasIndex(e => new
            {
                e.ProductArea,
                e.Key
            }).IsUnique();
        });

        #endregion

        #region ############## 3. Reporting: Report Instances ##############

        modelBuilder.Entity<ReportInstanceEntity>(entity =>
        {
            entity.ToTable("report_instances", "reporting");

            entity.HasKey(e => e.InstanceUid);
            entity.Property(e => e.InstanceUid).ValueGeneratedNever();

            entity.Property(e => e.ParametersJson).HasColumnType("jsonb");

            // This index is not unique and has TenantUid first, so it serves filters on TenantUid
            // alone or on TenantUid plus ProductArea, but not on ProductArea alone.
            entity.HasIndex(e => new
            {
                e.TenantUid,
                e.ProductArea,
                e.ReportUid
            });

            // A separate index supports time-range filters and ordering by creation time.
            entity.HasIndex(e => e.CreatedAtUtc);
        });

        #endregion

        #region ############## 4. Reporting: Analytics Events ##############

        modelBuilder.Entity<AnalyticsEventEntity>(entity =>
        {
            entity.ToTable("analytics_events", "reporting");

            entity.HasKey(e => e.EventUid);
            entity.Property(e => e.EventUid).ValueGeneratedNever();

            entity.Property(e => e.PayloadJson).HasColumnType("jsonb");

            // The same tenant-first pattern is used here, narrowed by EventType.
            entity.HasIndex(e => new
            {
                e.TenantUid,
                e.ProductArea,
                e.EventType
            });

            entity.HasIndex(e => e.EventTimestampUtc);
        });

        #endregion

        #region ############## 5. Reporting: Analytics Metrics ##############

        modelBuilder.Entity<AnalyticsMetricEntity>(entity =>
        {
            entity.ToTable("analytics_metrics", "reporting");

            entity.HasKey(e => e.MetricUid);
            entity.Property(e => e.MetricUid).ValueGeneratedNever();

            entity.Property(e => e.DimensionsJson).HasColumnType("jsonb");

            // The same tenant-first pattern is used here, narrowed by MetricKey.
            entity.HasIndex(e => new
            {
                e.TenantUid,
                e.ProductArea,
                e.MetricKey
            });

            entity.HasIndex(e => e.TimestampUtc);
        });

        #endregion
    }
}
