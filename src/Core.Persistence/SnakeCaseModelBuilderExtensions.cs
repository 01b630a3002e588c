using System;
using System.Linq;
using System.Text;
using Microsoft.EntityFrameworkCore;

namespace Core.Persistence;

/// <summary>
/// Extension methods for applying snake_case naming convention to EF Core models.
/// </summary>
public static class SnakeCaseModelBuilderExtensions
{
    /// <summary>
    /// Transforms model names to snake_case (lowercase with underscores).
    /// Applies to: table names, column names, constraint names, and index names.
    /// </summary>
    public static ModelBuilder ApplySnakeCaseConvention(this ModelBuilder modelBuilder)
    {
        // Only entity types already in the model are renamed, so call this after every entity is
        // configured.
        foreach (var entityType in modelBuilder.Model.GetEntityTypes())
        {
            // Transform table name
            entityType.SetTableName(ToSnakeCase(entityType.GetTableName() ?? entityType.ClrType.Name));

            // Transform column names
            foreach (var property in entityType.GetProperties())
            {
                // Column names are rebuilt from the CLR property name, which replaces any column
                // name set earlier.
                property.SetColumnName(ToSnakeCase(property.Name));
            }

            // Transform key names
            foreach (var key in entityType.GetKeys())
            {
                key.SetName(ToSnakeCase(key.GetName() ?? ""));
            }

            // Transform foreign key names
            foreach (var foreignKey in entityType.GetForeignKeys())
            {
                foreignKey.SetConstraintName(ToSnakeCase(foreignKey.GetConstraintName() ?? ""));
            }

            // Transform index names
            foreach (var index in entityType.GetIndexes())
            {
                index.SetDatabaseName(ToSnakeCase(index.GetDatabaseName() ?? ""));
            }
        }

        return modelBuilder;
    }

    /// <summary>
    /// Converts PascalCase to snake_case.
    /// </summary>
    public static string ToSnakeCase(string input)
    {
        // Null or empty input is returned unchanged.
        if (string.IsNullOrEmpty(input))
            return input;

        var result = new StringBuilder();
        result.Append(char.ToLowerInvariant(input[0]));

        for (int i = 1; i < input.Length; i++)
        {
            // Every uppercase letter gets its own underscore, so "HTTPUrl" becomes "h_t_t_p_url".
            // Digits and existing underscores are copied unchanged.
            if (char.IsUpper(input[i]))
            {
                result.Append('_');
                result.Append(char.ToLowerInvariant(input[i]));
            }
            else
            {
                result.Append(input[i]);
            }
        }

        return result.ToString();
    }
}
