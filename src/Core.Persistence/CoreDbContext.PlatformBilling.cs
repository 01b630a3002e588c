/*
 * Maps two billing entities to tables in the "platform" schema. Their Guid keys must be set before
 * insert, and unique indexes limit each tenant to one subscription-state row and each provider
 * event to one processed-webhook row.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Core.Persistence.Entities;
using Core.Persistence.Entities.Platform;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace Core.Persistence;

/// <summary>
/// Core platform database context.
/// All entities live in the "platform" schema; access via IDbContextFactory&lt;CoreDbContext&gt;.
/// </summary>
public partial class CoreDbContext : DbContext
{
    // Billing entities live in the platform schema.
    private static void ConfigurePlatformBillingEntities(ModelBuilder mb)
    {
        mb.Entity<BillingSubscriptionStateEntity>(entity =>
        {
            entity.ToTable("billing_subscription_states", "platform");
            entity.HasKey(e => e.BillingSubscriptionStateUid);
            // EF never generates this key, so the caller must assign a Guid before saving.
            entity.Property(e => e.BillingSubscriptionStateUid).ValueGeneratedNever();
            // Unique index: a second row for the same tenant fails at the database on insert.
            entity.HasIndex(e => e.TenantUid).IsUnique();
            entity.HasIndex(e => new { e.ProductArea, e.UpdatedAtUtc });
        });

        mb.Entity<BillingProcessedWebhookEventEntity>(entity =>
        {
            entity.ToTable("billing_processed_webhook_events", "platform");
            entity.HasKey(e => e.BillingProcessedWebhookEventUid);
            entity.Property(e => e.BillingProcessedWebhookEventUid).ValueGeneratedNever();
            // A repeated event from the same provider cannot be recorded twice; the duplicate
            // insert violates this unique index.
            entity.HasIndex(e => new { e.Provider, e.EventId }).IsUnique();
            entity.HasIndex(e => new { e.Provider, e.ProcessedAtUtc });
        });
    }
}
