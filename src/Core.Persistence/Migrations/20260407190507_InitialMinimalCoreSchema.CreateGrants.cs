/*
 * Creates the auth.grants table, where each row links a required role to an optional user and an
 * optional tenant, with optional JSON attributes and a validity window. CreateGrants is a static
 * helper of the partial migration class. Its foreign keys need identity.users, auth.roles and
 * tenancy.tenants to exist before it runs.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Core.Persistence;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

namespace Core.Persistence.Migrations;
public partial class InitialMinimalCoreSchema : Migration
{
    private static void CreateGrants(MigrationBuilder migrationBuilder)
    {
        // If an insert leaves out grant_uid, effective_from_utc or created_at_utc, the server
        // fills them from uuidv7() and now().
        migrationBuilder.CreateTable(
            name: "grants",
            schema: "auth",
            columns: table => new
            {
                grant_uid = table.Column<Guid>(type: "uuid", nullable: false, defaultValueSql: "uuidv7()"),
                tenant_uid = table.Column<Guid>(type: "uuid", nullable: true),
                user_uid = table.Column<Guid>(type: "uuid", nullable: true),
                role_uid = table.Column<Guid>(type: "uuid", nullable: false),
                attributes_json = table.Column<string>(type: "jsonb", nullable: true),
                effective_from_utc = table.Column<DateTime>(type: "timestamp without time zone", nullable: false, defaultValueSql: "now()"),
                effective_to_utc = table.Column<DateTime>(type: "timestamp without time zone", nullable: true),
                created_at_utc = table.Column<DateTime>(type: "timestamp without time zone", nullable: false, defaultValueSql: "now()")
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_grants", x => x.grant_uid);
                // Deleting a user also deletes that user's grants. Because user_uid is nullable, a
                // row with a null user_uid is not checked against identity.users.
                table.ForeignKey(
                    name: "f_k_grants__identity_users_identity_user_temp_id",
                    column: x => x.user_uid,
                    principalSchema: "identity",
                    principalTable: "users",
                    principalColumn: "user_uid",
                    onDelete: ReferentialAction.Cascade);
                // Deleting a role deletes every grant that points to it.
                table.ForeignKey(
                    name: "f_k_grants__roles_role_temp_id",
                    column: x => x.role_uid,
                    principalSchema: "auth",
                    principalTable: "roles",
                    principalColumn: "role_uid",
                    onDelete: ReferentialAction.Cascade);
                // Deleting a tenant keeps its grants but sets their tenant_uid to null. This
                // constraint targets the tenant_id column, not a tenant_uid column.
                table.ForeignKey(
                    name: "f_k_grants__tenants_tenant_temp_id",
                    column: x => x.tenant_uid,
                    principalSchema: "tenancy",
                    principalTable: "tenants",
                    principalColumn: "tenant_id",
                    onDelete: ReferentialAction.SetNull);
            });
    }
}
