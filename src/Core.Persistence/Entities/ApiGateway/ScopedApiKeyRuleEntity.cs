/*
 * Stores one scope rule for an API key, keeping allowed methods and path patterns as raw JSON text
 * capped at 2000 and 4000 characters; the class never parses them.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Core.Persistence.Entities.ApiGateway
{
    public class ScopedApiKeyRuleEntity
    {
        public Guid ScopeUid { get; set; }

        public Guid ApiKeyUid { get; set; }

        public Guid? TenantUid { get; set; }

        [MaxLength(2000)]
        public string? AllowedMethodsJson { get; set; }

        [MaxLength(4000)]
        public string? AllowedPathPatternsJson { get; set; }

        public DateTime CreatedAtUtc { get; set; }

        public DateTime UpdatedAtUtc { get; set; }

        /// <summary>
        /// Stays null unless loaded or assigned; ApiKeyUid and ApiKeyId are set independently of
        /// it.
        /// </summary>
        public ApiKeyEntity? ApiKey { get; set; }

        public Guid? TenantId { get; set; }

        public Guid? ApiKeyId { get; set; }

        public int? SortOrder { get; set; }
    }
}
