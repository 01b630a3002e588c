using System;

namespace Core.Persistence
{
    /// <summary>
    /// Helper for generating UUIDv7 tokens for persistence IDs.
    /// </summary>
    public static class StableIdHelper
    {
        /// <summary>
        /// Version 7 GUIDs begin with a millisecond timestamp, so ids roughly sort by creation
        /// time.
        /// </summary>
        public static Guid CreateVersion7()
        {
            // Delegate to platform UUID v7 generator
            return Guid.CreateVersion7();
        }
    }
}
