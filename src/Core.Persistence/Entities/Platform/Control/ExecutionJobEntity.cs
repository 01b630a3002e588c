/*
 * Execution job row whose [Column] attributes bind most properties to snake_case column names.
 * Renaming such a property keeps its column, while changing an attribute string moves the mapping.
 * ExecutionJobUid, AvailableAttemptUid and SelectedTenantAccountUid carry no attribute, so their
 * column names come from EF Core conventions unless configured otherwise.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Persistence.Entities.Platform.Control;

public class ExecutionJobEntity
{
    public Guid ExecutionJobUid { get; set; }

    [Column("idempotency_key")]
    public string? IdempotencyKey { get; set; }

    [Column("status")]
    public string? Status { get; set; }

    public Guid? AvailableAttemptUid { get; set; }

    [Column("execution_context_uid")]
    public Guid? ExecutionContextUid { get; set; }

    /// <summary>
    /// Id is a separate string column, distinct from the Guid ExecutionJobUid.
    /// </summary>
    [Column("id")]
    public string? Id { get; set; }

    [Column("worker_implementation_type")]
    public string? WorkerImplementationType { get; set; }

    [Column("queue_name")]
    public string? QueueName { get; set; }

    [Column("api_name")]
    public string? ApiName { get; set; }

    [Column("command")]
    public string? Command { get; set; }

    /// <summary>
    /// Stored as PostgreSQL jsonb, so the database rejects text that is not valid JSON when the row
    /// is written.
    /// </summary>
    [Column("request_payload_json", TypeName = "jsonb")]
    public string? RequestPayloadJson { get; set; }

    [Column("attempt_uid")]
    public Guid? AttemptUid { get; set; }

    [Column("plugin_uid")]
    public Guid? PluginUid { get; set; }

    [Column("durable_effect_uid")]
    public Guid? DurableEffectUid { get; set; }

    [Column("artifact_id")]
    public string? ArtifactId { get; set; }

    [Column("attempt_count")]
    public int? AttemptCount { get; set; }

    [Column("max_attempts")]
    public int? MaxAttempts { get; set; }

    public long? SelectedTenantAccountUid { get; set; }
}
