/*
 * Adds a tenant type column to tenants and a new table that maps legacy user identifiers to
 * principals, then fills that table from the existing consumer identity links and marks matching
 * tenants as platform owners. Each statement is guarded with IF NOT EXISTS or NOT EXISTS, so
 * running Up again on a partly migrated database skips work already done instead of failing. The
 * order matters: the table and its unique index must exist before the backfill, and the column
 * before the tenant update.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Core.Persistence.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(CoreDbContext))]
    [Migration("20260418000000_AddLegacyUserLinksAndTenantType")]
    public class AddLegacyUserLinksAndTenantType : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The NOT NULL default fills every existing tenant with 'customer', so the constraint
            // holds without a separate update; only the later statement changes some rows.
            migrationBuilder.Sql(
                """
                ALTER TABLE tenancy.tenants
                ADD COLUMN IF NOT EXISTS tenant_type character varying(64) NOT NULL DEFAULT 'customer';
                """);

            // The key is generated by uuidv7() when an insert omits it, while the natural key is
            // the four columns enforced by the unique index below; username, email and provider
            // may be null.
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

            // Allows one link per legacy user id within a tenant, product area and user kind; the
            // same id under another kind or area is a separate row.
            migrationBuilder.Sql(
                """
                CREATE UNIQUE INDEX IF NOT EXISTS ix_legacy_user_links_tenant_uid_source_product_area_legacy_user_kind_legacy_user_id
                ON identity.legacy_user_links (tenant_uid, source_product_area, legacy_user_kind, legacy_user_id);
                """);

            // Non-unique, so one principal can hold several legacy links in the same tenant.
            migrationBuilder.Sql(
                """
                CREATE INDEX IF NOT EXISTS ix_legacy_user_links_tenant_uid_principal_uid
                ON identity.legacy_user_links (tenant_uid, principal_uid);
                """);

            // Non-unique, and the email column is nullable, so rows without an email are still
            // stored and indexed.
            migrationBuilder.Sql(
                """
                CREATE INDEX IF NOT EXISTS ix_legacy_user_links_tenant_uid_legacy_email_address
                ON identity.legacy_user_links (tenant_uid, legacy_email_address);
                """);

            // The NOT EXISTS filter matches the unique index columns, so a rerun inserts only
            // missing links; for example, consumer id 42 is cast to '42' and is skipped if a
            // consumer link with '42' already exists for that tenant.
            migrationBuilder.Sql(
                """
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
                    c.tenant_uid,
                    c.legacy_tenant_id,
                    'OfferRunner',
                    'consumer',
                    c.legacy_consumer_id::text,
                    c.principal_uid,
                    c.legacy_username,
                    c.legacy_email_address,
                    c.primary_provider,
                    c.migration_state,
                    c.created_at_utc,
                    c.updated_at_utc
                FROM identity.consumer_identity_links c
                WHERE NOT EXISTS
                (
                    SELECT 1
                    FROM identity.legacy_user_links l
                    WHERE l.tenant_uid = c.tenant_uid
                      AND l.source_product_area = 'OfferRunner'
                      AND l.legacy_user_kind = 'consumer'
                      AND l.legacy_user_id = c.legacy_consumer_id::text
                );
                """);

            // Either condition is enough; tenants matching neither keep 'customer', and rerunning
            // this sets the same value again.
            migrationBuilder.Sql(
                """
                UPDATE tenancy.tenants
                SET tenant_type = 'platform_owner'
                WHERE tenant_code = 'elveto'
                   OR tenant_number = 4000;
                """);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its indexes and every copied row; the consumer links
            // it was filled from are left as they are.
            migrationBuilder.Sql(
                """
                DROP TABLE IF EXISTS identity.legacy_user_links;
                """);

            // Removes the column along with every platform_owner marking, so a later Up restores
            // the 'customer' default and runs the update again.
            migrationBuilder.Sql(
                """
                ALTER TABLE tenancy.tenants DROP COLUMN IF EXISTS tenant_type;
                """);
        }
    }
}
