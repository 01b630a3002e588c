/*
 * Maps five notification and messaging entity types to tables in the "notifications" and
 * "messaging" schemas, setting their keys, jsonb columns and indexes. The method is static and
 * only changes the model builder passed to it.
 */
using Core.Persistence.Entities;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence;

/// <summary>
/// Shared Entity Framework Core <see cref="DbContext"/> for the Core.* framework modules.
/// </summary>
public partial class CoreDbContext : DbContext
{
    private static void ConfigureNotificationsAndMessaging(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<CoreInAppNotificationEntity>(entity =>
        {
            entity.ToTable("in_app_notifications", "notifications");
            entity.HasKey(e => e.InAppNotificationUid);
            // Key values are never generated by the database, so code must assign each key before
            // the row is saved.
            entity.Property(e => e.InAppNotificationUid).ValueGeneratedNever();
            // Column order matters: lookups filtered by user, tenant and product area can use this
            // index, with CreatedAtUtc last so results within that set can be ordered by time.
            entity.HasIndex(e => new { e.UserUid, e.TenantUid, e.ProductArea, e.CreatedAtUtc });
            entity.HasIndex(e => e.IsRead);
        });

        modelBuilder.Entity<CoreNotificationPreferencesEntity>(entity =>
        {
            entity.ToTable("notification_preferences", "notifications");
            entity.HasKey(e => e.PreferencesUid);
            entity.Property(e => e.PreferencesUid).ValueGeneratedNever();
            // These properties are stored as jsonb columns rather than plain text, so the database
            // holds them as structured JSON.
            entity.Property(e => e.ChannelPreferencesJson).HasColumnType("jsonb");
            entity.Property(e => e.CategoryPreferencesJson).HasColumnType("jsonb");
            entity.Property(e => e.QuietHoursJson).HasColumnType("jsonb");
            entity.Property(e => e.DeviceTokensJson).HasColumnType("jsonb");
            // Allows at most one preferences row per user, tenant and product area; saving a
            // second one fails with a database error.
            entity.HasIndex(e => new { e.UserUid, e.TenantUid, e.ProductArea }).IsUnique();
        });

        modelBuilder.Entity<CoreNotificationScheduleEntity>(entity =>
        {
            entity.ToTable("notification_schedules", "notifications");
            entity.HasKey(e => e.ScheduleUid);
            entity.Property(e => e.ScheduleUid).ValueGeneratedNever();
            // Status comes first, so a lookup for schedules in one status can range over
            // ExecuteAtUtc within it.
            entity.HasIndex(e => new { e.Status, e.ExecuteAtUtc });
        });

        modelBuilder.Entity<CorePushRegistrationEntity>(entity =>
        {
            entity.ToTable("push_registrations", "notifications");
            entity.HasKey(e => e.PushRegistrationUid);
            entity.Property(e => e.PushRegistrationUid).ValueGeneratedNever();
            entity.HasIndex(e => new { e.TenantUid, e.UserUid });
            entity.HasIndex(e => new { e.AppIdentifier, e.Platform });
        });

        modelBuilder.Entity<CoreMessageEntity>(entity =>
        {
            entity.ToTable("messages", "messaging");
            entity.HasKey(e => e.MessageUid);
            entity.Property(e => e.MessageUid).ValueGeneratedNever();
            entity.Property(e => e.TemplateVariablesJson).HasColumnType("jsonb");
            entity.Property(e => e.MetadataJson).HasColumnType("jsonb");
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.CreatedAtUtc });
            entity.HasIndex(e => e.Channel);
        });
    }
}
