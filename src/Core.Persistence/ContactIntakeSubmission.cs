/*
 * Turns raw contact-form fields into a queued intake row and saves it through the database
 * context. Create checks and trims the inputs, then stamps the new entity "Queued" with zero
 * attempts. The entity overload adds that entity and saves it. The field overload calls Create and
 * passes its result to the entity overload.
 */
using Core.Persistence.Entities.Platform;

namespace Core.Persistence;

public static class ContactIntakeSubmission
{
    public static ContactIntakeQueueEntity Create(
        string productAreaCode,
        string? sourceHost,
        string senderName,
        string senderEmail,
        string subject,
        string message,
        DateTime? utcNow = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(productAreaCode);
        ArgumentException.ThrowIfNullOrWhiteSpace(senderName);
        ArgumentException.ThrowIfNullOrWhiteSpace(senderEmail);
        ArgumentException.ThrowIfNullOrWhiteSpace(message);

        // Reading the clock once keeps CreatedAtUtc and UpdatedAtUtc equal, and passing utcNow
        // fixes both values.
        var now = utcNow ?? DateTime.UtcNow;

        return new ContactIntakeQueueEntity
        {
            ContactIntakeUid = Core.Primitives.Uuid7.New().ToGuid(),
            ProductAreaCode = productAreaCode.Trim(),
            SourceHost = string.IsNullOrWhiteSpace(sourceHost) ? null : sourceHost.Trim(),
            SenderName = senderName.Trim(),
            SenderEmail = senderEmail.Trim(),
            Subject = subject.Trim(),
            Message = message.Trim(),
            Status = "Queued",
            AttemptCount = 0,
            Notes = string.Empty,
            CreatedAtUtc = now,
            UpdatedAtUtc = now
        };
    }

    public static async Task<int> EnqueueContactIntakeAsync(
        this CoreDbContext db,
        ContactIntakeQueueEntity entity,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(db);
        ArgumentNullException.ThrowIfNull(entity);

        db.ContactIntakeQueue.Add(entity);
        // The returned count comes from SaveChangesAsync, so it also covers any other pending
        // changes this context already tracks.
        return await db.SaveChangesAsync(cancellationToken).ConfigureAwait(false);
    }

    public static Task<int> EnqueueContactIntakeAsync(
        this CoreDbContext db,
        string productAreaCode,
        string? sourceHost,
        string senderName,
        string senderEmail,
        string subject,
        string message,
        DateTime? utcNow = null,
        CancellationToken cancellationToken = default)
    {
        var entity = Create(
            productAreaCode,
            sourceHost,
            senderName,
            senderEmail,
            subject,
            message,
            utcNow);

        return db.EnqueueContactIntakeAsync(entity, cancellationToken);
    }
}
