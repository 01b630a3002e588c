using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;

namespace Core.Persistence;

/// <summary>
/// Design-time factory for EF Core migrations.
/// </summary>
public class CoreDbContextFactory : IDesignTimeDbContextFactory<CoreDbContext>
{
    /// <summary>
    /// Called by EF Core design-time tools such as migrations. The args are ignored, so the context
    /// always targets the fixed local PostgreSQL connection below.
    /// </summary>
    public CoreDbContext CreateDbContext(string[] args)
    {
        var builder = new DbContextOptionsBuilder<CoreDbContext>();
        
        // For migrations, use a default connection string. In production, this would come from configuration.
        var connectionString = "Host=localhost;Port=5432;Database=core_local;Username=app_user;Password=<password>";
        builder.UseNpgsql(connectionString);
        
        return new CoreDbContext(builder.Options);
    }
}
