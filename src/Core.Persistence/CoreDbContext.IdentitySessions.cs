/*
 * Maps three identity entities (password reset tokens, external profiles and sessions) to tables
 * in the identity schema, setting column lengths, defaults and indexes. Sessions exposes the
 * session table as a queryable set, and the static ConfigureIdentitySessions applies the mappings
 * to the ModelBuilder it is given.
 */
using System.Linq.Expressions;
using Core.Persistence.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Core.Persistence;

public partial class CoreDbContext : DbContext
{
    public DbSet<CoreSessionEntity> Sessions => Set<CoreSessionEntity>();



    private static void ConfigureIdentitySessions(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<ExternalPasswordResetTokenEntity>(entity =>
        {
            entity.ToTable("external_password_reset_tokens", "identity");
            entity.HasKey(x => x.TokenUid);
            // The database fills the key through its uuidv7() function when a row is inserted
            // without one.
            entity.Property(x => x.TokenUid).HasDefaultValueSql("uuidv7()");
            entity.Property(x => x.ProductCode).HasMaxLength(64);
            entity.Property(x => x.Purpose).HasMaxLength(64);
            entity.Property(x => x.TokenHash).HasMaxLength(128);
            entity.Property(x => x.DeliveryAddress).HasMaxLength(320);
            entity.Property(x => x.PendingProviderKey).HasMaxLength(64);
            entity.Property(x => x.PendingProviderUserId).HasMaxLength(320);
            entity.Property(x => x.PendingProviderEmail).HasMaxLength(320);
            entity.Property(x => x.PendingProviderDisplayName).HasMaxLength(200);
            entity.Property(x => x.FailedAttemptCount).HasDefaultValue(0);
            // Makes each stored hash unique, so a lookup by hash finds at most one token, and
            // inserting a duplicate hash fails in the database.
            entity.HasIndex(x => x.TokenHash).IsUnique();
            entity.HasIndex(x => new { x.TenantUid, x.UserUid });
            entity.HasIndex(x => new { x.TenantUid, x.ExpiresAtUtc, x.UsedAtUtc });
            entity.HasIndex(x => new { x.TenantUid, x.UserUid, x.Purpose, x.UsedAtUtc });
        });

        modelBuilder.Entity<ExternalProfileEntity>(entity =>
        {
            entity.ToTable("external_profiles", "identity");
            entity.HasKey(x => x.ExternalProfileUid);
            entity.Property(x => x.ProductCode).HasMaxLength(100);
            // Stores the payload in a jsonb column with an explicit name instead of the default
            // one.
            entity.Property(x => x.ProfilePayloadJson).HasColumnName("profile_payload").HasColumnType("jsonb");
            // Allows at most one profile per user, tenant and product combination, and the
            // database rejects a duplicate.
            entity.HasIndex(x => new { x.UserUid, x.TenantUid, x.ProductCode }).IsUnique();
            entity.HasIndex(x => x.UserUid);
            entity.HasIndex(x => x.TenantUid);
            entity.HasIndex(x => x.ProductCode);
        });

        modelBuilder.Entity<CoreSessionEntity>(entity =>
        {
            entity.ToTable("sessions", "identity");
            entity.HasKey(x => x.SessionUid);
            entity.Property(x => x.ProductCode).HasMaxLength(64);
            entity.HasIndex(x => x.UserUid);
            entity.HasIndex(x => x.TenantUid);
            // An index on expiry lets range filters on ExpiresAtUtc avoid a full table scan.
            entity.HasIndex(x => x.ExpiresAtUtc);
        });
    }
}
