/*
 * Maps the outbox record and the four notification entities onto tables in the "outbox" and
 * "notifications" schemas, with PostgreSQL jsonb columns for their JSON payloads and metadata. The
 * DbSet properties expose the data-point, document-management and notification entities for
 * querying and saving. ConfigureOutboxAndNotifications sets table names, keys, jsonb columns and
 * indexes, and has an effect only when it is called with the context's ModelBuilder while the
 * model is built.
 */
using Core.Persistence.Entities;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence
{
    /// <summary>
    /// EF Core DbContext dedicated to the central Core module.
    /// </summary>
    public partial class CoreDbContext : DbContext
    {
        // DataPoints
        public DbSet<CoreDataPointCategoryEntity> DataPointCategories { get; set; } = null!;
        public DbSet<CoreDataPointAttributeEntity> DataPointAttributes { get; set; } = null!;

        // DocumentManagement
        public DbSet<CoreDocumentStorageProviderEntity> DocumentStorageProviders { get; set; } = null!;
        public DbSet<CoreCategoryEntity> DocumentCategories { get; set; } = null!;
        public DbSet<CoreDocumentTemplateEntity> DocumentTemplates { get; set; } = null!;

        // Notifications
        public DbSet<CoreNotificationEntity> Notifications { get; set; } = null!;
        public DbSet<CoreNotificationDeliveryEntity> NotificationDeliveries { get; set; } = null!;
        public DbSet<CoreNotificationCategoryEntity> NotificationCategories { get; set; } = null!;
        public DbSet<CoreNotificationTemplateEntity> NotificationTemplates { get; set; } = null!;

        // Outbox

        private static void ConfigureOutboxAndNotifications(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<OutboxRecordEntity>(entity =>
            {
                entity.ToTable("outbox_records", "outbox");
                entity.HasKey(e => e.OutboxUid);
                // EF Core never generates these keys, so the caller must set OutboxUid before
                // adding a record. The same applies to each key below that is marked
                // ValueGeneratedNever.
                entity.Property(e => e.OutboxUid).ValueGeneratedNever();
                entity.Property(e => e.PayloadJson).HasColumnType("jsonb");
                // Status leads this composite index, so it serves filters on Status alone or on
                // Status with a CreatedAtUtc range. It does not serve filters on CreatedAtUtc
                // alone.
                entity.HasIndex(e => new { e.Status, e.CreatedAtUtc });
                entity.HasIndex(e => new { e.TenantUid, e.ProductArea });
                entity.HasIndex(e => new { e.Channel, e.OperationType });
            });

            // ── Notifications ──────────────────────────────────────────────
            modelBuilder.Entity<CoreNotificationEntity>(entity =>
            {
                entity.ToTable("notifications", "notifications");
                entity.HasKey(e => e.NotificationUid);
                entity.Property(e => e.NotificationUid).ValueGeneratedNever();
                entity.Property(e => e.ChannelPreferencesJson).HasColumnType("jsonb");
                entity.Property(e => e.PayloadJson).HasColumnType("jsonb");
                entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.UserUid });
                entity.HasIndex(e => new { e.CategoryKey, e.CreatedAtUtc });
            });

            modelBuilder.Entity<CoreNotificationDeliveryEntity>(entity =>
            {
                entity.ToTable("notification_deliveries", "notifications");
                entity.HasKey(e => e.DeliveryUid);
                entity.Property(e => e.DeliveryUid).ValueGeneratedNever();
                entity.Property(e => e.MetadataJson).HasColumnType("jsonb");
                // Indexes the delivery's NotificationUid so that all deliveries for one
                // notification can be found without a full table scan.
                entity.HasIndex(e => e.NotificationUid);
                entity.HasIndex(e => new { e.Channel, e.Status });
            });

            modelBuilder.Entity<CoreNotificationCategoryEntity>(entity =>
            {
                entity.ToTable("notification_categories", "notifications");
                entity.HasKey(e => e.CategoryUid);
                entity.Property(e => e.CategoryUid).ValueGeneratedNever();
                entity.Property(e => e.DefaultChannelsJson).HasColumnType("jsonb");
                // The same CategoryKey may appear in several product areas, but only once within
                // each area. Saving a duplicate (ProductArea, CategoryKey) pair fails in the
                // database when changes are saved.
                entity.HasIndex(e => new { e.ProductArea, e.CategoryKey }).IsUnique();
            });

            modelBuilder.Entity<CoreNotificationTemplateEntity>(entity =>
            {
                entity.ToTable("notification_templates", "notifications");
                entity.HasKey(e => e.TemplateUid);
                entity.Property(e => e.TemplateUid).ValueGeneratedNever();
                entity.Property(e => e.MetadataJson).HasColumnType("jsonb");
                // Allows one template per tenant, product area, category and channel. A second
                // template for the same four values is rejected by the database on save.
                entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.CategoryKey, e.Channel }).IsUnique();
            });
        }
    }
}
