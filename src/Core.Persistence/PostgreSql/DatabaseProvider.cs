namespace Core.Persistence.PostgreSql;

/// <summary>
/// Supported database providers.
/// </summary>
public enum DatabaseProvider
{
    /// <summary>
    /// PostgreSQL database.
    /// </summary>
    PostgreSql,

    /// <summary>
    /// SQL Server database.
    /// </summary>
    SqlServer,

    /// <summary>
    /// Oracle database.
    /// </summary>
    Oracle
}
