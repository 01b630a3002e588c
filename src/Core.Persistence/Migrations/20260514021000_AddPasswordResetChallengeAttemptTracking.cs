/*
 * Adds three columns for tracking failed attempts and lockout, plus a lookup index, to
 * identity.external_password_reset_tokens using raw PostgreSQL statements. Every statement is
 * guarded with IF EXISTS or IF NOT EXISTS, so Up and Down skip a missing table and skip columns or
 * indexes already in the target state. Down undoes Up in reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Core.Persistence.Migrations;

[DbContext(typeof(CoreDbContext))]
[Migration("20260514021000_AddPasswordResetChallengeAttemptTracking")]
public class AddPasswordResetChallengeAttemptTracking : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // failed_attempt_count is NOT NULL with DEFAULT 0, so rows already in the table get 0 when
        // the column is added. The two timestamp columns are nullable, so existing rows get null.
        // The index leads with tenant_uid, user_uid and purpose, so lookups that filter on those
        // three columns can use it.
        migrationBuilder.Sql(@"ALTER TABLE IF EXISTS identity.external_password_reset_tokens
    ADD COLUMN IF NOT EXISTS failed_attempt_count integer NOT NULL DEFAULT 0;

ALTER TABLE IF EXISTS identity.external_password_reset_tokens
    ADD COLUMN IF NOT EXISTS last_failed_attempt_at_utc timestamp with time zone NULL;

ALTER TABLE IF EXISTS identity.external_password_reset_tokens
    ADD COLUMN IF NOT EXISTS locked_until_utc timestamp with time zone NULL;

CREATE INDEX IF NOT EXISTS ix_external_password_reset_tokens_active_purpose
    ON identity.external_password_reset_tokens (tenant_uid, user_uid, purpose, used_at_utc);");
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // The index is dropped before the columns. Because of the IF EXISTS guards, rollback still
        // succeeds when the table is absent or some of these columns were never added.
        migrationBuilder.Sql(@"DROP INDEX IF EXISTS identity.ix_external_password_reset_tokens_active_purpose;

ALTER TABLE IF EXISTS identity.external_password_reset_tokens
    DROP COLUMN IF EXISTS locked_until_utc;

ALTER TABLE IF EXISTS identity.external_password_reset_tokens
    DROP COLUMN IF EXISTS last_failed_attempt_at_utc;

ALTER TABLE IF EXISTS identity.external_password_reset_tokens
    DROP COLUMN IF EXISTS failed_attempt_count;");
    }
}
