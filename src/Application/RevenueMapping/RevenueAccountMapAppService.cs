/*
 * Revenue account map: list, save (one per component) and delete.
 */
namespace RenneVel.GeneralLedger.RevenueMapping;

public class RevenueAccountMapAppService(IServiceProvider services) : CrudAppService<RevenueAccountMapping, Guid, RevenueAccountMapDto>(services), IRevenueAccountMapAppService, ITransientDependency
{
    protected override RevenueAccountMapDto ToDto(RevenueAccountMapping entity) => entity.ToDto();

    /// <summary>
    /// A blank or whitespace component is rejected before any lookup. Only the account's existence
    /// is checked, not its statement class.
    /// </summary>
    protected override async Task<string?> CheckAsync(RevenueAccountMapping entity)
        => string.IsNullOrWhiteSpace(entity.Component) ? "GeneralLedger:NameRequired"
            : await Db.Accounts.AnyAsync(a => a.Id == entity.AccountId) ? null : "GeneralLedger:UnknownAccount";

    public async Task<ResultDto<List<RevenueAccountMapDto>>> GetListAsync()
        => Ok((await Db.RevenueAccountMaps.OrderBy(m => m.Component).ToListAsync()).Select(ToDto).ToList());

    /// <summary>
    /// One mapping is kept per component. A mapping found by the exact input text is reused and
    /// only its AccountId changes. Otherwise a new one is created with the trimmed text, where null
    /// becomes empty, which CheckAsync rejects as blank. The flag passed on tells SaveAsync whether
    /// the entity is new.
    /// </summary>
    public async Task<ResultDto<RevenueAccountMapDto>> SaveAsync(SaveRevenueAccountMapInput input)
    {
        var existing = await Db.RevenueAccountMaps.FirstOrDefaultAsync(m => m.Component == input.Component);
        var entity = existing ?? new RevenueAccountMapping { Component = input.Component?.Trim() ?? "" };
        entity.AccountId = input.AccountId;
        return await SaveAsync(entity, existing == null);
    }

    public Task<ResultDto> DeleteAsync(Guid id) => DeleteEntityAsync(id);
}
