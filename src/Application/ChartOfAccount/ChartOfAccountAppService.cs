/*
 * The chart of accounts: the account CRUD under the chart's DTOs.
 */
using RenneVel.GeneralLedger.Account;

namespace RenneVel.GeneralLedger.ChartOfAccount;

/// <summary>
/// Exposes the account CRUD of AccountAppServiceBase with accounts mapped through ToChartDto.
/// </summary>
public class ChartOfAccountAppService(IServiceProvider services) : AccountAppServiceBase<ChartOfAccountDto>(services), IChartOfAccountAppService, ITransientDependency
{
    protected override ChartOfAccountDto ToDto(LedgerAccount entity) => entity.ToChartDto();

    /// <summary>
    /// The filter is handed to the base query, and paging then happens in memory over the whole
    /// filtered list.
    /// </summary>
    public Task<ResultDto<PagedResultDto<ChartOfAccountDto>>> GetListAsync(ChartOfAccountGetListDto input) => ListAsync(input.Filter, input);

    /// <summary>
    /// The identifier from the input is passed to the shared account creation.
    /// </summary>
    public Task<ResultDto<ChartOfAccountDto>> CreateAsync(CreateChartOfAccountDto input) => CreateAccountAsync(input, input.Identifier);

    public Task<ResultDto<ChartOfAccountDto>> UpdateAsync(Guid id, UpdateChartOfAccountDto input) => UpdateAccountAsync(id, input);

    /// <summary>
    /// A missing or refused delete surfaces as a thrown user-friendly error.
    /// </summary>
    public Task DeleteAsync(Guid id) => DeleteOrThrowAsync(id);
}
