/*
 * Maps API key and scoped key rule entities into the "apigateway" schema and feature flag,
 * override and exposure entities into the "features" schema, and exposes settings, slug and slug
 * redirect sets. ConfigureApiGatewayAndFeatures only registers these mappings on the ModelBuilder
 * it receives, so they apply only when it runs during model building.
 */
using Core.Persistence.Entities.ApiGateway;
using Core.Persistence.Entities.Features;
using Core.Persistence.Entities.Security;
using Core.Persistence.Entities.Settings;
using Core.Persistence.Entities.UrlManagement;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence;

public partial class CoreDbContext : DbContext
{

    /// <summary>
    /// Each access calls Set&lt;T&gt;() rather than reading a stored field.
    /// </summary>
    public DbSet<SettingEntity> Settings => Set<SettingEntity>();
    public DbSet<SlugEntity> Slugs => Set<SlugEntity>();
    public DbSet<SlugRedirectEntity> SlugRedirects => Set<SlugRedirectEntity>();

    private static void ConfigureApiGatewayAndFeatures(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<ApiKeyEntity>(entity =>
        {
            entity.ToTable("api_keys", "apigateway");
            entity.HasKey(e => e.ApiKeyUid);
            entity.Property(e => e.ApiKeyUid).HasColumnName("api_key_uid");
            // This index is not unique, so lookups by hash are indexed but the database does not
            // reject duplicate hashes.
            entity.HasIndex(e => e.HashedKey);
            entity.HasIndex(e => e.TenantUid);
            // TenantUid leads this composite index, so it also serves tenant-only filters,
            // overlapping the index above.
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.KeyType, e.KeyName });
        });

        modelBuilder.Entity<ScopedApiKeyRuleEntity>(entity =>
        {
            entity.ToTable("scoped_api_key_rules", "apigateway");
            entity.HasKey(e => e.ScopeUid);
            entity.Property(e => e.ScopeUid).HasColumnName("scope_uid");
            // WithMany() names no collection on ApiKeyEntity, and deleting a key also deletes its
            // rules.
            entity.HasOne(e => e.ApiKey).WithMany().HasForeignKey(e => e.ApiKeyUid)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<FeatureFlagEntity>(entity =>
        {
            entity.ToTable("feature_flags", "features");
            entity.HasKey(e => e.FlagUid);
            // Neither EF nor the database generates this key, so callers must assign FlagUid
            // before saving.
            entity.Property(e => e.FlagUid).ValueGeneratedNever();
            entity.Property(e => e.DefaultValueJson).HasColumnType("jsonb");
            // A second flag with the same Key fails when saved.
            entity.HasIndex(e => e.Key).IsUnique();
            entity.HasIndex(e => e.KillSwitch);
        });

        modelBuilder.Entity<FeatureFlagOverrideEntity>(entity =>
        {
            entity.ToTable("feature_flag_overrides", "features");
            entity.HasKey(e => e.OverrideUid);
            entity.Property(e => e.OverrideUid).ValueGeneratedNever();
            entity.Property(e => e.ValueJson).HasColumnType("jsonb");
            // FlagUid is indexed here, but no relationship to the flag is configured.
            entity.HasIndex(e => e.FlagUid);
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.UserUid });
        });

        modelBuilder.Entity<FeatureExposureEntity>(entity =>
        {
            entity.ToTable("feature_exposures", "features");
            entity.HasKey(e => e.ExposureUid);
            entity.Property(e => e.ExposureUid).ValueGeneratedNever();
            entity.Property(e => e.MetadataJson).HasColumnType("jsonb");
            // Key then timestamp lets queries for one key's exposures over a time range use this
            // index.
            entity.HasIndex(e => new { e.FlagOrExperimentKey, e.TimestampUtc });
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea, e.UserUid });
        });
    }
}
