/*
 * Checks that the current EF Core model of CoreDbContext can produce a creation script and still
 * agrees with the target model recorded in one named migration. The migration is created by
 * reflection from the context's assembly, and its target model is initialized so that relational
 * lookups such as table and column names work on it. Each table-mapped entity type is then
 * compared by table, primary key and column names. Differences go into a list, so one failure
 * reports all of them at once.
 */
using Core.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Xunit;

namespace Core.Persistence.Tests;

public class ModelTests
{
    [Fact]
    public void Model_builds_and_matches_the_consumer_bridge_target_model()
    {
        var options = new DbContextOptionsBuilder<CoreDbContext>()
            .UseNpgsql("Host=127.0.0.1;Database=unused")
            .Options;
        using var context = new CoreDbContext(options);

        Assert.False(string.IsNullOrWhiteSpace(context.Database.GenerateCreateScript()));

        var migration = (Migration)Activator.CreateInstance(typeof(CoreDbContext).Assembly
            .GetType("Core.Persistence.Migrations.AddExternalPasswordResetTokensAndConsumerUserBridge")!)!;
        // A migration's TargetModel is not finalized for runtime use; Initialize prepares it so
        // GetTableName and GetColumnName answer as they do on context.Model.
        var target = context.GetService<IModelRuntimeInitializer>().Initialize(migration.TargetModel!);
        var model = context.Model;
        var mismatches = new List<string>();
        // Entity types with no table name are skipped here and in the count at the end.
        foreach (var expected in target.GetEntityTypes().Where(e => e.GetTableName() != null))
        {
            var actual = model.FindEntityType(expected.Name);
            if (actual == null)
            {
                mismatches.Add($"{expected.Name}: not mapped");
                continue;
            }

            var table = StoreObjectIdentifier.Table(actual.GetTableName()!, actual.GetSchema());
            var expectedTable = StoreObjectIdentifier.Table(expected.GetTableName()!, expected.GetSchema());
            // Schema and table are compared as one string, so a null schema on both sides compares
            // equal as ".name".
            if ($"{expected.GetSchema()}.{expected.GetTableName()}" != $"{actual.GetSchema()}.{actual.GetTableName()}")
            {
                mismatches.Add($"{expected.Name}: table {actual.GetSchema()}.{actual.GetTableName()}, expected {expected.GetSchema()}.{expected.GetTableName()}");
            }

            var expectedKey = string.Join(",", expected.FindPrimaryKey()!.Properties.Select(p => p.Name));
            var actualKey = string.Join(",", actual.FindPrimaryKey()!.Properties.Select(p => p.Name));
            if (expectedKey != actualKey)
            {
                mismatches.Add($"{expected.Name}: key {actualKey}, expected {expectedKey}");
            }

            foreach (var property in expected.GetProperties())
            {
                // A property missing from the current model gives a null column, which differs
                // from the expected name and is reported.
                var column = actual.FindProperty(property.Name)?.GetColumnName(table);
                var expectedColumn = property.GetColumnName(expectedTable);
                if (column != expectedColumn)
                {
                    mismatches.Add($"{expected.Name}.{property.Name}: column {column}, expected {expectedColumn}");
                }
            }
        }

        // Pinning the count stops the test from passing with nothing compared if the target model
        // lookup ever yields no tables.
        Assert.Equal(17, target.GetEntityTypes().Count(e => e.GetTableName() != null));
        Assert.Empty(mismatches);
    }
}
