/*
 * Reverts the core schema by dropping its tables from the config, auth, apigateway, identity,
 * tenancy and platform schemas. Each call queues one operation on the given builder, which runs
 * them in the order they are queued.
 */
using Core.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.Json;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace Core.Persistence.Migrations
{
    public partial class InitialMinimalCoreSchema : Migration
    {
        /// <summary>
        /// Static, so it uses only the builder it is given and no instance state of the migration.
        /// </summary>
        private static void DropCoreTables(MigrationBuilder migrationBuilder)
        {
            // Every DropTable names the schema explicitly, so tables sharing a name in different
            // schemas are not confused.
            migrationBuilder.DropTable(
                name: "configuration_entries",
                schema: "config");

            migrationBuilder.DropTable(
                name: "grants",
                schema: "auth");

            migrationBuilder.DropTable(
                name: "scoped_api_key_rules",
                schema: "apigateway");

            migrationBuilder.DropTable(
                name: "secret_entries",
                schema: "config");

            migrationBuilder.DropTable(
                name: "user_auth_providers",
                schema: "identity");

            migrationBuilder.DropTable(
                name: "users",
                schema: "identity");

            migrationBuilder.DropTable(
                name: "roles",
                schema: "auth");

            migrationBuilder.DropTable(
                name: "tenants",
                schema: "tenancy");

            migrationBuilder.DropTable(
                name: "api_keys",
                schema: "apigateway");

            // These six use the same DropTable call, which fails if the table does not exist.
            migrationBuilder.DropTable(name: "consumer_identity_links", schema: "identity");
            migrationBuilder.DropTable(name: "billing_checkout_sessions", schema: "platform");
            migrationBuilder.DropTable(name: "billing_processed_webhook_events", schema: "platform");
            migrationBuilder.DropTable(name: "billing_subscription_states", schema: "platform");
            migrationBuilder.DropTable(name: "contact_intake_queue", schema: "platform");
            migrationBuilder.DropTable(name: "notification_outbox", schema: "platform");

            // The later migrations' Down methods drop these two already when the whole chain is reverted.
            migrationBuilder.Sql("DROP TABLE IF EXISTS identity.external_password_reset_tokens;");
            // IF EXISTS makes each statement a no-op when the table is already gone, so this
            // succeeds whether or not those later Down methods ran first.
            migrationBuilder.Sql("DROP TABLE IF EXISTS identity.legacy_user_links;");
        }
    }
}
