using System;
using Core.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Core.Persistence;

/// <summary>
/// DI registration for the Core platform database. Single database; schema isolation via "platform" schema.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers <see cref="CoreDbContext"/> and its <see cref="IDbContextFactory{TContext}"/> for the Core platform database.
    /// Connection string must be set at <c>ConnectionStrings:CoreDatabase</c> in configuration.
    /// </summary>
    public static IServiceCollection AddCorePlatformDatabase(
        this IServiceCollection services,
        IConfiguration configuration)
    {
        var connectionString = configuration.GetConnectionString("CoreDatabase")
            ?? configuration["ConnectionStrings:CoreDatabase"];
        // A whitespace-only value counts as missing, so the error is raised at startup instead of
        // on the first query.
        if (string.IsNullOrWhiteSpace(connectionString))
        {
            throw new InvalidOperationException(
                "ConnectionStrings:CoreDatabase is required for Core platform database access (contact intake, catalog, etc.).");
        }

        // The options are registered as a singleton because the factory added next is a singleton
        // that reuses them. With the default scoped options, the two registrations conflict.
        services.AddDbContext<CoreDbContext>(options => options.UseNpgsql(connectionString), optionsLifetime: ServiceLifetime.Singleton);
        services.AddDbContextFactory<CoreDbContext>(options => options.UseNpgsql(connectionString));

        return services;
    }
}
