/*
 * Builds the Entity Framework Core model for CoreDbContext in a single private static method, so
 * only code inside CoreDbContext can run it. The method first calls ApplySnakeCaseConvention on
 * the builder. It then configures each entity type in its own block. Each block marks string
 * columns as required (NOT NULL) and gives them length limits. It also declares unique indexes,
 * which enforce one-row-per-key rules, and non-unique composite indexes, which support lookups.
 * All of this changes the ModelBuilder that is passed in and returns nothing, so the entity blocks
 * can run in any order unless two blocks configure the same facet.
 */
using Core.Persistence.Entities;
using Core.Persistence.Entities.ApiGateway;
using Core.Persistence.Entities.Authorization;
using Core.Persistence.Entities.Config;
using Core.Persistence.Entities.Features;
using Core.Persistence.Entities.Identity;
using Core.Persistence.Entities.Localization;
using Core.Persistence.Entities.Jobs;
using Core.Persistence.Entities.Platform;
using Core.Persistence.Entities.Reporting;
using Core.Persistence.Entities.Terminology;
using Core.Persistence.Entities.Versioning;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence
{
    public partial class CoreDbContext : DbContext
    {
        /// <summary>
        /// Each modelBuilder.Entity&lt;T&gt; call adds entity type T to the model, or reuses it if
        /// it is already there, and then applies the lambda's settings to it. If another
        /// Entity&lt;T&gt; call for the same facet runs later, the later value replaces the earlier
        /// one.
        /// </summary>
        private static void ConfigureSnakeCaseModel(ModelBuilder modelBuilder)
        {
            // Runs before every entity block below. Settings that those blocks apply to the same
            // table, column or index are therefore layered on top of whatever this call
            // configured.
            modelBuilder.ApplySnakeCaseConvention();

            modelBuilder.Entity<TenantEntity>(entity =>
            {
                // Two separate unique indexes. A second tenant row with an existing
                // LegacyTenantGuid, or with an existing Slug, fails on insert with a
                // unique-constraint error from the database.
                entity.HasIndex(e => e.LegacyTenantGuid).IsUnique();
                entity.HasIndex(e => e.Slug).IsUnique();
                // EF Core does not check HasMaxLength before saving. A StatusCode longer than 32
                // characters therefore fails at the database on SaveChanges; EF Core does not trim
                // it.
                entity.Property(e => e.StatusCode).IsRequired().HasMaxLength(32);
                entity.Property(e => e.TimezoneId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.LocaleKey).IsRequired().HasMaxLength(32);
                entity.Property(e => e.CurrencyCode).IsRequired().HasMaxLength(8);
            });

            modelBuilder.Entity<IdentityUserEntity>(entity =>
            {
                // The table name is fixed explicitly here, so this entity maps to
                // core_legacy_identity_users whatever name the model would otherwise give it.
                entity.ToTable("core_legacy_identity_users");
                // Email is unique across the whole table and is not scoped by tenant. Whether two
                // addresses that differ only in letter case collide depends on the database
                // collation.
                entity.HasIndex(e => e.Email).IsUnique();

                // The hash and salt are NOT NULL but have no HasMaxLength. They therefore map to
                // the provider's unbounded string type, unlike the 512-character limits on the
                // newer user table.
                entity.Property(e => e.PasswordHash).IsRequired();
                entity.Property(e => e.PasswordSalt).IsRequired();
                entity.Property(e => e.Email).IsRequired().HasMaxLength(256);
                entity.Property(e => e.Role).IsRequired().HasMaxLength(64);
            });

            modelBuilder.Entity<CoreIdentityUserEntity>(entity =>
            {
                // The newer user table allows emails up to 320 characters, while the legacy table
                // allows 256. A value copied from this table into the legacy one must therefore
                // fit in 256 characters.
                entity.HasIndex(e => e.Email).IsUnique();
                entity.HasIndex(e => e.LegacyUserGuid).IsUnique();
                // In a composite index the leading column comes first. This index serves filters
                // on PlatformRole alone or on PlatformRole plus StatusCode, but not on StatusCode
                // alone.
                entity.HasIndex(e => new { e.PlatformRole, e.StatusCode });
                entity.Property(e => e.Email).IsRequired().HasMaxLength(320);
                entity.Property(e => e.PasswordHash).IsRequired().HasMaxLength(512);
                entity.Property(e => e.PasswordSalt).IsRequired().HasMaxLength(512);
                entity.Property(e => e.PlatformRole).IsRequired().HasMaxLength(64);
                entity.Property(e => e.StatusCode).IsRequired().HasMaxLength(32);
                entity.Property(e => e.DisplayName).HasMaxLength(256);
                entity.Property(e => e.FirstName).HasMaxLength(128);
                entity.Property(e => e.LastName).HasMaxLength(128);
            });

            modelBuilder.Entity<CoreIdentityMembershipEntity>(entity =>
            {
                // Allows at most one membership row per tenant and user pair. A second insert for
                // the same TenantId and UserId fails, even if its RoleCode or ScopeType differs.
                entity.HasIndex(e => new { e.TenantId, e.UserId }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.RoleCode });
                // Leads with UserId, so a query for one user's memberships across all tenants,
                // optionally filtered by status, can use this index.
                entity.HasIndex(e => new { e.UserId, e.StatusCode });
                entity.Property(e => e.RoleCode).IsRequired().HasMaxLength(64);
                entity.Property(e => e.StatusCode).IsRequired().HasMaxLength(32);
                entity.Property(e => e.MemberType).IsRequired().HasMaxLength(32);
                entity.Property(e => e.LegacyMemberGuid).HasMaxLength(64);
                entity.Property(e => e.ScopeType).IsRequired().HasMaxLength(32);
                // ScopeSelector has no IsRequired, unlike ScopeType, so the column's nullability
                // comes from the property's declared type.
                entity.Property(e => e.ScopeSelector).HasMaxLength(256);
            });

            modelBuilder.Entity<CoreIdentityRoleEntity>(entity =>
            {
                // TenantId is not part of this unique index. A given RoleScope and RoleCode pair
                // can therefore exist only once in the whole table, not once per tenant.
                entity.HasIndex(e => new { e.RoleScope, e.RoleCode }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.StatusCode });
                entity.Property(e => e.RoleScope).IsRequired().HasMaxLength(32);
                entity.Property(e => e.RoleCode).IsRequired().HasMaxLength(64);
                entity.Property(e => e.DisplayName).IsRequired().HasMaxLength(128);
                entity.Property(e => e.RoleClassification).HasMaxLength(32);
                entity.Property(e => e.StatusCode).IsRequired().HasMaxLength(32);
                entity.Property(e => e.LegacyRoleSource).IsRequired().HasMaxLength(32);
            });

            modelBuilder.Entity<CoreIdentityPermissionEntity>(entity =>
            {
                // Same shape as the role rule above: PermissionKey is unique within a RoleScope
                // across all tenants, and the second index serves per-tenant listings by status.
                entity.HasIndex(e => new { e.RoleScope, e.PermissionKey }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.StatusCode });
                entity.Property(e => e.RoleScope).IsRequired().HasMaxLength(32);
                entity.Property(e => e.PermissionKey).IsRequired().HasMaxLength(128);
                entity.Property(e => e.DisplayName).IsRequired().HasMaxLength(128);
                entity.Property(e => e.RiskLevel).HasMaxLength(32);
                entity.Property(e => e.StatusCode).IsRequired().HasMaxLength(32);
                entity.Property(e => e.LegacyRoleSource).IsRequired().HasMaxLength(32);
            });

            modelBuilder.Entity<UserAuthProviderEntity>(entity =>
            {
                // One link per user, provider and provider-side id. The same external account can
                // still be linked to a different PlatformUserId, because all three columns make up
                // the key.
                entity.HasIndex(x => new { x.PlatformUserId, x.Provider, x.ProviderUserId }).IsUnique();
                entity.Property(x => x.Provider).IsRequired().HasMaxLength(64);
                entity.Property(x => x.ProviderUserId).IsRequired().HasMaxLength(512);
            });

            modelBuilder.Entity<ExternalPasswordResetTokenEntity>(entity =>
            {
                // Declaring Selector an alternate key gives it a unique constraint. EF Core also
                // treats it as a key, so it cannot be null and cannot be changed on a tracked
                // entity after insert.
                entity.HasAlternateKey(x => x.Selector);
                entity.Property(x => x.Selector).IsRequired().HasMaxLength(86);
                entity.Property(x => x.VerifierHash).IsRequired().HasMaxLength(512);
                entity.Property(x => x.Provider).IsRequired().HasMaxLength(64);
                entity.Property(x => x.ConsumedAt).HasMaxLength(16);
                // Looks up tokens by provider and email address.
                entity.HasIndex(x => new { x.Provider, x.Email });
                // Leads with PlatformUserId and Provider, then ExpiresAt and ConsumedAt, so a
                // search for one user's tokens at one provider can narrow by expiry and
                // consumption within the index.
                entity.HasIndex(x => new { x.PlatformUserId, x.Provider, x.ExpiresAt, x.ConsumedAt });
            });

            modelBuilder.Entity<ExternalProfileEntity>(entity =>
            {
                // Each EntityKey, Provider and ProviderId combination maps to one profile row. The
                // same ProviderId under a different EntityKey is allowed.
                entity.HasIndex(e => new { e.EntityKey, e.Provider, e.ProviderId }).IsUnique();
                entity.Property(e => e.EntityKey).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Provider).IsRequired().HasMaxLength(64);
                entity.Property(e => e.ProviderId).IsRequired().HasMaxLength(256);
            });

            modelBuilder.Entity<CoreSessionEntity>(entity =>
            {
                entity.Property(x => x.SessionToken).IsRequired().HasMaxLength(256);
                // SessionToken is unique, so a lookup by token returns at most one session row,
                // and inserting a token that already exists fails.
                entity.HasIndex(x => x.SessionToken).IsUnique();
                // Serves a query for one user's sessions filtered on RevokedAt and then ExpiresAt,
                // such as a listing of sessions that are not revoked and not expired.
                entity.HasIndex(x => new { x.PlatformUserId, x.RevokedAt, x.ExpiresAt });
            });

            modelBuilder.Entity<CoreEventEntity>(entity =>
            {
                entity.Property(x => x.EventType).IsRequired().HasMaxLength(128);
                entity.Property(x => x.EntityKey).IsRequired().HasMaxLength(128);
                entity.Property(x => x.Provider).HasMaxLength(64);
                // Supports reading events of one EventType over a CreatedAt range. A query on
                // CreatedAt alone cannot use the leading column.
                entity.HasIndex(x => new { x.EventType, x.CreatedAt });
            });

            modelBuilder.Entity<LegacyUserLinkEntity>(entity =>
            {
                // The pair LegacyUserGuid plus PlatformUserId is unique. One legacy guid can still
                // link to several platform users, as long as each pair differs.
                entity.HasIndex(e => new { e.LegacyUserGuid, e.PlatformUserId }).IsUnique();
                entity.HasIndex(e => new { e.Email, e.PlatformUserId });
                entity.Property(e => e.Email).HasMaxLength(320);
                entity.Property(e => e.Source).IsRequired().HasMaxLength(64);
            });

            modelBuilder.Entity<ConsumerIdentityLinkEntity>(entity =>
            {
                // The uniqueness covers all three ids together. A repeated triple fails, but any
                // change in one of the three is accepted as a new row.
                entity.HasIndex(e => new { e.LegacyMemberGuid, e.PlatformConsumerUserId, e.PlatformConsumerMembershipId }).IsUnique();
                entity.HasIndex(e => new { e.PlatformConsumerMembershipId, e.MatchMethod });
                entity.Property(e => e.MatchMethod).IsRequired().HasMaxLength(64);
                entity.Property(e => e.Source).IsRequired().HasMaxLength(64);
            });

            modelBuilder.Entity<AutomationRuleEntity>(entity =>
            {
                // A tenant can have at most one rule per RuleCode and TriggerType. The same
                // RuleCode under another trigger is a separate row.
                entity.HasIndex(e => new { e.TenantId, e.RuleCode, e.TriggerType }).IsUnique();
                entity.Property(e => e.RuleCode).IsRequired().HasMaxLength(128);
                entity.Property(e => e.TriggerType).IsRequired().HasMaxLength(128);
            });

            modelBuilder.Entity<AutomationEventEntity>(entity =>
            {
                // Two lookup paths. One follows a trigger type through time; the other finds every
                // event for one entity, by EntityRef and then EntityId.
                entity.HasIndex(e => new { e.TriggerType, e.EventTimestamp });
                entity.HasIndex(e => new { e.EntityRef, e.EntityId });
                entity.Property(e => e.TriggerType).IsRequired().HasMaxLength(128);
                entity.Property(e => e.EntityRef).IsRequired().HasMaxLength(128);
                entity.Property(e => e.SourceApp).IsRequired().HasMaxLength(64);
            });

            modelBuilder.Entity<AutomationScheduledJobEntity>(entity =>
            {
                // Blocks scheduling the same rule for the same entity at exactly the same
                // ExecuteAt twice in one tenant. A second job whose ExecuteAt differs by even one
                // tick is accepted.
                entity.HasIndex(e => new { e.TenantId, e.RuleCode, e.EntityRef, e.EntityId, e.ExecuteAt }).IsUnique();
                entity.HasIndex(e => e.Status);
                // Standalone indexes on Status and on ExecuteAt let a poller filter on either
                // column without knowing tenant or rule.
                entity.HasIndex(e => e.ExecuteAt);
                entity.Property(e => e.TriggerType).IsRequired().HasMaxLength(128);
                entity.Property(e => e.EntityRef).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(64);
            });

            modelBuilder.Entity<AutomationAuditLogEntity>(entity =>
            {
                entity.HasIndex(e => new { e.TenantId, e.CreatedAt });
                // Leads with EmailTriggered and then Success, for counts or listings of entries by
                // whether an email fired and whether it succeeded.
                entity.HasIndex(e => new { e.EmailTriggered, e.Success });
                entity.Property(e => e.Message).IsRequired().HasMaxLength(512);
            });

            modelBuilder.Entity<AuditLogEntity>(entity =>
            {
                // Timestamp leads this index, so it serves time-range scans that may then narrow
                // by entity. A lookup by EntityType and EntityId without a time bound cannot use
                // its prefix.
                entity.HasIndex(e => new { e.Timestamp, e.EntityType, e.EntityId });
                // Each single-column index serves an exact-match lookup on that one field, such as
                // all audit rows that share a CorrelationId or TraceId.
                entity.HasIndex(e => e.CorrelationId);
                entity.HasIndex(e => e.TraceId);
                entity.HasIndex(e => e.ActorProductId);
                entity.HasIndex(e => e.RequestingSourceProductId);
                entity.HasIndex(e => e.NotificationType);
                // Only Action, EntityType and EntityId are NOT NULL. Every other string column
                // here is only length-bounded, so its nullability follows its property type.
                entity.Property(e => e.Action).IsRequired().HasMaxLength(128);
                entity.Property(e => e.EntityType).IsRequired().HasMaxLength(64);
                entity.Property(e => e.EntityId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.CorrelationId).HasMaxLength(128);
                entity.Property(e => e.TraceId).HasMaxLength(128);
                entity.Property(e => e.ActorProductId).HasMaxLength(128);
                entity.Property(e => e.ActorKeyId).HasMaxLength(128);
                entity.Property(e => e.RequestingSourceProductId).HasMaxLength(128);
                entity.Property(e => e.RequestedAction).HasMaxLength(128);
                entity.Property(e => e.NotificationType).HasMaxLength(128);
                entity.Property(e => e.SourceDomain).HasMaxLength(128);
                entity.Property(e => e.TargetDomain).HasMaxLength(128);
                entity.Property(e => e.DynamicOptionKey).HasMaxLength(128);
            });

            modelBuilder.Entity<OutboxRecordEntity>(entity =>
            {
                // Serves reading one Source's records by IsProcessed in CreatedAt order. The
                // second index finds records by IsProcessed ordered by WillBePublishedAt, for
                // dispatch by due time.
                entity.HasIndex(e => new { e.Source, e.IsProcessed, e.CreatedAt });
                entity.HasIndex(e => new { e.IsProcessed, e.WillBePublishedAt });
                entity.Property(e => e.Source).IsRequired().HasMaxLength(128);
                entity.Property(e => e.TypeName).IsRequired().HasMaxLength(256);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(32);
            });

            modelBuilder.Entity<CoreNotificationDeliveryEntity>(entity =>
            {
                // Leads with TenantId, Status and CreatedAt, for per-tenant delivery listings
                // filtered by status in time order. RecipientAddress has its own index for lookups
                // by address.
                entity.HasIndex(e => new { e.TenantId, e.Status, e.CreatedAt });
                entity.HasIndex(e => e.RecipientAddress);
                entity.Property(e => e.Channel).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(32);
                entity.Property(e => e.RecipientAddress).IsRequired().HasMaxLength(320);
                entity.Property(e => e.Subject).HasMaxLength(512);
                entity.Property(e => e.ProviderName).HasMaxLength(64);
                entity.Property(e => e.ProviderMessageId).HasMaxLength(256);
                entity.Property(e => e.FailureReason).HasMaxLength(1024);
                entity.Property(e => e.TraceId).HasMaxLength(128);
            });

            modelBuilder.Entity<CoreNotificationEntity>(entity =>
            {
                entity.Property(e => e.CategoryId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Channel).IsRequired().HasMaxLength(32);
                entity.Property(e => e.RecipientUserId).HasMaxLength(128);
                entity.Property(e => e.RecipientEmail).HasMaxLength(320);
                entity.Property(e => e.RecipientPhone).HasMaxLength(64);
                entity.Property(e => e.Subject).HasMaxLength(512);
                // RenderedContent is NOT NULL but has no length limit, so it maps to the
                // provider's unbounded string type.
                entity.Property(e => e.RenderedContent).IsRequired();
                entity.Property(e => e.Locale).HasMaxLength(32);
                entity.Property(e => e.CorrelationId).HasMaxLength(128);
                entity.Property(e => e.IdempotencyKey).IsRequired().HasMaxLength(128);
                entity.Property(e => e.StatusCode).IsRequired().HasMaxLength(32);
                // These Property calls add no facets. The timestamp and counter columns keep the
                // mapping that follows from their CLR types.
                entity.Property(e => e.ScheduledAt);
                entity.Property(e => e.SentAt);
                entity.Property(e => e.DeliveredAt);
                entity.Property(e => e.FailedAt);
                entity.Property(e => e.FailureReason).HasMaxLength(1024);
                entity.Property(e => e.RetryCount);
                entity.Property(e => e.LastRetryAt);
                entity.HasIndex(e => new { e.TenantId, e.StatusCode, e.CreatedAt });
                // IdempotencyKey is unique across the whole table, not per tenant. A second
                // notification with the same key fails at insert, even from a different tenant.
                entity.HasIndex(e => e.IdempotencyKey).IsUnique();
                // Serves listing one recipient's notifications in a tenant by status. The index
                // includes RecipientUserId even though that column is optional.
                entity.HasIndex(e => new { e.TenantId, e.RecipientUserId, e.StatusCode });
            });

            modelBuilder.Entity<CoreNotificationCategoryEntity>(entity =>
            {
                // A CategoryKey can appear once per tenant.
                entity.HasIndex(e => new { e.TenantId, e.CategoryKey }).IsUnique();
                entity.Property(e => e.CategoryKey).IsRequired().HasMaxLength(128);
                entity.Property(e => e.DisplayName).IsRequired().HasMaxLength(256);
                entity.Property(e => e.DefaultChannel).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Channel).IsRequired().HasMaxLength(32);
                entity.Property(e => e.IsSensitive);
                entity.Property(e => e.IsUserConfigurable);
            });

            modelBuilder.Entity<CoreNotificationTemplateEntity>(entity =>
            {
                // One template per tenant, channel, key and locale. For example, key "welcome" in
                // "en-US" and in "fr-FR" are two allowed rows, while a second "en-US" row fails.
                entity.HasIndex(e => new { e.TenantId, e.Channel, e.TemplateKey, e.Locale }).IsUnique();
                entity.Property(e => e.TemplateKey).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Locale).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Subject).HasMaxLength(512);
                entity.Property(e => e.Body).IsRequired();
                entity.Property(e => e.Format).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Source).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Channel).IsRequired().HasMaxLength(32);
                entity.Property(e => e.IsEnabled);
            });

            modelBuilder.Entity<CoreInAppNotificationEntity>(entity =>
            {
                // Orders by CreatedAt after tenant, recipient and status, which serves inbox-style
                // reads of one user's items by status, newest or oldest first. NotificationId has
                // its own index.
                entity.HasIndex(e => new { e.TenantId, e.RecipientUserId, e.Status, e.CreatedAt });
                entity.HasIndex(e => e.NotificationId);
                entity.Property(e => e.RecipientUserId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Title).IsRequired().HasMaxLength(512);
                entity.Property(e => e.Body).IsRequired();
                entity.Property(e => e.Category).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(32);
            });

            modelBuilder.Entity<CoreNotificationPreferencesEntity>(entity =>
            {
                // A recipient has at most one preferences row per tenant, Scope and ScopeKey.
                // PreferenceJson is required but unbounded.
                entity.HasIndex(e => new { e.TenantId, e.RecipientUserId, e.Scope, e.ScopeKey }).IsUnique();
                entity.Property(e => e.RecipientUserId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Scope).IsRequired().HasMaxLength(32);
                entity.Property(e => e.ScopeKey).IsRequired().HasMaxLength(128);
                entity.Property(e => e.PreferenceJson).IsRequired();
            });

            modelBuilder.Entity<CoreNotificationScheduleEntity>(entity =>
            {
                entity.Property(e => e.NotificationId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.ScheduledAt);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(32);
                entity.Property(e => e.RetryCount);
                entity.Property(e => e.LastAttemptAt);
                entity.Property(e => e.FailureReason).HasMaxLength(1024);
                // Serves a scan for one tenant's schedules in a given Status ordered by
                // ScheduledAt.
                entity.HasIndex(e => new { e.TenantId, e.Status, e.ScheduledAt });
            });

            modelBuilder.Entity<CorePushRegistrationEntity>(entity =>
            {
                entity.Property(e => e.UserId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.DeviceToken).IsRequired().HasMaxLength(4096);
                entity.Property(e => e.Platform).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Provider).IsRequired().HasMaxLength(64);
                entity.Property(e => e.IsActive);
                entity.Property(e => e.RegisteredAt);
                entity.Property(e => e.UnregisteredAt);
                entity.Property(e => e.LastUsedAt);
                entity.HasIndex(e => new { e.TenantId, e.UserId, e.IsActive });
                // The same device token registered with the same provider can exist only once per
                // tenant. A second registration of that token must update the existing row rather
                // than insert a new one.
                entity.HasIndex(e => new { e.TenantId, e.DeviceToken, e.Provider }).IsUnique();
            });

            modelBuilder.Entity<CoreMessageEntity>(entity =>
            {
                // Every index here leads with TenantId, and each insert or status update must
                // maintain all six, so adding another index adds write cost to every message.
                entity.HasIndex(e => new { e.TenantId, e.CreatedAt });
                entity.HasIndex(e => new { e.TenantId, e.ChannelType, e.StatusCode, e.CreatedAt });
                // Reads one recipient's messages by recipient type and id, then status, in
                // CreatedAt order. Index 334 adds ChannelType after TenantId for the same read
                // limited to one channel.
                entity.HasIndex(e => new { e.TenantId, e.RecipientType, e.RecipientId, e.StatusCode, e.CreatedAt });
                entity.HasIndex(e => new { e.TenantId, e.SourceProductCode, e.SourceEntityType, e.SourceEntityId, e.CreatedAt });
                entity.HasIndex(e => new { e.TenantId, e.ChannelType, e.RecipientType, e.RecipientId, e.StatusCode, e.CreatedAt });
                entity.HasIndex(e => new { e.TenantId, e.TemplateCode, e.CreatedAt });
                entity.Property(x => x.ChannelType).IsRequired().HasMaxLength(32);
                entity.Property(x => x.RecipientType).IsRequired().HasMaxLength(32);
                entity.Property(x => x.RecipientId).IsRequired().HasMaxLength(128);
                entity.Property(x => x.DestinationAddress).HasMaxLength(512);
                entity.Property(x => x.SourceProductCode).IsRequired().HasMaxLength(128);
                entity.Property(x => x.SourceEntityType).IsRequired().HasMaxLength(64);
                entity.Property(x => x.SourceEntityId).IsRequired().HasMaxLength(128);
                entity.Property(x => x.TemplateCode).HasMaxLength(128);
                entity.Property(x => x.SubjectLine).HasMaxLength(512);
                entity.Property(x => x.BodyContent).IsRequired();
                entity.Property(x => x.StatusCode).IsRequired().HasMaxLength(32);
                entity.Property(x => x.ProviderName).HasMaxLength(64);
                entity.Property(x => x.ProviderMessageId).HasMaxLength(256);
                entity.Property(x => x.ProviderStatus).HasMaxLength(64);
                entity.Property(x => x.CorrelationId).HasMaxLength(128);
                entity.Property(x => x.ErrorSummary).HasMaxLength(1024);
                // Description is NOT NULL, so every message insert must supply a value of at most
                // 256 characters.
                entity.Property(x => x.Description).IsRequired().HasMaxLength(256);
            });

            modelBuilder.Entity<CoreMessageTemplateEntity>(entity =>
            {
                // Same key rule as the notification templates: unique per tenant, channel,
                // template key and locale.
                entity.HasIndex(e => new { e.TenantId, e.Channel, e.TemplateKey, e.Locale }).IsUnique();
                entity.Property(x => x.Channel).IsRequired().HasMaxLength(32);
                entity.Property(x => x.TemplateKey).IsRequired().HasMaxLength(128);
                entity.Property(x => x.Locale).IsRequired().HasMaxLength(32);
                entity.Property(x => x.Subject).HasMaxLength(512);
                entity.Property(x => x.Body).IsRequired();
                entity.Property(x => x.Format).IsRequired().HasMaxLength(32);
                entity.Property(x => x.Source).IsRequired().HasMaxLength(32);
                entity.Property(x => x.Status).IsRequired().HasMaxLength(32);
                entity.Property(x => x.Description).IsRequired().HasMaxLength(256);
            });

            modelBuilder.Entity<WebhookConfigEntity>(entity =>
            {
                // Only TenantId is indexed, so this serves listing a tenant's webhook
                // configurations. Name carries no unique constraint here.
                entity.HasIndex(e => e.TenantId);
                entity.Property(x => x.Name).IsRequired().HasMaxLength(256);
                entity.Property(x => x.Url).IsRequired().HasMaxLength(2048);
                entity.Property(x => x.HttpMethod).IsRequired().HasMaxLength(16);
                entity.Property(x => x.Description).IsRequired().HasMaxLength(256);
            });

            modelBuilder.Entity<InboundWebhookEventEntity>(entity =>
            {
                entity.HasIndex(e => new { e.TenantId, e.CreatedAt });
                // Three time-ordered paths per tenant: all events, events by IngestionStatus, and
                // events for one WebhookConfigId.
                entity.HasIndex(e => new { e.TenantId, e.IngestionStatus, e.CreatedAt });
                entity.HasIndex(e => new { e.TenantId, e.WebhookConfigId, e.CreatedAt });
                // WebhookConfigId is stored here as a required string of up to 128 characters.
                entity.Property(x => x.WebhookConfigId).IsRequired().HasMaxLength(128);
                entity.Property(x => x.WebhookName).IsRequired().HasMaxLength(256);
                entity.Property(x => x.HttpMethod).IsRequired().HasMaxLength(16);
                entity.Property(x => x.ContentType).HasMaxLength(128);
            });

            modelBuilder.Entity<CoreFileEntity>(entity =>
            {
                entity.HasIndex(e => new { e.TenantId, e.CreatedAt });
                // Serves listing the files of one owner in a tenant, by OwnerType and then
                // OwnerId, in upload-time order.
                entity.HasIndex(e => new { e.TenantId, e.OwnerType, e.OwnerId, e.CreatedAt });
                entity.Property(x => x.OwnerType).IsRequired().HasMaxLength(64);
                entity.Property(x => x.OwnerId).IsRequired().HasMaxLength(128);
                entity.Property(x => x.FileName).IsRequired().HasMaxLength(512);
                entity.Property(x => x.ContentType).HasMaxLength(128);
                entity.Property(x => x.StorageLocation).IsRequired().HasMaxLength(1024);
                entity.Property(x => x.StorageProvider).IsRequired().HasMaxLength(64);
                entity.Property(x => x.UploadUrl).HasMaxLength(2048);
                entity.Property(x => x.UploadExpiresAt);
                entity.Property(x => x.AuthorizationStartedAt);
                entity.Property(x => x.StoredObjectEtag).HasMaxLength(128);
                // ScanStatus is NOT NULL, so a file row needs a status from insert onward.
                // ScanVerdict and ScanResultReference may be absent, depending on their property
                // types.
                entity.Property(x => x.ScanStatus).IsRequired().HasMaxLength(32);
                entity.Property(x => x.ScanVerdict).HasMaxLength(32);
                entity.Property(x => x.ScanRequestedAt);
                entity.Property(x => x.ScanCompletedAt);
                entity.Property(x => x.ScanResultReference).HasMaxLength(256);
                entity.Property(x => x.LifecycleState).HasMaxLength(32);
                entity.Property(x => x.Description).HasMaxLength(256);
            });

            modelBuilder.Entity<CoreFileVariantEntity>(entity =>
            {
                // Finds the variants of one file in a tenant by VariantKind, in CreatedAt order.
                entity.HasIndex(e => new { e.TenantId, e.FileEntityId, e.VariantKind, e.CreatedAt });
                entity.Property(x => x.VariantKind).IsRequired().HasMaxLength(64);
                entity.Property(x => x.StorageLocation).IsRequired().HasMaxLength(1024);
                entity.Property(x => x.StorageProvider).IsRequired().HasMaxLength(64);
                entity.Property(x => x.ContentType).HasMaxLength(128);
            });

            modelBuilder.Entity<CanonicalTermEntity>(entity =>
            {
                entity.Property(e => e.Key).IsRequired().HasMaxLength(128);
                entity.Property(e => e.DefaultValue).IsRequired().HasMaxLength(256);
                entity.Property(e => e.Description).HasMaxLength(512);
                // Key is unique across the whole table, so each canonical term exists once
                // regardless of tenant.
                entity.HasIndex(e => e.Key).IsUnique();
            });

            modelBuilder.Entity<TenantTerminologyEntity>(entity =>
            {
                entity.Property(e => e.Key).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Value).IsRequired().HasMaxLength(256);
                // The filter is raw SQL and is not renamed by any naming convention, so it only
                // works while the IsDeleted column is named is_deleted. IS NOT TRUE keeps rows
                // whose flag is false or null inside the unique rule. For example, tenant T may
                // hold one live row for key "x" and any number of soft-deleted ones.
                entity.HasIndex(e => new { e.TenantId, e.Key, e.IsDeleted }).IsUnique().HasFilter("\"is_deleted\" IS NOT TRUE");
            });

            modelBuilder.Entity<CoreJobEntity>(entity =>
            {
                // A tenant cannot hold two jobs with the same DedupKey. DedupKey has no
                // IsRequired, so its nullability comes from the property's type.
                entity.HasIndex(e => new { e.TenantId, e.DedupKey }).IsUnique();
                // Serves queries such as the jobs in a given Status held by a given RunnerId.
                entity.HasIndex(e => new { e.Status, e.RunnerId });
                entity.HasIndex(e => e.HandlerKind);
                entity.Property(e => e.DedupKey).HasMaxLength(256);
                entity.Property(e => e.HandlerKind).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Role).IsRequired().HasMaxLength(128);
                entity.Property(e => e.ScopeTenantIdText).IsRequired().HasMaxLength(64);
                // JobGuid is marked required; the other strings here also carry lengths.
                entity.Property(e => e.JobGuid).IsRequired();
            });

            modelBuilder.Entity<CoreDeadLetterJobEntity>(entity =>
            {
                // Serves listing one tenant's archived jobs in ArchivedAt order. No uniqueness
                // applies, so the same DedupKey can be archived more than once.
                entity.HasIndex(e => new { e.TenantId, e.ArchivedAt });
                entity.Property(e => e.DedupKey).HasMaxLength(256);
                entity.Property(e => e.HandlerKind).IsRequired().HasMaxLength(128);
                entity.Property(e => e.FinalStatus).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Role).IsRequired().HasMaxLength(128);
                entity.Property(e => e.ScopeTenantIdText).IsRequired().HasMaxLength(64);
                entity.Property(e => e.ArchivalReason).IsRequired().HasMaxLength(256);
            });

            modelBuilder.Entity<CoreRecurringJobEntity>(entity =>
            {
                // Serves finding a tenant's recurring jobs for one Role, filtered on IsEnabled.
                entity.HasIndex(e => new { e.TenantId, e.Role, e.IsEnabled });
                entity.Property(e => e.HandlerKind).IsRequired().HasMaxLength(128);
                // StepPayloadJson is required but unbounded. AllowedStatesText is capped at 512
                // characters.
                entity.Property(e => e.StepPayloadJson).IsRequired();
                entity.Property(e => e.AllowedStatesText).IsRequired().HasMaxLength(512);
                entity.Property(e => e.Role).IsRequired().HasMaxLength(128);
                entity.Property(e => e.ScopeTenantIdText).IsRequired().HasMaxLength(64);
                entity.Property(e => e.LastDispatchStatus).HasMaxLength(32);
            });

            modelBuilder.Entity<CoreIndexingJobEntity>(entity =>
            {
                // Uses the same shape as the general job table: unique per tenant and DedupKey,
                // and a Status plus RunnerId lookup index.
                entity.HasIndex(e => new { e.TenantId, e.DedupKey }).IsUnique();
                entity.HasIndex(e => new { e.Status, e.RunnerId });
                entity.Property(e => e.DedupKey).HasMaxLength(256);
                entity.Property(e => e.HandlerKind).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Role).IsRequired().HasMaxLength(128);
                entity.Property(e => e.ScopeTenantIdText).IsRequired().HasMaxLength(64);
            });

            modelBuilder.Entity<ApiVersionEntity>(entity =>
            {
                // Each combination of terminology, contract and shim version exists once. All
                // three are required strings of up to 32 characters.
                entity.HasIndex(e => new { e.TerminologyApiVersion, e.ApiContractVersion, e.ShimVersion }).IsUnique();
                entity.Property(e => e.Status).IsRequired().HasMaxLength(32);
                entity.Property(e => e.ApiContractVersion).IsRequired().HasMaxLength(32);
                entity.Property(e => e.TerminologyApiVersion).IsRequired().HasMaxLength(32);
                entity.Property(e => e.ShimVersion).IsRequired().HasMaxLength(32);
                entity.Property(e => e.ContractDescriptionJson).IsRequired();
                entity.Property(e => e.Description).HasMaxLength(256);
            });

            modelBuilder.Entity<TenantVersionPinEntity>(entity =>
            {
                // A tenant can pin a given EffectiveVersionId only once. Pins to different
                // versions are separate rows.
                entity.HasIndex(e => new { e.TenantId, e.EffectiveVersionId }).IsUnique();
                entity.Property(e => e.PinStrategy).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Reason).HasMaxLength(512);
            });

            modelBuilder.Entity<ClientVersionPinEntity>(entity =>
            {
                // Adds ClientId to the tenant rule, so each client in a tenant can pin a given
                // version once.
                entity.HasIndex(e => new { e.TenantId, e.ClientId, e.EffectiveVersionId }).IsUnique();
                entity.Property(e => e.ClientId).IsRequired().HasMaxLength(256);
                entity.Property(e => e.PinStrategy).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Reason).HasMaxLength(512);
            });

            modelBuilder.Entity<LocalizationResourceEntity>(entity =>
            {
                // ResourceScope is part of this unique key, so the same key in the same culture
                // and type can exist once per scope.
                entity.HasIndex(e => new { e.TenantId, e.CultureCode, e.ResourceType, e.ResourceKey, e.ResourceScope }).IsUnique();
                entity.Property(e => e.CultureCode).IsRequired().HasMaxLength(32);
                entity.Property(e => e.ResourceType).IsRequired().HasMaxLength(32);
                entity.Property(e => e.ResourceScope).IsRequired().HasMaxLength(32);
                entity.Property(e => e.ResourceKey).IsRequired().HasMaxLength(512);
                entity.Property(e => e.TranslatedValue).IsRequired();
                entity.Property(e => e.Status).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Description).HasMaxLength(512);
            });

            modelBuilder.Entity<TenantLocalizationOverrideEntity>(entity =>
            {
                // This override key has no scope column. A tenant therefore holds one override per
                // culture, resource type and key, across all scopes.
                entity.HasIndex(e => new { e.TenantId, e.CultureCode, e.ResourceType, e.ResourceKey }).IsUnique();
                entity.Property(e => e.CultureCode).IsRequired().HasMaxLength(32);
                entity.Property(e => e.ResourceType).IsRequired().HasMaxLength(32);
                entity.Property(e => e.ResourceKey).IsRequired().HasMaxLength(512);
                entity.Property(e => e.OverriddenValue).IsRequired();
                entity.Property(e => e.Status).IsRequired().HasMaxLength(32);
                entity.Property(e => e.Description).HasMaxLength(512);
            });

            modelBuilder.Entity<AnalyticsEventEntity>(entity =>
            {
                entity.HasIndex(e => new { e.TenantId, e.Category, e.CreatedAt });
                entity.HasIndex(e => new { e.TenantId, e.SourceEntityType, e.SourceEntityId });
                // ExternalFactId is unique per tenant, so reinserting the same external fact
                // fails. A retried import therefore cannot store it twice.
                entity.HasIndex(e => new { e.TenantId, e.ExternalFactId }).IsUnique();
                entity.Property(e => e.MetricKey).IsRequired().HasMaxLength(128);
                entity.Property(e => e.SourceEntityType).HasMaxLength(64);
                entity.Property(e => e.SourceEntityId).HasMaxLength(128);
                entity.Property(e => e.CorrelationId).HasMaxLength(128);
                entity.Property(e => e.Category).IsRequired().HasMaxLength(64);
                entity.Property(e => e.ExternalFactId).IsRequired().HasMaxLength(128);
            });

            modelBuilder.Entity<AnalyticsMetricEntity>(entity =>
            {
                // One metric row per tenant, MetricKey and exact period bounds. The same key over
                // a different start or end is a separate row.
                entity.HasIndex(e => new { e.TenantId, e.MetricKey, e.PeriodStartUtc, e.PeriodEndUtc }).IsUnique();
                // This index repeats the four leading columns of the unique index and appends
                // Category, RetentionClass and GeneratedAt after them.
                entity.HasIndex(e => new { e.TenantId, e.MetricKey, e.PeriodStartUtc, e.PeriodEndUtc, e.Category, e.RetentionClass, e.GeneratedAt });
                entity.Property(e => e.MetricKey).IsRequired().HasMaxLength(128);
                entity.Property(e => e.AggregationKind).IsRequired().HasMaxLength(64);
                entity.Property(e => e.FilterJson);
                entity.Property(e => e.Category).IsRequired().HasMaxLength(64);
                entity.Property(e => e.RetentionClass).IsRequired().HasMaxLength(32);
            });

            modelBuilder.Entity<ReportDefinitionEntity>(entity =>
            {
                // ReportDefinitionId is a string that is unique within each tenant. The second
                // index filters definitions by category and by whether they support scheduling.
                entity.HasIndex(e => new { e.TenantId, e.ReportDefinitionId }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.DefinitionCategory, e.SupportsScheduling });
                entity.Property(e => e.ReportDefinitionId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.DefinitionCategory).IsRequired().HasMaxLength(64);
                entity.Property(e => e.OutputKind).IsRequired().HasMaxLength(32);
                entity.Property(e => e.SupportsScheduling).IsRequired();
                entity.Property(e => e.InputContractJson);
                entity.Property(e => e.OutputContractJson);
            });

            modelBuilder.Entity<ReportInstanceEntity>(entity =>
            {
                entity.HasIndex(e => new { e.TenantId, e.ReportDefinitionId, e.GeneratedAt });
                // ReportInstanceId is unique per tenant. Index 569 lists a definition's instances
                // in GeneratedAt order.
                entity.HasIndex(e => new { e.TenantId, e.ReportInstanceId }).IsUnique();
                entity.Property(e => e.ReportDefinitionId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.ReportInstanceId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.FilterSummaryJson);
                entity.Property(e => e.OutputKind).IsRequired().HasMaxLength(32);
                entity.Property(e => e.IsPreliminary).IsRequired();
                entity.Property(e => e.SourceFreshness).HasMaxLength(64);
            });

            modelBuilder.Entity<CoreRoleEntity>(entity =>
            {
                // RoleKey is unique within a tenant. IsLegacyProjection has its own tenant-led
                // index for separating legacy projections.
                entity.HasIndex(e => new { e.TenantId, e.RoleKey }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.IsLegacyProjection });
                entity.Property(e => e.RoleKey).IsRequired().HasMaxLength(128);
                entity.Property(e => e.DisplayName).IsRequired().HasMaxLength(256);
                entity.Property(e => e.Description).HasMaxLength(512);
            });

            modelBuilder.Entity<CoreGrantEntity>(entity =>
            {
                // Two lookups by subject within a tenant. One narrows by RoleId and IsActive; the
                // other narrows by IsActive and then by ExpiresAt.
                entity.HasIndex(e => new { e.TenantId, e.Subject, e.RoleId, e.IsActive });
                entity.HasIndex(e => new { e.TenantId, e.Subject, e.IsActive, e.ExpiresAt });
                entity.Property(e => e.Subject).IsRequired().HasMaxLength(256);
                entity.Property(e => e.ScopeKind).IsRequired().HasMaxLength(64);
                entity.Property(e => e.PolicyId).HasMaxLength(128);
            });

            modelBuilder.Entity<CoreConfigurationEntryEntity>(entity =>
            {
                // Each EntryKey appears once per tenant. ValueJson is required but unbounded.
                entity.HasIndex(e => new { e.TenantId, e.EntryKey }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.Category, e.IsActive });
                entity.Property(e => e.EntryKey).IsRequired().HasMaxLength(256);
                entity.Property(e => e.ValueJson).IsRequired();
                entity.Property(e => e.OwnerDomain).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Category).IsRequired().HasMaxLength(128);
            });

            modelBuilder.Entity<CoreSecretEntryEntity>(entity =>
            {
                // A SecretName can exist once per tenant.
                entity.HasIndex(e => new { e.TenantId, e.SecretName }).IsUnique();
                entity.Property(e => e.SecretName).IsRequired().HasMaxLength(256);
                entity.Property(e => e.OwnerDomain).IsRequired().HasMaxLength(128);
                entity.Property(e => e.MetadataJson);
            });

            modelBuilder.Entity<ApiKeyEntity>(entity =>
            {
                // Within a tenant, both Name and KeyHash must be unique, so two keys with the same
                // hash or the same name cannot coexist there.
                entity.HasIndex(e => new { e.TenantId, e.Name }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.KeyHash }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.CreatedByUserId });
                entity.Property(e => e.Name).IsRequired().HasMaxLength(256);
                entity.Property(e => e.CategoryMode).IsRequired().HasMaxLength(32);
                entity.Property(e => e.DefaultAction).IsRequired().HasMaxLength(16);
                entity.Property(e => e.KeyHash).IsRequired().HasMaxLength(512);
                entity.Property(e => e.KeyPrefix).IsRequired().HasMaxLength(128);
                entity.Property(e => e.CreatedByUserId).IsRequired().HasMaxLength(256);
            });

            modelBuilder.Entity<ScopedApiKeyRuleEntity>(entity =>
            {
                entity.HasIndex(e => new { e.TenantId, e.ApiKeyId });
                // No two rules of one API key share a SortOrder, which keeps rule order
                // unambiguous. The non-unique index on TenantId and ApiKeyId repeats this index's
                // leading pair.
                entity.HasIndex(e => new { e.TenantId, e.ApiKeyId, e.SortOrder }).IsUnique();
            });

            modelBuilder.Entity<FeatureFlagEntity>(entity =>
            {
                entity.HasIndex(e => new { e.TenantId, e.FlagKey }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.Category, e.IsActive });
                entity.Property(e => e.FlagKey).IsRequired().HasMaxLength(256);
                entity.Property(e => e.OwnerDomain).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Category).IsRequired().HasMaxLength(128);
            });

            modelBuilder.Entity<FeatureFlagOverrideEntity>(entity =>
            {
                // Allows one override per tenant, flag, ProductKey and TargetUserId combination.
                entity.HasIndex(e => new { e.TenantId, e.FeatureFlagId, e.ProductKey, e.TargetUserId }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.FeatureFlagId, e.IsActive });
            });

            modelBuilder.Entity<FeatureExposureEntity>(entity =>
            {
                // Exposures carry no uniqueness, so each exposure is a new row. The indexes serve
                // time-ordered reads per flag and product, and lookups by CorrelationId.
                entity.HasIndex(e => new { e.TenantId, e.FeatureFlagId, e.ProductKey, e.ExposedAt });
                entity.HasIndex(e => new { e.TenantId, e.CorrelationId });
            });

            modelBuilder.Entity<ExperimentEntity>(entity =>
            {
                // An experiment Name can appear once per tenant and FlagKey.
                entity.HasIndex(e => new { e.TenantId, e.FlagKey, e.Name }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.Status, e.StartsAt, e.EndsAt });
                entity.Property(e => e.FlagKey).IsRequired().HasMaxLength(256);
                entity.Property(e => e.Name).IsRequired().HasMaxLength(256);
                entity.Property(e => e.AudienceJson);
            });

            modelBuilder.Entity<ExperimentAssignmentEntity>(entity =>
            {
                // A subject receives at most one assignment per experiment in a tenant. A second
                // assignment insert fails.
                entity.HasIndex(e => new { e.TenantId, e.ExperimentId, e.SubjectKey }).IsUnique();
                entity.HasIndex(e => new { e.TenantId, e.SubjectKey, e.AssignedAt });
            });

            modelBuilder.Entity<PlatformNotificationOutboxEntity>(entity =>
            {
                // Serves polling for rows in a given Status whose NextAttemptAt has come.
                // IdempotencyKey is unique across all tenants, while ActiveIdempotencyKey is only
                // length-bounded and unindexed.
                entity.HasIndex(e => new { e.Status, e.NextAttemptAt });
                entity.HasIndex(e => new { e.IdempotencyKey }).IsUnique();
                entity.Property(e => e.TemplateKey).IsRequired().HasMaxLength(128);
                entity.Property(e => e.RecipientAddress).IsRequired().HasMaxLength(256);
                entity.Property(e => e.ActiveIdempotencyKey).HasMaxLength(512);
                entity.Property(e => e.IdempotencyKey).IsRequired().HasMaxLength(512);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(64);
                entity.Property(e => e.PayloadJson).IsRequired();
            });

            modelBuilder.Entity<ContactIntakeQueueEntity>(entity =>
            {
                // Allows one intake row per tenant and SourceQuoteId, so enqueuing the same quote
                // twice fails at insert.
                entity.HasIndex(e => new { e.TenantId, e.SourceQuoteId }).IsUnique();
                entity.Property(e => e.CorrelationId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.IdempotencyKey).IsRequired().HasMaxLength(128);
                entity.Property(e => e.SourceQuoteId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(64);
            });

            modelBuilder.Entity<BillingCheckoutSessionEntity>(entity =>
            {
                entity.HasIndex(e => new { e.TenantId, e.CreatedAt });
                entity.HasIndex(e => new { e.TenantId, e.Status });
                // CheckoutSessionId is required but carries no index or uniqueness here. The
                // lookups are by tenant plus time or status.
                entity.Property(e => e.CheckoutSessionId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.PlanCode).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(64);
                entity.Property(e => e.RequestedByUserId).IsRequired().HasMaxLength(256);
                entity.Property(e => e.MetadataJson).IsRequired();
            });

            modelBuilder.Entity<BillingSubscriptionStateEntity>(entity =>
            {
                entity.HasIndex(e => new { e.TenantId, e.ActivatedAt });
                entity.HasIndex(e => new { e.TenantId, e.Status });
                // Indexed by tenant plus activation time and by tenant plus status. MetadataJson
                // is required, so every row must supply it.
                entity.Property(e => e.SubscriptionStateId).IsRequired().HasMaxLength(128);
                entity.Property(e => e.PlanCode).IsRequired().HasMaxLength(128);
                entity.Property(e => e.Status).IsRequired().HasMaxLength(64);
                entity.Property(e => e.SourceSignal).IsRequired().HasMaxLength(128);
                entity.Property(e => e.MetadataJson).IsRequired();
            });

            modelBuilder.Entity<BillingProcessedWebhookEventEntity>(entity =>
            {
                entity.HasIndex(e => new { e.TenantId, e.ProcessedAt });
                // This index on EventType and ExternalEventId is not unique. It supports finding
                // whether an event was already recorded, but it does not itself reject a repeat.
                entity.HasIndex(e => new { e.EventType, e.ExternalEventId });
                entity.Property(e => e.ExternalEventId).IsRequired().HasMaxLength(256);
                entity.Property(e => e.EventType).IsRequired().HasMaxLength(128);
                entity.Property(e => e.ExternalReference).HasMaxLength(128);
                entity.Property(e => e.PayloadJson).IsRequired();
            });
        }
    }
}
