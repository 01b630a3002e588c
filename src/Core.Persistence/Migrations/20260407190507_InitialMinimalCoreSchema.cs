/*
 * Defines an EF Core migration for a PostgreSQL database. Up runs the CreateCoreTables and
 * CreateGrants helpers, turns on the ltree extension, and then creates the tenants, secret_entries
 * and user_auth_providers tables. Each of those three tables has a bigint identity key, and its
 * status, JSON, uid and timestamp columns get their defaults from the server. Down runs
 * DropCoreTables and then drops the three tables that Up creates here. No foreign keys are
 * declared for these tables, so the tenant, user and secret id columns are plain bigint values to
 * the database.
 */
using System;
using System.Text.Json;
using Core.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace Core.Persistence.Migrations
{
    /// <inheritdoc />
    public partial class InitialMinimalCoreSchema : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The helpers run in this order before any table defined below, so whatever they
            // create already exists when the later operations run.
            CreateCoreTables(migrationBuilder);
            CreateGrants(migrationBuilder);
            // Adds the ltree extension to the database model, which generates an
            // extension-creation step. It sits before the tenants table because tenant_path uses
            // the ltree type, and creating that column would fail if the type did not exist yet.
            migrationBuilder.AlterDatabase().Annotation("Npgsql:PostgresExtension:ltree", ",,");

            // Tenants form a hierarchy through tenant_parent_id and tenant_path. The parent id is
            // nullable, so a root tenant stores null there. Text defaults such as "active" or
            // "root" fill the column only when an insert leaves it out.
            migrationBuilder.CreateTable(
                name: "tenants",
                columns: table => new
                {
                    tenant_id = table.Column<long>(type: "int8", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    tenant_name = table.Column<string>(type: "varchar(120)", nullable: false),
                    tenant_display_name = table.Column<string>(type: "varchar(200)", nullable: false),
                    tenant_status = table.Column<string>(type: "varchar(20)", nullable: false, defaultValue: "active"),
                    tenant_type = table.Column<string>(type: "varchar(20)", nullable: false, defaultValue: "root"),
                    tenant_parent_id = table.Column<long>(type: "int8", nullable: true),
                    tenant_path = table.Column<string>(type: "ltree", nullable: false),
                    tenant_exposure = table.Column<string>(type: "varchar(20)", nullable: false, defaultValue: "private"),
                    tenant_description = table.Column<string>(type: "varchar(2000)", nullable: true),
                    tenant_affiliation_code = table.Column<string>(type: "varchar(50)", nullable: true),
                    tenant_settings = table.Column<JsonDocument>(type: "jsonb", nullable: false, defaultValueSql: "'{}'::jsonb"),
                    tenant_uid = table.Column<Guid>(type: "uuid", nullable: false, defaultValueSql: "gen_random_uuid()"),
                    tenant_created = table.Column<DateTimeOffset>(type: "timestamptz", nullable: false, defaultValueSql: "now()"),
                    tenant_modified = table.Column<DateTimeOffset>(type: "timestamptz", nullable: false, defaultValueSql: "now()")
                },
                constraints: table =>
                {
                    // tenant_id is generated by the database when an insert does not supply it.
                    // Because the column is an identity by default, an explicit value is still
                    // accepted.
                    table.PrimaryKey("PK_tenants", x => x.tenant_id);
                });

            // Every secret row must carry an owner tenant id, a provider key and a type.
            // secret_scope defaults to "platform" and must fit in varchar(10). secret_metadata
            // starts as an empty JSON object rather than null.
            migrationBuilder.CreateTable(
                name: "secret_entries",
                columns: table => new
                {
                    secret_id = table.Column<long>(type: "int8", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    secret_owner_tenant_id = table.Column<long>(type: "int8", nullable: false),
                    secret_name = table.Column<string>(type: "varchar(79)", nullable: false),
                    secret_display_name = table.Column<string>(type: "varchar(200)", nullable: false),
                    secret_provider_key = table.Column<string>(type: "varchar(50)", nullable: false),
                    secret_description = table.Column<string>(type: "varchar(2000)", nullable: true),
                    secret_type = table.Column<string>(type: "varchar(50)", nullable: false),
                    secret_scope = table.Column<string>(type: "varchar(10)", nullable: false, defaultValue: "platform"),
                    secret_status = table.Column<string>(type: "varchar(20)", nullable: false, defaultValue: "active"),
                    secret_metadata = table.Column<JsonDocument>(type: "jsonb", nullable: false, defaultValueSql: "'{}'::jsonb"),
                    secret_uid = table.Column<Guid>(type: "uuid", nullable: false, defaultValueSql: "gen_random_uuid()"),
                    secret_created = table.Column<DateTimeOffset>(type: "timestamptz", nullable: false, defaultValueSql: "now()"),
                    secret_modified = table.Column<DateTimeOffset>(type: "timestamptz", nullable: false, defaultValueSql: "now()")
                },
                constraints: table =>
                {
                    // secret_id is the only key or index declared for this table. Duplicate secret
                    // names under one tenant are therefore not rejected by this schema.
                    table.PrimaryKey("PK_secret_entries", x => x.secret_id);
                });

            // Each row links a user to an external identity from a provider and records the secret
            // row and owner tenant it uses. The email and display name may be null, but the
            // external id may not.
            migrationBuilder.CreateTable(
                name: "user_auth_providers",
                columns: table => new
                {
                    user_auth_provider_id = table.Column<long>(type: "int8", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    user_auth_provider_user_id = table.Column<long>(type: "int8", nullable: false),
                    user_auth_provider_owner_tenant_id = table.Column<long>(type: "int8", nullable: false),
                    user_auth_provider_secret_id = table.Column<long>(type: "int8", nullable: false),
                    user_auth_provider_provider_key = table.Column<string>(type: "varchar(50)", nullable: false),
                    user_auth_provider_external_id = table.Column<string>(type: "varchar(200)", nullable: false),
                    user_auth_provider_external_email = table.Column<string>(type: "varchar(200)", nullable: true),
                    user_auth_provider_external_display_name = table.Column<string>(type: "varchar(200)", nullable: true),
                    user_auth_provider_linked = table.Column<DateTimeOffset>(type: "timestamptz", nullable: false, defaultValueSql: "now()"),
                    user_auth_provider_uid = table.Column<Guid>(type: "uuid", nullable: false, defaultValueSql: "gen_random_uuid()"),
                    user_auth_provider_created = table.Column<DateTimeOffset>(type: "timestamptz", nullable: false, defaultValueSql: "now()")
                },
                constraints: table =>
                {
                    // user_auth_provider_linked and user_auth_provider_created both default to
                    // now(). When an insert leaves both out, they receive the same transaction
                    // time.
                    table.PrimaryKey("PK_user_auth_providers", x => x.user_auth_provider_id);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Runs before the three DropTable calls, mirroring how Up calls CreateCoreTables
            // first.
            DropCoreTables(migrationBuilder);

            // These three tables have no foreign keys to each other, so dropping them in this
            // order does not break any reference between them.
            migrationBuilder.DropTable(
                name: "secret_entries");

            migrationBuilder.DropTable(
                name: "tenants");

            migrationBuilder.DropTable(
                name: "user_auth_providers");
        }
    }
}
