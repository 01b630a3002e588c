/*
 * Creates identity.password_reset_audit_events and three indexes in Up, and drops the table in
 * Down, all through raw PostgreSQL statements. The IF NOT EXISTS guards let Up run against a
 * database where the table or any of the indexes already exists.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Core.Persistence.Migrations;

[DbContext(typeof(CoreDbContext))]
[Migration("20260514033000_AddPasswordResetAuditEvents")]
public class AddPasswordResetAuditEvents : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // When an insert omits event_uid, the database fills it with uuidv7(). The defaults on
        // delivery_address (empty string), metadata_json (empty JSON object) and created_at_utc
        // let inserts omit those NOT NULL columns. The DESC index orders rows newest first for
        // each tenant and user. The correlation_id index is partial and covers only rows where
        // correlation_id is not null.
        migrationBuilder.Sql(@"CREATE TABLE IF NOT EXISTS identity.password_reset_audit_events
(
    event_uid uuid NOT NULL DEFAULT uuidv7(),
    tenant_uid uuid NOT NULL,
    user_uid uuid NOT NULL,
    product_code character varying(64) NOT NULL,
    purpose character varying(64) NOT NULL,
    event_type character varying(128) NOT NULL,
    outcome character varying(64) NOT NULL,
    delivery_address character varying(320) NOT NULL DEFAULT '',
    token_uid uuid NULL,
    correlation_id character varying(128) NULL,
    metadata_json jsonb NOT NULL DEFAULT '{}'::jsonb,
    created_at_utc timestamp with time zone NOT NULL DEFAULT now(),
    CONSTRAINT pk_password_reset_audit_events PRIMARY KEY (event_uid)
);

CREATE INDEX IF NOT EXISTS ix_password_reset_audit_events_tenant_user_created
    ON identity.password_reset_audit_events (tenant_uid, user_uid, created_at_utc DESC);

CREATE INDEX IF NOT EXISTS ix_password_reset_audit_events_event_type_created
    ON identity.password_reset_audit_events (event_type, created_at_utc DESC);

CREATE INDEX IF NOT EXISTS ix_password_reset_audit_events_correlation_id
    ON identity.password_reset_audit_events (correlation_id)
    WHERE correlation_id IS NOT NULL;");
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // In PostgreSQL, dropping the table also drops its indexes, so no separate DROP INDEX
        // statements are needed.
        migrationBuilder.Sql(@"DROP TABLE IF EXISTS identity.password_reset_audit_events;");
    }
}
