// Quickstart: registers CoreDbContext, applies the migrations, saves a tenant, enqueues a
// contact intake for it and asks the validation helpers about it.
// Reads the connection string from ConnectionStrings__CoreDatabase.
using Core.Persistence;
using Core.Persistence.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

// Builds configuration from environment variables alone, gets a CoreDbContext from the registered
// factory, applies migrations, then finds or creates tenant 5000, queues one contact intake for it
// and prints what the validation helpers report. Migrations run first because every later step
// queries or writes tables they create. Looking the tenant up by number before inserting lets
// reruns reuse the stored row instead of adding another.
var configuration = new ConfigurationBuilder().AddEnvironmentVariables().Build();
using var services = new ServiceCollection().AddCorePlatformDatabase(configuration).BuildServiceProvider();
// Using declarations dispose in reverse order, so this context is disposed before the service
// provider that supplied its factory.
await using var context = await services.GetRequiredService<IDbContextFactory<CoreDbContext>>().CreateDbContextAsync();

await context.Database.MigrateAsync();
Console.WriteLine($"Migrations applied: {string.Join(", ", await context.Database.GetAppliedMigrationsAsync())}");

const int tenantNumber = 5000;
// SingleOrDefaultAsync yields null when no tenant has number 5000, and throws if more than one
// does.
var tenant = await context.Tenants.SingleOrDefaultAsync(t => t.TenantNumber == tenantNumber);
if (tenant == null)
{
    tenant = new TenantEntity
    {
        TenantId = StableIdHelper.CreateVersion7(),
        TenantNumber = tenantNumber,
        DisplayName = "Quickstart Tenant",
        IsActive = true,
        StatusCode = "active",
        TimezoneId = "UTC",
        LocaleKey = "en",
        CurrencyCode = "EUR",
        RevisionDateTimeUtc = DateTime.UtcNow,
    };
    context.Tenants.Add(tenant);
    // Saving here stores the tenant before any intake carrying its TenantId is queued.
    await context.SaveChangesAsync();
}

Console.WriteLine($"Tenant {tenant.TenantNumber} '{tenant.DisplayName}': {tenant.TenantId}");

var intake = ContactIntakeSubmission.Create("core", "quickstart.local", "Ada Lovelace", "ada@example.com", "Hello", "First contact from the quickstart.");
// Create is given no tenant, so the tenant id is assigned afterwards, before enqueueing.
intake.TenantId = tenant.TenantId;
await context.EnqueueContactIntakeAsync(intake);
Console.WriteLine($"Contact intake {intake.ContactIntakeUid} queued with status {intake.Status}");

var (canDelete, associated) = await ValidationHelpers.CanDeleteTenantAsync(context, tenant.TenantId);
Console.WriteLine($"Tenant exists: {await ValidationHelpers.TenantExistsAsync(context, tenant.TenantId)}");
// The suffix appears only when associated is non-empty; with two entries A and B it reads " (has
// A, B)".
Console.WriteLine($"Tenant can be deleted: {canDelete}{(associated.Count > 0 ? $" (has {string.Join(", ", associated)})" : string.Empty)}");
