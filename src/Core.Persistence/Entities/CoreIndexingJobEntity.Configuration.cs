using Microsoft.EntityFrameworkCore;

namespace Core.Persistence.Entities;

/// <summary>
/// EF Core entity for the search indexing job outbox with comprehensive validation and metadata tracking.
/// </summary>
[Microsoft.EntityFrameworkCore.Index(nameof(IndexName), nameof(Status))]
[Microsoft.EntityFrameworkCore.Index(nameof(TenantUid), nameof(ProductArea))]
[Microsoft.EntityFrameworkCore.Index(nameof(CreatedAtUtc))]
public partial class CoreIndexingJobEntity
{
    /// <summary>
    /// [Required] cannot fail on a non-nullable Guid, so validation does not prove these ids were
    /// set.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Required]
    public Guid EntityTypeUid { get; set; } = Guid.Empty;

    [System.ComponentModel.DataAnnotations.Required]
    public Guid EntityUid { get; set; } = Guid.Empty;

    /// <summary>
    /// Data-annotation validation rejects counts outside 0 to 100. EF Core does not turn Range into
    /// a column constraint.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Range(0, 100)]
    public int AttemptCount { get; set; } = 0;

    /// <summary>
    /// Error text over 2000 characters fails validation, so it must be shortened before it is
    /// stored.
    /// </summary>
    [System.ComponentModel.DataAnnotations.MaxLength(2000)]
    public string? LastError { get; set; }

    public DateTime? DispatchedAtUtc { get; set; }

    /// <summary>
    /// IsPending and IsCompleted read only Status and ignore these timestamps.
    /// </summary>
    public DateTime? CompletedAtUtc { get; set; }

    /// <summary>
    /// Gets whether this job is currently pending (not completed or failed).
    /// </summary>
    public bool IsPending => Status != "Completed" && Status != "Failed";

    /// <summary>
    /// Gets whether this job has completed successfully.
    /// </summary>
    public bool IsCompleted => Status == "Completed";

    /// <summary>
    /// Gets the age of this job in hours.
    /// </summary>
    public double AgeInHours => (DateTime.UtcNow - CreatedAtUtc).TotalHours;

    /// <summary>
    /// Gets whether this is a tenant-specific indexing job.
    /// </summary>
    public bool IsTenantSpecific => TenantUid.HasValue;
}

public static class CoreIndexingJobEntityConfiguration
{
    /// <summary>
    /// This has no effect unless it is called while the model is being built.
    /// </summary>
    public static void ConfigureCoreIndexingJob(this ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<CoreIndexingJobEntity>(entity =>
        {
            entity.ToTable("indexing_jobs", "indexing");
            entity.HasKey(e => e.JobUid);
            entity.Property(e => e.JobUid).ValueGeneratedNever();
            
            // Configure PayloadJson as JSONB for PostgreSQL
            entity.Property(e => e.PayloadJson).HasColumnType("jsonb");
            
            // These are the same column sets as the [Index] attributes on the class, so each set
            // resolves to one index. Changing only one side adds an extra index.
            entity.HasIndex(e => new { e.IndexName, e.Status });
            entity.HasIndex(e => new { e.TenantUid, e.ProductArea });
            entity.HasIndex(e => e.CreatedAtUtc);
        });
    }
}
