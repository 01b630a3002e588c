/*
 * Maps six entity types onto PostgreSQL tables in the messaging, webhooks, files and terminology
 * schemas by filling a ModelBuilder, so it has an effect only while the context's model is being
 * built. Each mapping sets a table and schema, a primary key that EF Core never generates, jsonb
 * columns for JSON text, and lookup or uniqueness indexes.
 */
using Core.Persistence.Entities;
using Core.Persistence.Entities.Terminology;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Logging;
using Npgsql.EntityFrameworkCore.PostgreSQL.ValueGeneration.Internal;

namespace Core.Persistence;

/// <summary>
/// Shared database context that provides access to the core database tables.
/// </summary>
public partial class CoreDbContext : DbContext
{
    private static void ConfigureWebhooksFilesAndTerminology(ModelBuilder modelBuilder)
    {
        // Configure messaging entities
        modelBuilder.Entity<CoreMessageTemplateEntity>(entity =>
        {
            entity.ToTable("message_templates", "messaging");
            entity.HasKey(e => e.TemplateUid);
            // EF Core will not generate this key, so callers must assign TemplateUid before adding
            // the entity; the other keys in this method are configured the same way.
            entity.Property(e => e.TemplateUid).ValueGeneratedNever();
            // Only one template may exist per Key within a tenant and product area; saving a
            // second row with the same triple fails in the database.
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.Key }).IsUnique();
        });

        // Configure webhook entities
        modelBuilder.Entity<WebhookConfigEntity>(entity =>
        {
            entity.ToTable("webhook_configs", "webhooks");
            entity.HasKey(e => e.WebhookConfigUid);
            entity.Property(e => e.WebhookConfigUid).ValueGeneratedNever();
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.Key }).IsUnique();
            entity.HasIndex(e => e.Enabled);
        });

        modelBuilder.Entity<InboundWebhookEventEntity>(entity =>
        {
            entity.ToTable("inbound_webhook_events", "webhooks");
            entity.HasKey(e => e.EventUid);
            entity.Property(e => e.EventUid).ValueGeneratedNever();
            // The jsonb type makes PostgreSQL parse the payload on write, so text that isn't valid
            // JSON is rejected.
            entity.Property(e => e.PayloadJson).HasColumnType("jsonb");
            entity.HasIndex(e => new { e.Provider, e.EventType });
            // Column order lets queries filtering by TenantUid, or by TenantUid and ProductArea,
            // use this index with rows ordered by ReceivedAtUtc.
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.ReceivedAtUtc });
        });

        modelBuilder.Entity<CoreFileEntity>(entity =>
        {
            entity.ToTable("files", "files");
            entity.HasKey(e => e.FileUid);
            entity.Property(e => e.FileUid).ValueGeneratedNever();
            entity.Property(e => e.MetadataJson).HasColumnType("jsonb");
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.CreatedAtUtc });
            entity.HasIndex(e => e.StoragePath).IsUnique();
            // This index is not unique, so several files with identical content may share a
            // checksum and can be found through it.
            entity.HasIndex(e => e.ChecksumSha256);
        });

        modelBuilder.Entity<CoreFileVariantEntity>(entity =>
        {
            entity.ToTable("file_variants", "files");
            entity.HasKey(e => e.VariantUid);
            entity.Property(e => e.VariantUid).ValueGeneratedNever();
            entity.HasIndex(e => new { e.FileUid, e.VariantKey }).IsUnique();
            entity.HasIndex(e => e.VariantType);
        });

        // Configure terminology entities
        modelBuilder.Entity<CanonicalTermEntity>(entity =>
        {
            entity.ToTable("canonical_terms", "terminology");
            entity.HasKey(e => e.CanonicalTermUid);
            entity.Property(e => e.CanonicalTermUid).ValueGeneratedNever();
            entity.Property(e => e.DefaultSynonymsJson).HasColumnType("jsonb");
            // The unique key has no tenant column, so each CanonicalKey may appear once per
            // ProductArea across the whole table.
            entity.HasIndex(e => new { e.ProductArea, e.CanonicalKey }).IsUnique();
        });
    }
}
