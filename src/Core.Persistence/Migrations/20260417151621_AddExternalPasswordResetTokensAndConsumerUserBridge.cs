/*
 * Extends the tenancy and identity schema, then backfills legacy consumer accounts into identity
 * users and link tables. Up runs a fixed sequence of raw SQL statements: it adds a tenant type
 * column, creates the reset-token and legacy-link tables with their indexes, and, only when
 * cms.consumers exists, gives each consumer a linked identity user and writes link rows for it.
 * The order matters: the backfill reads legacy_user_links for earlier links and writes
 * consumers.user_uid, and both later link inserts select on that column. Down removes the token
 * table and the consumer column with its index. BuildTargetModel describes the EF entity model
 * this migration leaves behind.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Core.Persistence;

#nullable disable

namespace Core.Persistence.Migrations
{
    /// <summary>
    /// The DbContext attribute binds this migration to CoreDbContext, and the Migration attribute
    /// supplies the id EF records in its migrations history table once Up succeeds; ids sort by
    /// their leading digits, which places this one after earlier migrations. Up and Down issue
    /// every schema change as raw SQL through MigrationBuilder.Sql, so EF does not translate them.
    /// Only BuildTargetModel is read by EF as model metadata, and it has to describe the same
    /// tables, columns and indexes the SQL creates.
    /// </summary>
    [DbContext(typeof(CoreDbContext))]
    [Migration("20260417151621_AddExternalPasswordResetTokensAndConsumerUserBridge")]
    public class AddExternalPasswordResetTokensAndConsumerUserBridge : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Adding the column as NOT NULL with a DEFAULT fills every existing tenant row with
            // 'customer' in the same statement, so the constraint holds without a separate update.
            // IF NOT EXISTS turns a rerun against a database that already has the column into a
            // no-op; in that case existing values are left untouched and the default is not
            // reapplied.
            migrationBuilder.Sql(
                """
                ALTER TABLE tenancy.tenants
                ADD COLUMN IF NOT EXISTS tenant_type character varying(64) NOT NULL DEFAULT 'customer';
                """);

            // Runs after the column exists and marks rows matching either the fixed tenant code or
            // the fixed tenant number as 'platform_owner'; all other rows keep 'customer'. Because
            // of the OR, a row matching only one of the two criteria is still changed. If no row
            // matches, the statement updates nothing and does not fail, and rerunning it writes
            // the same value again.
            migrationBuilder.Sql(
                """
                UPDATE tenancy.tenants
                SET tenant_type = 'platform_owner'
                WHERE tenant_code = 'elveto'
                   OR tenant_number = 4000;
                """);

            // to_regclass returns NULL when cms.consumers does not exist, so in a database without
            // that table the DO block does nothing instead of failing. When the table exists,
            // user_uid is added as nullable so existing consumer rows stay valid until the
            // backfill fills them. The partial unique index skips NULLs, so any number of
            // consumers can remain unlinked, while each non-null user_uid can sit on only one
            // consumer row.
            migrationBuilder.Sql(
                """
                DO $ef$
                BEGIN
                  IF to_regclass('cms.consumers') IS NOT NULL THEN
                    ALTER TABLE cms.consumers
                    ADD COLUMN IF NOT EXISTS user_uid uuid NULL;

                    CREATE UNIQUE INDEX IF NOT EXISTS ix_consumers_user_uid
                        ON cms.consumers (user_uid)
                        WHERE user_uid IS NOT NULL;
                  END IF;
                END $ef$;
                """);

            // Creates the reset-token table. The uuidv7() key default lets inserts omit token_uid
            // and yields time-ordered keys; the model below declares the same default. The table
            // stores token_hash with an expiry and an optional used time, and all four
            // pending_provider columns are nullable. No foreign keys are declared, so the database
            // does not check user_uid or tenant_uid against the users or tenants tables.
            migrationBuilder.Sql(
                """
                CREATE TABLE IF NOT EXISTS identity.external_password_reset_tokens
                (
                    token_uid uuid NOT NULL DEFAULT uuidv7(),
                    user_uid uuid NOT NULL,
                    tenant_uid uuid NOT NULL,
                    product_code character varying(64) NOT NULL,
                    purpose character varying(64) NOT NULL,
                    token_hash character varying(128) NOT NULL,
                    delivery_address character varying(320) NOT NULL,
                    pending_provider_key character varying(64) NULL,
                    pending_provider_user_id character varying(320) NULL,
                    pending_provider_email character varying(320) NULL,
                    pending_provider_display_name character varying(200) NULL,
                    created_at_utc timestamp with time zone NOT NULL,
                    expires_at_utc timestamp with time zone NOT NULL,
                    used_at_utc timestamp with time zone NULL,
                    CONSTRAINT pk_external_password_reset_tokens PRIMARY KEY (token_uid)
                );
                """);

            // Because this index is unique, an insert that repeats an existing token_hash fails,
            // and a lookup by hash returns at most one row.
            migrationBuilder.Sql(
                """
                CREATE UNIQUE INDEX IF NOT EXISTS ix_external_password_reset_tokens_token_hash
                    ON identity.external_password_reset_tokens (token_hash);
                """);

            // Non-unique index on tenant then user, for listing one user's tokens within a tenant.
            // Because tenant_uid leads, it also serves queries that filter on the tenant alone.
            migrationBuilder.Sql(
                """
                CREATE INDEX IF NOT EXISTS ix_external_password_reset_tokens_tenant_uid_user_uid
                    ON identity.external_password_reset_tokens (tenant_uid, user_uid);
                """);

            // Columns are ordered tenant, expiry, used time. A query that fixes the tenant and
            // ranges over expires_at_utc can use this index, with used_at_utc available for
            // filtering from the index itself. A query on expiry without a tenant filter cannot
            // use the leading column.
            migrationBuilder.Sql(
                """
                CREATE INDEX IF NOT EXISTS ix_external_password_reset_tokens_tenant_uid_expires_at_utc_used_at_utc
                    ON identity.external_password_reset_tokens (tenant_uid, expires_at_utc, used_at_utc);
                """);

            // Creates the generic link table, which maps a legacy user (identified by tenant,
            // product area, user kind and a text id) to the principal_uid of an identity user.
            // legacy_user_id is text so that ids of any type fit; the backfill stores the integer
            // consumer id cast to text. Both timestamps are NOT NULL with no default, so every
            // insert has to supply them, as the backfill does with now().
            migrationBuilder.Sql(
                """
                CREATE TABLE IF NOT EXISTS identity.legacy_user_links
                (
                    legacy_user_link_uid uuid NOT NULL DEFAULT uuidv7(),
                    tenant_uid uuid NOT NULL,
                    legacy_tenant_id integer NOT NULL,
                    source_product_area character varying(64) NOT NULL,
                    legacy_user_kind character varying(64) NOT NULL,
                    legacy_user_id character varying(128) NOT NULL,
                    principal_uid uuid NOT NULL,
                    legacy_username character varying(200) NULL,
                    legacy_email_address character varying(200) NULL,
                    primary_provider character varying(64) NULL,
                    migration_state character varying(64) NOT NULL,
                    created_at_utc timestamp with time zone NOT NULL,
                    updated_at_utc timestamp with time zone NOT NULL,
                    CONSTRAINT pk_legacy_user_links PRIMARY KEY (legacy_user_link_uid)
                );
                """);

            // This unique index is the link table's natural key: within one tenant, a given
            // product area, kind and legacy id can be linked only once. The backfill's
            // existing_link join and its NOT EXISTS check look rows up by exactly these four
            // columns.
            migrationBuilder.Sql(
                """
                CREATE UNIQUE INDEX IF NOT EXISTS ix_legacy_user_links_tenant_uid_source_product_area_legacy_user_kind_legacy_user_id
                    ON identity.legacy_user_links (tenant_uid, source_product_area, legacy_user_kind, legacy_user_id);
                """);

            // Finds a principal's legacy links within a tenant. The index is not unique, so one
            // identity user can be linked from several legacy accounts.
            migrationBuilder.Sql(
                """
                CREATE INDEX IF NOT EXISTS ix_legacy_user_links_tenant_uid_principal_uid
                    ON identity.legacy_user_links (tenant_uid, principal_uid);
                """);

            // Supports looking up links by tenant and legacy email. It is not unique, and rows
            // whose legacy_email_address is NULL are indexed as well.
            migrationBuilder.Sql(
                """
                CREATE INDEX IF NOT EXISTS ix_legacy_user_links_tenant_uid_legacy_email_address
                    ON identity.legacy_user_links (tenant_uid, legacy_email_address);
                """);

            // Resolves one user uid per consumer, taking the first match: the consumer's own
            // user_uid, a prior link's principal, a same-tenant external_consumer user matching
            // trimmed email or username case-insensitively (email matches preferred), else a new
            // uuidv7(). row_number gives a matched user only to the lowest consumerid; if
            // consumers 7 and 12 both match user U, 7 gets U and 12 gets a new uid, keeping
            // ix_consumers_user_uid unique. consumer_source feeds both the insert and the UPDATE
            // and is computed once, so both write the same new uid. The upsert keeps existing text
            // values where the legacy field is blank.
            migrationBuilder.Sql(
                """
                DO $ef$
                BEGIN
                  IF to_regclass('cms.consumers') IS NOT NULL THEN
                    WITH consumer_source AS
                    (
                        SELECT
                            c.tenantid AS legacy_tenant_id,
                            c.consumerid AS legacy_consumer_id,
                            c.username,
                            c.password,
                            c.firstname,
                            c.lastname,
                            c.emailaddress,
                            c.joineddatetimeutc,
                            c.revisiondatetimeutc,
                            c.isactive,
                            t.tenant_id AS tenant_uid,
                            COALESCE(
                                c.user_uid,
                                existing_link.principal_uid,
                                CASE WHEN row_number() OVER (PARTITION BY existing_user.user_uid ORDER BY c.consumerid) = 1 THEN existing_user.user_uid END,
                                uuidv7()
                            ) AS resolved_user_uid
                        FROM cms.consumers c
                        INNER JOIN tenancy.tenants t
                            ON t.tenant_number = c.tenantid
                        LEFT JOIN identity.legacy_user_links existing_link
                            ON existing_link.tenant_uid = t.tenant_id
                           AND existing_link.source_product_area = 'OfferRunner'
                           AND existing_link.legacy_user_kind = 'consumer'
                           AND existing_link.legacy_user_id = c.consumerid::text
                        LEFT JOIN LATERAL
                        (
                            SELECT u.user_uid
                            FROM identity.users u
                            WHERE u.tenant_uid = t.tenant_id
                              AND lower(u.user_type) = 'external_consumer'
                              AND (
                                   (NULLIF(trim(c.emailaddress), '') IS NOT NULL AND lower(u.email_address) = lower(trim(c.emailaddress)))
                                   OR (NULLIF(trim(c.username), '') IS NOT NULL AND lower(u.username) = lower(trim(c.username)))
                              )
                            ORDER BY lower(u.email_address) IS NOT DISTINCT FROM lower(trim(c.emailaddress)) DESC, u.user_uid
                            LIMIT 1
                        ) existing_user ON TRUE
                    ),
                    upsert_users AS
                    (
                        INSERT INTO identity.users
                        (
                            user_uid,
                            tenant_uid,
                            user_type,
                            email_address,
                            username,
                            password_hash,
                            display_name,
                            first_name,
                            last_name,
                            is_active,
                            created_at_utc,
                            updated_at_utc
                        )
                        SELECT
                            resolved_user_uid,
                            tenant_uid,
                            'external_consumer',
                            NULLIF(trim(emailaddress), ''),
                            COALESCE(NULLIF(trim(username), ''), NULLIF(trim(emailaddress), '')),
                            CASE
                                WHEN password IS NULL OR password = '' THEN NULL
                                ELSE password
                            END,
                            COALESCE(
                                NULLIF(trim(concat_ws(' ', firstname, lastname)), ''),
                                NULLIF(trim(emailaddress), ''),
                                NULLIF(trim(username), ''),
                                'User ' || legacy_consumer_id::text
                            ),
                            COALESCE(firstname, ''),
                            COALESCE(lastname, ''),
                            isactive,
                            COALESCE(joineddatetimeutc AT TIME ZONE 'utc', now()),
                            COALESCE(revisiondatetimeutc AT TIME ZONE 'utc', now())
                        FROM consumer_source
                        ON CONFLICT (user_uid) DO UPDATE
                        SET tenant_uid = EXCLUDED.tenant_uid,
                            user_type = CASE
                                WHEN identity.users.user_type IS NULL OR identity.users.user_type = '' OR lower(identity.users.user_type) = 'consumer'
                                    THEN EXCLUDED.user_type
                                ELSE identity.users.user_type
                            END,
                            email_address = COALESCE(EXCLUDED.email_address, identity.users.email_address),
                            username = COALESCE(EXCLUDED.username, identity.users.username),
                            password_hash = COALESCE(EXCLUDED.password_hash, identity.users.password_hash),
                            display_name = COALESCE(NULLIF(EXCLUDED.display_name, ''), identity.users.display_name),
                            first_name = COALESCE(NULLIF(EXCLUDED.first_name, ''), identity.users.first_name),
                            last_name = COALESCE(NULLIF(EXCLUDED.last_name, ''), identity.users.last_name),
                            is_active = EXCLUDED.is_active,
                            updated_at_utc = now()
                        RETURNING user_uid
                    )
                    UPDATE cms.consumers c
                    SET user_uid = source.resolved_user_uid
                    FROM consumer_source source
                    WHERE c.tenantid = source.legacy_tenant_id
                      AND c.consumerid = source.legacy_consumer_id
                      AND (c.user_uid IS DISTINCT FROM source.resolved_user_uid);
                  END IF;
                END $ef$;
                """);

            // Has to run after the backfill, because it selects only consumers whose user_uid is
            // now set and writes that uid as principal_uid. legacy_user_id is the consumer id cast
            // to text, and the literals match the backfill's existing_link join, so a rerun of the
            // backfill finds these rows and reuses their principals. NOT EXISTS on the natural key
            // skips consumers that are already linked. primary_provider comes from the user's most
            // recently updated auth provider row, or is NULL when the user has none. The inner
            // tenant join drops consumers without a matching tenant number.
            migrationBuilder.Sql(
                """
                DO $ef$
                BEGIN
                  IF to_regclass('cms.consumers') IS NOT NULL THEN
                    INSERT INTO identity.legacy_user_links
                    (
                        legacy_user_link_uid,
                        tenant_uid,
                        legacy_tenant_id,
                        source_product_area,
                        legacy_user_kind,
                        legacy_user_id,
                        principal_uid,
                        legacy_username,
                        legacy_email_address,
                        primary_provider,
                        migration_state,
                        created_at_utc,
                        updated_at_utc
                    )
                    SELECT
                        uuidv7(),
                        t.tenant_id,
                        c.tenantid,
                        'OfferRunner',
                        'consumer',
                        c.consumerid::text,
                        c.user_uid,
                        NULLIF(trim(c.username), ''),
                        NULLIF(trim(c.emailaddress), ''),
                        provider.provider_name,
                        'backfilled',
                        now(),
                        now()
                    FROM cms.consumers c
                    INNER JOIN tenancy.tenants t
                        ON t.tenant_number = c.tenantid
                    LEFT JOIN LATERAL
                    (
                        SELECT uap.provider_name
                        FROM identity.user_auth_providers uap
                        WHERE uap.user_uid = c.user_uid
                        ORDER BY uap.updated_at_utc DESC NULLS LAST, uap.created_at_utc DESC
                        LIMIT 1
                    ) provider ON TRUE
                    WHERE c.user_uid IS NOT NULL
                      AND NOT EXISTS
                      (
                          SELECT 1
                          FROM identity.legacy_user_links l
                          WHERE l.tenant_uid = t.tenant_id
                            AND l.source_product_area = 'OfferRunner'
                            AND l.legacy_user_kind = 'consumer'
                            AND l.legacy_user_id = c.consumerid::text
                      );
                  END IF;
                END $ef$;
                """);

            // Writes the same consumer-to-user mapping into identity.consumer_identity_links,
            // which keys consumers by an integer legacy_consumer_id instead of a text id with area
            // and kind. The NOT EXISTS check on tenant and consumer id matches the model's unique
            // (TenantUid, LegacyConsumerId) index, so a rerun inserts only consumers that are not
            // yet present. The provider choice, the tenant join and the user_uid filter repeat the
            // previous statement, so both statements select the same consumers, and each skips the
            // ones its own table already holds.
            migrationBuilder.Sql(
                """
                DO $ef$
                BEGIN
                  IF to_regclass('cms.consumers') IS NOT NULL THEN
                    INSERT INTO identity.consumer_identity_links
                    (
                        consumer_identity_link_uid,
                        tenant_uid,
                        legacy_tenant_id,
                        legacy_consumer_id,
                        principal_uid,
                        legacy_username,
                        legacy_email_address,
                        primary_provider,
                        migration_state,
                        created_at_utc,
                        updated_at_utc
                    )
                    SELECT
                        uuidv7(),
                        t.tenant_id,
                        c.tenantid,
                        c.consumerid,
                        c.user_uid,
                        NULLIF(trim(c.username), ''),
                        NULLIF(trim(c.emailaddress), ''),
                        provider.provider_name,
                        'backfilled',
                        now(),
                        now()
                    FROM cms.consumers c
                    INNER JOIN tenancy.tenants t
                        ON t.tenant_number = c.tenantid
                    LEFT JOIN LATERAL
                    (
                        SELECT uap.provider_name
                        FROM identity.user_auth_providers uap
                        WHERE uap.user_uid = c.user_uid
                        ORDER BY uap.updated_at_utc DESC NULLS LAST, uap.created_at_utc DESC
                        LIMIT 1
                    ) provider ON TRUE
                    WHERE c.user_uid IS NOT NULL
                      AND NOT EXISTS
                      (
                          SELECT 1
                          FROM identity.consumer_identity_links l
                          WHERE l.tenant_uid = t.tenant_id
                            AND l.legacy_consumer_id = c.consumerid
                      );
                  END IF;
                END $ef$;
                """);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down starts by dropping the token table; its primary key and three indexes go with
            // it, along with any stored tokens. IF EXISTS lets Down run even where the table was
            // never created.
            migrationBuilder.Sql(
                """
                DROP TABLE IF EXISTS identity.external_password_reset_tokens;
                """);

            // Guarded by to_regclass like the Up steps, so a database without cms.consumers is
            // left unchanged. The partial unique index is dropped before the column, and dropping
            // user_uid discards every consumer-to-user mapping the backfill wrote on that table.
            migrationBuilder.Sql(
                """
                DO $ef$
                BEGIN
                  IF to_regclass('cms.consumers') IS NOT NULL THEN
                    DROP INDEX IF EXISTS cms.ix_consumers_user_uid;
                    ALTER TABLE cms.consumers DROP COLUMN IF EXISTS user_uid;
                  END IF;
                END $ef$;
                """);
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Describes the EF model as it stands after this migration, covering the entity types
            // below and not only the tables this migration touches. EF computes the next migration
            // by comparing against this description, not against the live database, so it must
            // agree with what the SQL in Up actually created. MaxIdentifierLength 63 is the
            // PostgreSQL identifier limit, which EF applies when it builds names.
            modelBuilder
                .HasAnnotation("ProductVersion", "10.0.3")
                .HasAnnotation("Relational:MaxIdentifierLength", 63);

            // Sets identity-by-default as the model's strategy for generated integer key columns.
            // Every key below is a Guid, so their values come from a uuidv7() default, from EF, or
            // from the caller.
            NpgsqlModelBuilderExtensions.UseIdentityByDefaultColumns(modelBuilder);

            // Maps the api key entity to apigateway.api_keys. TenantUid and UserUid are nullable,
            // and no relationship below ties this entity to tenants or users, so a key row can
            // exist with neither set.
            modelBuilder.Entity("Core.Persistence.Entities.ApiGateway.ApiKeyEntity", b =>
                {
                    // ValueGeneratedOnAdd without a SQL default means EF supplies the Guid when an
                    // entity is added without one; the database does not fill this column.
                    b.Property<Guid>("ApiKeyUid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid")
                        .HasColumnName("api_key_uid");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    b.Property<DateTime?>("ExpiresAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("expires_at_utc");

                    // HashedKey is required and limited to 500 characters. Its index below is not
                    // unique, so the model does not stop two rows from holding the same hash.
                    b.Property<string>("HashedKey")
                        .IsRequired()
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)")
                        .HasColumnName("hashed_key");

                    b.Property<string>("KeyName")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("key_name");

                    b.Property<string>("KeyType")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)")
                        .HasColumnName("key_type");

                    b.Property<DateTime?>("LastUsedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("last_used_at_utc");

                    b.Property<string>("ProductArea")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)")
                        .HasColumnName("product_area");

                    // RevokedAtUtc, ExpiresAtUtc and LastUsedAtUtc are all nullable, so a row can
                    // carry no expiry, no revocation and no recorded use.
                    b.Property<DateTime?>("RevokedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("revoked_at_utc");

                    b.Property<string>("ScopesJson")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)")
                        .HasColumnName("scopes_json");

                    // Status is required text of at most 50 characters; the model places no
                    // restriction on which values it holds.
                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)")
                        .HasColumnName("status");

                    b.Property<Guid?>("TenantUid")
                        .HasColumnType("uuid")
                        .HasColumnName("tenant_uid");

                    b.Property<Guid?>("UserUid")
                        .HasColumnType("uuid")
                        .HasColumnName("user_uid");

                    b.HasKey("ApiKeyUid");

                    b.HasIndex("HashedKey");

                    b.HasIndex("TenantUid");

                    // Composite, non-unique index ordered tenant, product area, type, name. A
                    // query has to constrain TenantUid to use it from its leading column.
                    b.HasIndex("TenantUid", "ProductArea", "KeyType", "KeyName");

                    b.ToTable("api_keys", "apigateway");
                });

            // Maps rules to apigateway.scoped_api_key_rules. Each row belongs to one api key
            // through ApiKeyUid, and the relationship, including its cascade delete, is configured
            // near the end of this method.
            modelBuilder.Entity("Core.Persistence.Entities.ApiGateway.ScopedApiKeyRuleEntity", b =>
                {
                    b.Property<Guid>("ScopeUid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid")
                        .HasColumnName("scope_uid");

                    // Allowed methods and path patterns are stored as JSON text in varchar columns
                    // of 2000 and 4000 characters, so the database checks only their length, not
                    // that they hold valid JSON.
                    b.Property<string>("AllowedMethodsJson")
                        .HasMaxLength(2000)
                        .HasColumnType("character varying(2000)")
                        .HasColumnName("allowed_methods_json");

                    b.Property<string>("AllowedPathPatternsJson")
                        .HasMaxLength(4000)
                        .HasColumnType("character varying(4000)")
                        .HasColumnName("allowed_path_patterns_json");

                    b.Property<Guid>("ApiKeyUid")
                        .HasColumnType("uuid")
                        .HasColumnName("api_key_uid");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    b.Property<Guid?>("TenantUid")
                        .HasColumnType("uuid")
                        .HasColumnName("tenant_uid");

                    b.Property<DateTime>("UpdatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("updated_at_utc");

                    b.HasKey("ScopeUid");

                    // This non-unique index on the foreign key lets one key carry many rules and
                    // lets a key's rules be found without a full scan.
                    b.HasIndex("ApiKeyUid");

                    b.ToTable("scoped_api_key_rules", "apigateway");
                });

            // Maps grants to auth.grants. Each row ties a user to a role, optionally within a
            // tenant, with a required start time and an optional end. Its three relationships are
            // configured near the end of this method.
            modelBuilder.Entity("Core.Persistence.Entities.Authorization.CoreGrantEntity", b =>
                {
                    // ValueGeneratedOnAdd together with the uuidv7() SQL default tells EF the
                    // database generates the key. When the entity's value is left at Guid.Empty,
                    // EF omits the column on insert and reads the generated value back.
                    b.Property<Guid>("GrantUid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid")
                        .HasColumnName("grant_uid")
                        .HasDefaultValueSql("uuidv7()");

                    // AttributesJson is optional jsonb, so PostgreSQL rejects any non-null value
                    // that is not valid JSON.
                    b.Property<string>("AttributesJson")
                        .HasColumnType("jsonb")
                        .HasColumnName("attributes_json");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    b.Property<DateTime>("EffectiveFromUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("effective_from_utc");

                    // A NULL EffectiveToUtc leaves the grant without an end time; EffectiveFromUtc
                    // is always required.
                    b.Property<DateTime?>("EffectiveToUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("effective_to_utc");

                    b.Property<Guid>("RoleUid")
                        .HasColumnType("uuid")
                        .HasColumnName("role_uid");

                    b.Property<Guid?>("TenantUid")
                        .HasColumnType("uuid")
                        .HasColumnName("tenant_uid");

                    b.Property<Guid>("UserUid")
                        .HasColumnType("uuid")
                        .HasColumnName("user_uid");

                    b.HasKey("GrantUid");

                    b.HasIndex("RoleUid");

                    b.HasIndex("TenantUid");

                    // Non-unique composite index on user, role and tenant. The model allows
                    // several grants with the same triple.
                    b.HasIndex("UserUid", "RoleUid", "TenantUid");

                    b.ToTable("grants", "auth");
                });

            // Maps roles to auth.roles. RoleUid has ValueGeneratedOnAdd but no SQL default, so its
            // value comes from EF and not from the database.
            modelBuilder.Entity("Core.Persistence.Entities.Authorization.CoreRoleEntity", b =>
                {
                    b.Property<Guid>("RoleUid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid")
                        .HasColumnName("role_uid");

                    b.Property<string>("Description")
                        .HasMaxLength(400)
                        .HasColumnType("character varying(400)")
                        .HasColumnName("description");

                    b.Property<string>("DisplayName")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("display_name");

                    b.Property<bool>("IsSystemRole")
                        .HasColumnType("boolean")
                        .HasColumnName("is_system_role");

                    // RoleCode is required and, through the unique index below, distinct across
                    // all roles. Roles have no tenant column, so the uniqueness is global.
                    b.Property<string>("RoleCode")
                        .IsRequired()
                        .HasMaxLength(120)
                        .HasColumnType("character varying(120)")
                        .HasColumnName("role_code");

                    b.HasKey("RoleUid");

                    b.HasIndex("RoleCode")
                        .IsUnique();

                    b.ToTable("roles", "auth");
                });

            // Maps configuration entries to config.configuration_entries. ScopeType and Key are
            // required, and TenantUid is nullable, so an entry can exist without a tenant.
            modelBuilder.Entity("Core.Persistence.Entities.Config.CoreConfigurationEntryEntity", b =>
                {
                    b.Property<Guid>("ConfigUid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid")
                        .HasColumnName("config_uid");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    b.Property<string>("Key")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("key");

                    b.Property<string>("ScopeType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)")
                        .HasColumnName("scope_type");

                    b.Property<Guid?>("TenantUid")
                        .HasColumnType("uuid")
                        .HasColumnName("tenant_uid");

                    b.Property<DateTime?>("UpdatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("updated_at_utc");

                    // ValueJson is an optional varchar(8000), so the database limits its length
                    // but does not parse it as JSON.
                    b.Property<string>("ValueJson")
                        .HasMaxLength(8000)
                        .HasColumnType("character varying(8000)")
                        .HasColumnName("value_json");

                    b.HasKey("ConfigUid");

                    // Lookup index on scope type, tenant and key. It is not unique, so the model
                    // allows two entries with the same scope, tenant and key.
                    b.HasIndex("ScopeType", "TenantUid", "Key");

                    b.ToTable("configuration_entries", "config");
                });

            // Maps secrets to config.secret_entries with the same scope, tenant and key shape as
            // configuration entries. Instead of ValueJson, each secret has a required
            // EncryptedValue of up to 8000 characters.
            modelBuilder.Entity("Core.Persistence.Entities.Config.CoreSecretEntryEntity", b =>
                {
                    b.Property<Guid>("SecretUid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid")
                        .HasColumnName("secret_uid");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    b.Property<string>("EncryptedValue")
                        .IsRequired()
                        .HasMaxLength(8000)
                        .HasColumnType("character varying(8000)")
                        .HasColumnName("encrypted_value");

                    b.Property<string>("Key")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("key");

                    b.Property<string>("ScopeType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)")
                        .HasColumnName("scope_type");

                    b.Property<Guid?>("TenantUid")
                        .HasColumnType("uuid")
                        .HasColumnName("tenant_uid");

                    b.Property<DateTime?>("UpdatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("updated_at_utc");

                    b.HasKey("SecretUid");

                    // Same non-unique scope, tenant and key index as the configuration table;
                    // duplicate keys are not rejected by the model.
                    b.HasIndex("ScopeType", "TenantUid", "Key");

                    b.ToTable("secret_entries", "config");
                });

            // Maps identity.consumer_identity_links, the table the last Up statement fills.
            // legacy_consumer_id and legacy_tenant_id are integers, and the legacy username and
            // email are optional and capped at 200 characters, matching the columns that INSERT
            // names.
            modelBuilder.Entity("Core.Persistence.Entities.ConsumerIdentityLinkEntity", b =>
                {
                    // With the uuidv7() database default, rows that EF inserts without a key and
                    // rows from the backfill's explicit uuidv7() calls use the same generator.
                    b.Property<Guid>("ConsumerIdentityLinkUid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid")
                        .HasColumnName("consumer_identity_link_uid")
                        .HasDefaultValueSql("uuidv7()");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    b.Property<int>("LegacyConsumerId")
                        .HasColumnType("integer")
                        .HasColumnName("legacy_consumer_id");

                    b.Property<string>("LegacyEmailAddress")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("legacy_email_address");

                    b.Property<int>("LegacyTenantId")
                        .HasColumnType("integer")
                        .HasColumnName("legacy_tenant_id");

                    b.Property<string>("LegacyUsername")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("legacy_username");

                    // MigrationState is required. The backfill writes 'backfilled', and the model
                    // places no limit on other values.
                    b.Property<string>("MigrationState")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("migration_state");

                    b.Property<string>("PrimaryProvider")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("primary_provider");

                    // PrincipalUid is required and holds an identity user uid, but no relationship
                    // to the user entity is configured in this model, so the database does not
                    // enforce it.
                    b.Property<Guid>("PrincipalUid")
                        .HasColumnType("uuid")
                        .HasColumnName("principal_uid");

                    b.Property<Guid>("TenantUid")
                        .HasColumnType("uuid")
                        .HasColumnName("tenant_uid");

                    b.Property<DateTime>("UpdatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("updated_at_utc");

                    b.HasKey("ConsumerIdentityLinkUid");

                    // Unique on tenant and legacy consumer id, so each consumer has at most one
                    // link per tenant; the backfill's NOT EXISTS check tests this same pair.
                    b.HasIndex("TenantUid", "LegacyConsumerId")
                        .IsUnique();

                    // Non-unique lookup indexes on tenant plus email and tenant plus principal;
                    // the second allows one principal to appear on several links.
                    b.HasIndex("TenantUid", "LegacyEmailAddress");

                    b.HasIndex("TenantUid", "PrincipalUid");

                    b.ToTable("consumer_identity_links", "identity");
                });

            // Describes the reset-token table created in Up. Each property's type, length and
            // nullability mirrors the CREATE TABLE statement, and a difference between the two
            // would make the next migration diff against a schema the database does not have.
            modelBuilder.Entity("Core.Persistence.Entities.ExternalPasswordResetTokenEntity", b =>
                {
                    // Same key setup as the SQL: the database's uuidv7() default fills TokenUid
                    // when EF inserts without a value.
                    b.Property<Guid>("TokenUid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid")
                        .HasColumnName("token_uid")
                        .HasDefaultValueSql("uuidv7()");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    // DeliveryAddress is required and limited to 320 characters, the same limit
                    // used for the pending provider email and user id.
                    b.Property<string>("DeliveryAddress")
                        .IsRequired()
                        .HasMaxLength(320)
                        .HasColumnType("character varying(320)")
                        .HasColumnName("delivery_address");

                    b.Property<DateTime>("ExpiresAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("expires_at_utc");

                    // All four pending provider properties are optional in both the model and the
                    // table, so a token can be stored with every one of them NULL.
                    b.Property<string>("PendingProviderDisplayName")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("pending_provider_display_name");

                    b.Property<string>("PendingProviderEmail")
                        .HasMaxLength(320)
                        .HasColumnType("character varying(320)")
                        .HasColumnName("pending_provider_email");

                    b.Property<string>("PendingProviderKey")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("pending_provider_key");

                    b.Property<string>("PendingProviderUserId")
                        .HasMaxLength(320)
                        .HasColumnType("character varying(320)")
                        .HasColumnName("pending_provider_user_id");

                    b.Property<string>("ProductCode")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("product_code");

                    b.Property<string>("Purpose")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("purpose");

                    b.Property<Guid>("TenantUid")
                        .HasColumnType("uuid")
                        .HasColumnName("tenant_uid");

                    b.Property<string>("TokenHash")
                        .IsRequired()
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)")
                        .HasColumnName("token_hash");

                    // UsedAtUtc is the only nullable timestamp; CreatedAtUtc and ExpiresAtUtc are
                    // required.
                    b.Property<DateTime?>("UsedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("used_at_utc");

                    b.Property<Guid>("UserUid")
                        .HasColumnType("uuid")
                        .HasColumnName("user_uid");

                    b.HasKey("TokenUid");

                    // Unique, like ix_external_password_reset_tokens_token_hash. The two
                    // non-unique indexes that follow match the SQL-created ones on tenant and
                    // user, and on tenant, expiry and used time.
                    b.HasIndex("TokenHash")
                        .IsUnique();

                    b.HasIndex("TenantUid", "UserUid");

                    b.HasIndex("TenantUid", "ExpiresAtUtc", "UsedAtUtc");

                    b.ToTable("external_password_reset_tokens", "identity");
                });

            // Maps identity.users, the table the backfill inserts into and updates. UserUid has no
            // value generation configured, so every insert must supply it, as the backfill does
            // with resolved_user_uid.
            modelBuilder.Entity("Core.Persistence.Entities.IdentityUserEntity", b =>
                {
                    b.Property<Guid>("UserUid")
                        .HasColumnType("uuid")
                        .HasColumnName("user_uid");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    // DisplayName, FirstName, LastName and UserType are required. The backfill
                    // meets this by always deriving a display name through its fallback chain and
                    // by writing empty strings, not NULL, for missing first and last names.
                    b.Property<string>("DisplayName")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("display_name");

                    // EmailAddress and Username are optional and limited to 200 characters. The
                    // backfill writes NULL rather than an empty string for blank legacy values.
                    b.Property<string>("EmailAddress")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("email_address");

                    b.Property<string>("FirstName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)")
                        .HasColumnName("first_name");

                    b.Property<bool>("IsActive")
                        .HasColumnType("boolean")
                        .HasColumnName("is_active");

                    b.Property<string>("LastName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)")
                        .HasColumnName("last_name");

                    // PasswordHash is optional and up to 255 characters. The backfill copies a
                    // non-empty legacy password value into it unchanged and writes NULL otherwise.
                    b.Property<string>("PasswordHash")
                        .HasMaxLength(255)
                        .HasColumnType("character varying(255)")
                        .HasColumnName("password_hash");

                    // TenantUid is nullable in the model, although the backfill always sets it
                    // from the matched tenant.
                    b.Property<Guid?>("TenantUid")
                        .HasColumnType("uuid")
                        .HasColumnName("tenant_uid");

                    b.Property<DateTime>("UpdatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("updated_at_utc");

                    // UserType is required text of up to 50 characters. The backfill both writes
                    // 'external_consumer' and searches for it, comparing in lower case.
                    b.Property<string>("UserType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)")
                        .HasColumnName("user_type");

                    b.Property<string>("Username")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("username");

                    b.HasKey("UserUid");

                    b.HasIndex("TenantUid");

                    // Separate non-unique indexes on TenantUid and UserType. Nothing in the model
                    // makes email or username unique within a tenant.
                    b.HasIndex("UserType");

                    b.ToTable("users", "identity");
                });

            // Describes identity.legacy_user_links with the same nullability and lengths as the
            // CREATE TABLE in Up. LegacyUserId is text up to 128 characters, while LegacyTenantId
            // stays an integer.
            modelBuilder.Entity("Core.Persistence.Entities.LegacyUserLinkEntity", b =>
                {
                    // The key uses the same uuidv7() database default as the SQL table, so EF
                    // inserts can leave it to the database.
                    b.Property<Guid>("LegacyUserLinkUid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid")
                        .HasColumnName("legacy_user_link_uid")
                        .HasDefaultValueSql("uuidv7()");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    b.Property<string>("LegacyEmailAddress")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("legacy_email_address");

                    b.Property<int>("LegacyTenantId")
                        .HasColumnType("integer")
                        .HasColumnName("legacy_tenant_id");

                    b.Property<string>("LegacyUserId")
                        .IsRequired()
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)")
                        .HasColumnName("legacy_user_id");

                    b.Property<string>("LegacyUserKind")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("legacy_user_kind");

                    b.Property<string>("LegacyUsername")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("legacy_username");

                    b.Property<string>("MigrationState")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("migration_state");

                    b.Property<string>("PrimaryProvider")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("primary_provider");

                    b.Property<Guid>("PrincipalUid")
                        .HasColumnType("uuid")
                        .HasColumnName("principal_uid");

                    b.Property<string>("SourceProductArea")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("source_product_area");

                    b.Property<Guid>("TenantUid")
                        .HasColumnType("uuid")
                        .HasColumnName("tenant_uid");

                    b.Property<DateTime>("UpdatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("updated_at_utc");

                    b.HasKey("LegacyUserLinkUid");

                    b.HasIndex("TenantUid", "LegacyEmailAddress");

                    b.HasIndex("TenantUid", "PrincipalUid");

                    // Unique natural key on tenant, source area, kind and legacy id, the same
                    // columns as the SQL-created unique index; the other two indexes are
                    // non-unique.
                    b.HasIndex("TenantUid", "SourceProductArea", "LegacyUserKind", "LegacyUserId")
                        .IsUnique();

                    b.ToTable("legacy_user_links", "identity");
                });

            // Maps platform.billing_checkout_sessions. BillingCheckoutSessionUid has no value
            // generation, so every insert must set it. TenantUid here is a required string of up
            // to 256 characters, not a uuid.
            modelBuilder.Entity("Core.Persistence.Entities.Platform.BillingCheckoutSessionEntity", b =>
                {
                    b.Property<Guid>("BillingCheckoutSessionUid")
                        .HasColumnType("uuid")
                        .HasColumnName("billing_checkout_session_uid");

                    b.Property<string>("CancelUrl")
                        .IsRequired()
                        .HasMaxLength(1024)
                        .HasColumnType("character varying(1024)")
                        .HasColumnName("cancel_url");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    b.Property<string>("Email")
                        .IsRequired()
                        .HasMaxLength(320)
                        .HasColumnType("character varying(320)")
                        .HasColumnName("email");

                    b.Property<string>("PlanCode")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("plan_code");

                    b.Property<string>("ProductArea")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("product_area");

                    b.Property<string>("Provider")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)")
                        .HasColumnName("provider");

                    // SessionId is required and unique through the index below, so a second row
                    // with the same session id is rejected.
                    b.Property<string>("SessionId")
                        .IsRequired()
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)")
                        .HasColumnName("session_id");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("status");

                    b.Property<string>("SuccessUrl")
                        .IsRequired()
                        .HasMaxLength(1024)
                        .HasColumnType("character varying(1024)")
                        .HasColumnName("success_url");

                    b.Property<string>("TenantUid")
                        .IsRequired()
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)")
                        .HasColumnName("tenant_uid");

                    b.Property<DateTime>("UpdatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("updated_at_utc");

                    b.HasKey("BillingCheckoutSessionUid");

                    b.HasIndex("SessionId")
                        .IsUnique();

                    // Index on tenant then creation time, for listing a tenant's sessions in time
                    // order.
                    b.HasIndex("TenantUid", "CreatedAtUtc");

                    b.ToTable("billing_checkout_sessions", "platform");
                });

            // Maps platform.billing_processed_webhook_events. The unique (Provider, EventId) index
            // means an event from one provider can be stored only once, and inserting it a second
            // time fails. TenantUid and PayloadHash are optional.
            modelBuilder.Entity("Core.Persistence.Entities.Platform.BillingProcessedWebhookEventEntity", b =>
                {
                    b.Property<Guid>("BillingProcessedWebhookEventUid")
                        .HasColumnType("uuid")
                        .HasColumnName("billing_processed_webhook_event_uid");

                    b.Property<string>("EventId")
                        .IsRequired()
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)")
                        .HasColumnName("event_id");

                    b.Property<string>("EventType")
                        .IsRequired()
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)")
                        .HasColumnName("event_type");

                    b.Property<string>("PayloadHash")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)")
                        .HasColumnName("payload_hash");

                    b.Property<DateTime>("ProcessedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("processed_at_utc");

                    b.Property<string>("Provider")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)")
                        .HasColumnName("provider");

                    b.Property<string>("TenantUid")
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)")
                        .HasColumnName("tenant_uid");

                    b.HasKey("BillingProcessedWebhookEventUid");

                    b.HasIndex("Provider", "EventId")
                        .IsUnique();

                    // Non-unique index on provider then processing time, for range queries over
                    // one provider's events.
                    b.HasIndex("Provider", "ProcessedAtUtc");

                    b.ToTable("billing_processed_webhook_events", "platform");
                });

            // Maps platform.billing_subscription_states. The unique index on TenantUid allows at
            // most one state row per tenant value, whatever its product area or provider, because
            // neither is part of that index.
            modelBuilder.Entity("Core.Persistence.Entities.Platform.BillingSubscriptionStateEntity", b =>
                {
                    b.Property<Guid>("BillingSubscriptionStateUid")
                        .HasColumnType("uuid")
                        .HasColumnName("billing_subscription_state_uid");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    b.Property<string>("EntitlementState")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("entitlement_state");

                    b.Property<string>("LastEventType")
                        .IsRequired()
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)")
                        .HasColumnName("last_event_type");

                    b.Property<string>("PlanCode")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("plan_code");

                    b.Property<string>("ProductArea")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("product_area");

                    b.Property<string>("Provider")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)")
                        .HasColumnName("provider");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("status");

                    // SubscriptionId is the only optional text property here; LastEventType,
                    // EntitlementState and the rest are required.
                    b.Property<string>("SubscriptionId")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)")
                        .HasColumnName("subscription_id");

                    b.Property<string>("TenantUid")
                        .IsRequired()
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)")
                        .HasColumnName("tenant_uid");

                    b.Property<DateTime>("UpdatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("updated_at_utc");

                    b.HasKey("BillingSubscriptionStateUid");

                    b.HasIndex("TenantUid")
                        .IsUnique();

                    // Non-unique index on product area then update time, for scanning one area's
                    // states in update order.
                    b.HasIndex("ProductArea", "UpdatedAtUtc");

                    b.ToTable("billing_subscription_states", "platform");
                });

            // Maps platform.contact_intake_queue. Message and Notes are required unbounded text,
            // so an insert must set Notes even when it is empty. AttemptCount is a plain integer
            // with no default in the model.
            modelBuilder.Entity("Core.Persistence.Entities.Platform.ContactIntakeQueueEntity", b =>
                {
                    b.Property<Guid>("ContactIntakeUid")
                        .HasColumnType("uuid")
                        .HasColumnName("contact_intake_uid");

                    b.Property<int>("AttemptCount")
                        .HasColumnType("integer")
                        .HasColumnName("attempt_count");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    b.Property<string>("Message")
                        .IsRequired()
                        .HasColumnType("text")
                        .HasColumnName("message");

                    b.Property<string>("Notes")
                        .IsRequired()
                        .HasColumnType("text")
                        .HasColumnName("notes");

                    // ProcessedAtUtc is nullable. The (Status, CreatedAtUtc) index below lets a
                    // reader select the rows of one status in creation order.
                    b.Property<DateTime?>("ProcessedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("processed_at_utc");

                    b.Property<string>("ProductAreaCode")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("product_area_code");

                    b.Property<string>("SenderEmail")
                        .IsRequired()
                        .HasMaxLength(320)
                        .HasColumnType("character varying(320)")
                        .HasColumnName("sender_email");

                    b.Property<string>("SenderName")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("sender_name");

                    b.Property<string>("SourceHost")
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)")
                        .HasColumnName("source_host");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("status");

                    b.Property<string>("Subject")
                        .IsRequired()
                        .HasMaxLength(300)
                        .HasColumnType("character varying(300)")
                        .HasColumnName("subject");

                    b.Property<DateTime>("UpdatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("updated_at_utc");

                    b.HasKey("ContactIntakeUid");

                    b.HasIndex("Status", "CreatedAtUtc");

                    b.ToTable("contact_intake_queue", "platform");
                });

            // Maps platform.notification_outbox. Its key column has a uuidv7() default in the
            // database, and its required TenantUid references tenants through the relationship
            // configured at the end of this method.
            modelBuilder.Entity("Core.Persistence.Entities.Platform.PlatformNotificationOutboxEntity", b =>
                {
                    b.Property<Guid>("NotificationOutboxUid")
                        .HasColumnType("uuid")
                        .HasColumnName("notification_outbox_uid")
                        .HasDefaultValueSql("uuidv7()");

                    b.Property<int>("AttemptCount")
                        .HasColumnType("integer")
                        .HasColumnName("attempt_count");

                    b.Property<string>("Channel")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)")
                        .HasColumnName("channel");

                    b.Property<DateTime?>("CompletedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("completed_at_utc");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    // ExecuteAtUtc is required and, together with Status, forms the first index
                    // below, so rows of one status can be filtered or ordered by execution time.
                    b.Property<DateTime>("ExecuteAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("execute_at_utc");

                    // FailureReason and ProviderMessageId are required strings, so an insert must
                    // give them a non-null value, which may be empty, before any attempt has run.
                    b.Property<string>("FailureReason")
                        .IsRequired()
                        .HasColumnType("text")
                        .HasColumnName("failure_reason");

                    b.Property<DateTime?>("LastAttemptAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("last_attempt_at_utc");

                    // LegacyProductRowId is a nullable bigint and NotificationBatchUid a nullable
                    // uuid; this model indexes neither.
                    b.Property<long?>("LegacyProductRowId")
                        .HasColumnType("bigint")
                        .HasColumnName("legacy_product_row_id");

                    b.Property<Guid?>("NotificationBatchUid")
                        .HasColumnType("uuid")
                        .HasColumnName("notification_batch_uid");

                    b.Property<string>("NotificationKind")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)")
                        .HasColumnName("notification_kind");

                    b.Property<string>("PayloadJson")
                        .IsRequired()
                        .HasColumnType("jsonb")
                        .HasColumnName("payload_json");

                    b.Property<string>("ProductArea")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("product_area");

                    b.Property<string>("ProviderMessageId")
                        .IsRequired()
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)")
                        .HasColumnName("provider_message_id");

                    b.Property<string>("SourceSystem")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("source_system");

                    b.Property<DateTime?>("StartedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("started_at_utc");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)")
                        .HasColumnName("status");

                    // TenantUid is required. Through the Restrict relationship below, it points at
                    // a tenant that cannot be deleted while any outbox row references it.
                    b.Property<Guid>("TenantUid")
                        .HasColumnType("uuid")
                        .HasColumnName("tenant_uid");

                    b.HasKey("NotificationOutboxUid");

                    b.HasIndex("Status", "ExecuteAtUtc");

                    b.HasIndex("TenantUid", "CreatedAtUtc");

                    b.ToTable("notification_outbox", "platform");
                });

            // Maps tenancy.tenants. TenantId has no value generation, so callers set it.
            // TenantType is required, matching the NOT NULL column Up adds; the 'customer' default
            // exists only in the database, because the model declares none.
            modelBuilder.Entity("Core.Persistence.Entities.TenantEntity", b =>
                {
                    b.Property<Guid>("TenantId")
                        .HasColumnType("uuid")
                        .HasColumnName("tenant_id");

                    b.Property<bool>("ApiAccessEnabled")
                        .HasColumnType("boolean")
                        .HasColumnName("api_access_enabled");

                    b.Property<string>("DisplayName")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)")
                        .HasColumnName("display_name");

                    b.Property<bool>("IsActive")
                        .HasColumnType("boolean")
                        .HasColumnName("is_active");

                    b.Property<DateTime>("RevisionDateTimeUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("revision_date_time_utc");

                    // TenantCode is optional. Up's platform_owner update matches a tenant on this
                    // column or on TenantNumber.
                    b.Property<string>("TenantCode")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("tenant_code");

                    b.Property<int>("TenantNumber")
                        .HasColumnType("integer")
                        .HasColumnName("tenant_number");

                    b.Property<string>("TenantType")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("tenant_type");

                    b.HasKey("TenantId");

                    b.HasIndex("DisplayName");

                    // TenantNumber is unique, so each of the backfill's joins on tenant_number =
                    // c.tenantid matches at most one tenant per consumer and cannot duplicate
                    // consumer rows.
                    b.HasIndex("TenantNumber")
                        .IsUnique();

                    b.ToTable("tenants", "tenancy");
                });

            // Maps identity.user_auth_providers, which the two link inserts read for
            // primary_provider. The unique (UserUid, ProviderName) index allows one row per
            // provider for each user, so the backfill's ordering chooses among a user's different
            // providers.
            modelBuilder.Entity("Core.Persistence.Entities.UserAuthProviderEntity", b =>
                {
                    b.Property<Guid>("UserAuthProviderUid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid")
                        .HasColumnName("user_auth_provider_uid")
                        .HasDefaultValueSql("uuidv7()");

                    b.Property<DateTime>("CreatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("created_at_utc");

                    b.Property<string>("ProviderEmail")
                        .HasMaxLength(512)
                        .HasColumnType("character varying(512)")
                        .HasColumnName("provider_email");

                    b.Property<string>("ProviderName")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)")
                        .HasColumnName("provider_name");

                    // The property is ProviderPayloadJson, but the column is provider_payload,
                    // stored as jsonb; raw SQL has to use the column name.
                    b.Property<string>("ProviderPayloadJson")
                        .HasMaxLength(4000)
                        .HasColumnType("jsonb")
                        .HasColumnName("provider_payload");

                    b.Property<string>("ProviderUserId")
                        .IsRequired()
                        .HasMaxLength(512)
                        .HasColumnType("character varying(512)")
                        .HasColumnName("provider_user_id");

                    // UpdatedAtUtc is non-nullable in the model. The backfill still sorts it with
                    // NULLS LAST, which changes the order only if the column holds NULLs in the
                    // database.
                    b.Property<DateTime>("UpdatedAtUtc")
                        .HasColumnType("timestamp with time zone")
                        .HasColumnName("updated_at_utc");

                    b.Property<Guid>("UserUid")
                        .HasColumnType("uuid")
                        .HasColumnName("user_uid");

                    b.HasKey("UserAuthProviderUid");

                    // Non-unique index on provider name and provider user id, for finding a user
                    // from the provider's own id; the model does not require that pair to be
                    // unique.
                    b.HasIndex("ProviderName", "ProviderUserId");

                    b.HasIndex("UserUid", "ProviderName")
                        .IsUnique();

                    b.ToTable("user_auth_providers", "identity");
                });

            // This second block for ScopedApiKeyRuleEntity adds its relationship: every rule
            // requires an api key, and deleting the key deletes its rules in cascade.
            modelBuilder.Entity("Core.Persistence.Entities.ApiGateway.ScopedApiKeyRuleEntity", b =>
                {
                    b.HasOne("Core.Persistence.Entities.ApiGateway.ApiKeyEntity", "ApiKey")
                        .WithMany()
                        .HasForeignKey("ApiKeyUid")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired()
                        .HasConstraintName("f_k_scoped_api_key_rules_api_keys_api_key_temp_id");

                    // Exposes the related key on each rule; because WithMany() takes no argument,
                    // ApiKeyEntity has no collection navigation back to its rules.
                    b.Navigation("ApiKey");
                });

            // Grant relationships: role and user are required with cascade delete, so deleting
            // either one removes the grant rows that reference it.
            modelBuilder.Entity("Core.Persistence.Entities.Authorization.CoreGrantEntity", b =>
                {
                    b.HasOne("Core.Persistence.Entities.Authorization.CoreRoleEntity", "Role")
                        .WithMany()
                        .HasForeignKey("RoleUid")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired()
                        .HasConstraintName("f_k_grants__roles_role_temp_id");

                    // SetNull is possible only because TenantUid is nullable on the grant;
                    // deleting a tenant keeps its grants and clears their TenantUid.
                    b.HasOne("Core.Persistence.Entities.TenantEntity", "Tenant")
                        .WithMany()
                        .HasForeignKey("TenantUid")
                        .OnDelete(DeleteBehavior.SetNull)
                        .HasConstraintName("f_k_grants__tenants_tenant_temp_id");

                    // The foreign key to the identity user is UserUid; deleting a user row removes
                    // all of that user's grants in the database.
                    b.HasOne("Core.Persistence.Entities.IdentityUserEntity", "IdentityUser")
                        .WithMany()
                        .HasForeignKey("UserUid")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired()
                        .HasConstraintName("f_k_grants__identity_users_identity_user_temp_id");

                    b.Navigation("IdentityUser");

                    b.Navigation("Role");

                    b.Navigation("Tenant");
                });

            // Restrict means a tenant that still has outbox rows cannot be deleted until those
            // rows are removed or moved to another tenant; unlike grants, nothing cascades here.
            modelBuilder.Entity("Core.Persistence.Entities.Platform.PlatformNotificationOutboxEntity", b =>
                {
                    // Constraint names are stored exactly as written here, so raw SQL or a later
                    // migration that drops or renames this key must use the same name.
                    b.HasOne("Core.Persistence.Entities.TenantEntity", "Tenant")
                        .WithMany()
                        .HasForeignKey("TenantUid")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired()
                        .HasConstraintName("f_k_platform_notification_outbox__tenants_tenant_temp_id1");

                    b.Navigation("Tenant");
                });
#pragma warning restore 612, 618
        }
    }
}
