/*
 * Generic CRUD base; a check returns the key of the refusing text, or null.
 */
using Volo.Abp;

namespace RenneVel.GeneralLedger;

/// <summary>
/// Subclasses supply ToDto and may override the query and the save and delete checks; a check
/// returns a text key that becomes a localized failure.
/// </summary>
public abstract class CrudAppService<TEntity, TKey, TDto>(IServiceProvider services) : GeneralLedgerAppService(services) where TEntity : class
{
    protected abstract TDto ToDto(TEntity entity);

    /// <summary>
    /// By default the filter is ignored and the whole set is returned unordered.
    /// </summary>
    protected virtual IQueryable<TEntity> Query(string? filter) => Db.Set<TEntity>();

    protected virtual Task<string?> CheckAsync(TEntity entity) => Task.FromResult<string?>(null);

    protected virtual Task<string?> CheckDeleteAsync(TEntity entity) => Task.FromResult<string?>(null);

    public virtual async Task<ResultDto<TDto>> GetAsync(TKey id)
        => await Db.Set<TEntity>().FindAsync(id) is { } entity ? Ok(ToDto(entity)) : Fail<TDto>("GeneralLedger:NotFound");

    /// <summary>
    /// The whole filtered query is loaded and mapped, then Page cuts the requested page while the
    /// total stays the full count.
    /// </summary>
    protected async Task<ResultDto<PagedResultDto<TDto>>> ListAsync(string? filter, PagedAndSortedResultRequestDto input)
        => Ok(Page((await Query(filter).ToListAsync()).Select(ToDto), input));

    /// <summary>
    /// isNew decides whether the entity is added; when a check refuses an existing entity, it is
    /// reloaded so changes already applied to it are not sent by a later SaveChanges on the same
    /// context.
    /// </summary>
    protected async Task<ResultDto<TDto>> SaveAsync(TEntity entity, bool isNew)
    {
        if (await CheckAsync(entity) is { } refusal)
        {
            if (!isNew) await Db.Entry(entity).ReloadAsync();
            return Fail<TDto>(refusal);
        }
        if (isNew) Db.Add(entity);
        await Db.SaveChangesAsync();
        return Ok(ToDto(entity));
    }

    protected async Task<ResultDto<TDto>> UpdateEntityAsync(TKey id, Action<TEntity> apply)
    {
        // apply changes the tracked entity before SaveAsync runs the check on it.
        if (await Db.Set<TEntity>().FindAsync(id) is not { } entity) return Fail<TDto>("GeneralLedger:NotFound");
        apply(entity);
        return await SaveAsync(entity, false);
    }

    protected async Task<ResultDto> DeleteEntityAsync(TKey id)
    {
        if (await Db.Set<TEntity>().FindAsync(id) is not { } entity) return Fail("GeneralLedger:NotFound");
        // A refused delete leaves the entity untouched and returns the refusal.
        if (await CheckDeleteAsync(entity) is { } refusal) return Fail(refusal);
        Db.Remove(entity);
        await Db.SaveChangesAsync();
        return Ok();
    }

    /* For deletes whose interface returns no result: a refusal surfaces as a user-friendly error. */
    protected async Task DeleteOrThrowAsync(TKey id)
    {
        var result = await DeleteEntityAsync(id);
        // Only the first error's message and code are carried into the exception.
        if (!result.IsSuccess) throw new UserFriendlyException(result.Errors[0].Message, result.Errors[0].Code);
    }
}
