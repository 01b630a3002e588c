/*
 * Creates a PostgreSQL database with a unique name for one test class and drops it again on
 * disposal. The server comes from the ConnectionStrings__CoreDatabase environment variable, or a
 * local default. Create and drop run through the "postgres" maintenance database, because a
 * database cannot drop itself while connected to it. After creating the database, the constructor
 * runs stubs/uuidv7.sql, located by walking up from the build output directory. Contexts and raw
 * SQL calls each open their own connection.
 */
using Core.Persistence;
using Microsoft.EntityFrameworkCore;
using Npgsql;

namespace Core.Persistence.Tests;

/// <summary>
/// A fresh PostgreSQL database for one test class, with the uuidv7() stand-in loaded.
/// </summary>
public sealed class PostgresDatabase : IDisposable
{
    private static readonly string Server = Environment.GetEnvironmentVariable("ConnectionStrings__CoreDatabase")
        ?? "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres";

    private static readonly string Admin = new NpgsqlConnectionStringBuilder(Server) { Database = "postgres" }.ConnectionString;

    /// <summary>
    /// The "N" format gives 32 lowercase hex digits without hyphens, so the name also works
    /// unquoted in CREATE DATABASE.
    /// </summary>
    private readonly string name = "core_test_" + Guid.NewGuid().ToString("N");

    public PostgresDatabase()
    {
        using (var admin = new NpgsqlConnection(Admin))
        {
            admin.Open();
            using var create = new NpgsqlCommand($"CREATE DATABASE {name}", admin);
            create.ExecuteNonQuery();
        }

        // Pooling is off, so each disposed connection really closes instead of staying attached to
        // this database.
        ConnectionString = new NpgsqlConnectionStringBuilder(Server) { Database = name, Pooling = false }.ConnectionString;
        Execute(File.ReadAllText(Path.Combine(RepositoryRoot, "stubs", "uuidv7.sql")));
    }

    public static string RepositoryRoot { get; } = FindRoot();

    public string ConnectionString { get; }

    public CoreDbContext CreateContext() => new(new DbContextOptionsBuilder<CoreDbContext>().UseNpgsql(ConnectionString).Options);

    /// <summary>
    /// Runs through ExecuteScalar and discards the result.
    /// </summary>
    public void Execute(string sql) => Scalar(sql);

    public object? Scalar(string sql)
    {
        using var connection = new NpgsqlConnection(ConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        return command.ExecuteScalar();
    }

    public void Dispose()
    {
        // Idle pooled connections are released first, and WITH (FORCE) ends any sessions still
        // connected, so the drop is not blocked.
        NpgsqlConnection.ClearAllPools();
        using var admin = new NpgsqlConnection(Admin);
        admin.Open();
        using var drop = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{name}\" WITH (FORCE)", admin);
        drop.ExecuteNonQuery();
    }

    private static string FindRoot()
    {
        var directory = new DirectoryInfo(AppContext.BaseDirectory);
        // With no such directory anywhere up to the root, Parent becomes null and the next pass
        // throws.
        while (!File.Exists(Path.Combine(directory.FullName, "stubs", "uuidv7.sql")))
        {
            directory = directory.Parent!;
        }

        return directory.FullName;
    }
}
