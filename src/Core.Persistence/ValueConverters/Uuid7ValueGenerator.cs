using Core.Primitives;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.ValueGeneration;

namespace Core.Persistence.ValueConverters
{
    /// <summary>
    /// EF Core value generator for Uuid7 values.
    /// </summary>
    public sealed class Uuid7ValueGenerator : ValueGenerator<Uuid7>
    {
        public override Uuid7 Next(EntityEntry entry)
            => Uuid7.New();

        /// <summary>
        /// False means EF Core keeps the generated value as the permanent key and writes it on
        /// insert.
        /// </summary>
        public override bool GeneratesTemporaryValues => false;
    }
}
