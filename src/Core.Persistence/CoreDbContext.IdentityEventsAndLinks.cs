/*
 * Maps four entities to PostgreSQL tables through EF Core. Events go to the identity schema with a
 * jsonb payload, and legacy user and consumer identity links get keys from the database's
 * uuidv7(). Automation rules go to the automation schema with keys the application supplies.
 */
using Core.Metrics;
using Core.Persistence.Entities;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence;

public partial class CoreDbContext : DbContext
{
    public DbSet<CoreEventEntity> Events => Set<CoreEventEntity>();

    private static void ConfigureIdentityEventsAndLinks(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<CoreEventEntity>(entity =>
        {
            entity.ToTable("events", "identity");
            entity.HasKey(e => e.EventUid);
            entity.Property(e => e.ProductCode).HasMaxLength(64);
            entity.Property(e => e.EventType).HasMaxLength(128);
            entity.Property(e => e.EventPayloadJson).HasColumnName("event_payload").HasColumnType("jsonb");
            entity.HasIndex(e => e.TenantUid);
            entity.HasIndex(e => e.UserUid);
            entity.HasIndex(e => e.EventType);
            entity.HasIndex(e => e.ProductCode);
        });

        modelBuilder.Entity<LegacyUserLinkEntity>(entity =>
        {
            entity.ToTable("legacy_user_links", "identity");
            entity.HasKey(e => e.LegacyUserLinkUid);
            // When the key is left at its CLR default, EF omits it on insert and uuidv7() in the
            // database fills it; a key set in code is sent as is.
            entity.Property(e => e.LegacyUserLinkUid).HasDefaultValueSql("uuidv7()");
            // At most one link per tenant, source area, user kind and legacy id; a duplicate
            // insert fails in the database.
            entity.HasIndex(e => new { e.TenantUid, e.SourceProductArea, e.LegacyUserKind, e.LegacyUserId })
                  .IsUnique();
            entity.HasIndex(e => new { e.TenantUid, e.PrincipalUid });
            entity.HasIndex(e => new { e.TenantUid, e.LegacyEmailAddress });
        });

        modelBuilder.Entity<ConsumerIdentityLinkEntity>(entity =>
        {
            entity.ToTable("consumer_identity_links", "identity");
            entity.HasKey(e => e.ConsumerIdentityLinkUid);
            entity.Property(e => e.ConsumerIdentityLinkUid).HasDefaultValueSql("uuidv7()");
            // Each legacy consumer id links at most once per tenant.
            entity.HasIndex(e => new { e.TenantUid, e.LegacyConsumerId })
                  .IsUnique();
            entity.HasIndex(e => new { e.TenantUid, e.PrincipalUid });
            entity.HasIndex(e => new { e.TenantUid, e.LegacyEmailAddress });
        });

        modelBuilder.Entity<AutomationRuleEntity>(entity =>
        {
            entity.ToTable("automation_rules", "automation");
            entity.HasKey(e => e.RuleUid);
            // Unlike the link tables, no key is generated, so callers must set RuleUid before
            // saving.
            entity.Property(e => e.RuleUid).ValueGeneratedNever();
            entity.Property(e => e.ConditionsJson).HasColumnType("jsonb");
            entity.Property(e => e.ActionsJson).HasColumnType("jsonb");
            // TenantUid comes first, so lookups by tenant alone, or with area and event type, can
            // use this index.
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.EventType });
            entity.HasIndex(e => e.Enabled);
        });
    }
}
