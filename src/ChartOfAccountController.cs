/*
 * Provides get, paged list, create, update and delete for chart-of-account records, each awaiting
 * IChartOfAccountAppService and returning its result unchanged. The class-level ChartOfAccounts
 * policy applies to all five actions. Create, update and delete also demand the Create, Edit and
 * Delete policies, and a caller must satisfy both.
 */
using RenneVel.GeneralLedger.ChartOfAccount;
using Asp.Versioning;
using Melteria.Shared.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;

namespace RenneVel.GeneralLedger;

/// <summary>
/// Routes live under api/generalledger/ChartOfAccount at version 1.0. Because of the Guid
/// constraint on id, a request like ChartOfAccount/123 matches no action here.
/// </summary>
[RemoteService(Name = "GeneralLedger")]
[Area("generalLedger")]
[Route("api/generalledger/ChartOfAccount")]
[ApiVersion("1.0")]
[Authorize("GeneralLedger.ChartOfAccounts")]
public class ChartOfAccountController : GeneralLedgerController, IChartOfAccountAppService
{
    private readonly IChartOfAccountAppService ChartOfAccountAppService;

    public ChartOfAccountController(IChartOfAccountAppService chartOfAccountAppService)
    {
        ChartOfAccountAppService = chartOfAccountAppService;
    }

    /// <summary>
    /// Get a chart of account by its unique identifier.
    /// </summary>
    [HttpGet("{id:Guid}")]
    public async Task<ResultDto<ChartOfAccountDto>> GetAsync(Guid id)
    {
        return await ChartOfAccountAppService.GetAsync(id);
    }

    /// <summary>
    /// Get a paginated list of chart of accounts.
    /// </summary>
    [HttpGet("GetList")]
    public async Task<ResultDto<Volo.Abp.Application.Dtos.PagedResultDto<ChartOfAccountDto>>> GetListAsync(ChartOfAccountGetListDto input)
    {
        return await ChartOfAccountAppService.GetListAsync(input);
    }

    /// <summary>
    /// Create a new chart of account.
    /// </summary>
    [HttpPost]
    [Authorize("GeneralLedger.ChartOfAccounts.Create")]
    public async Task<ResultDto<ChartOfAccountDto>> CreateAsync(CreateChartOfAccountDto input)
    {
        return await ChartOfAccountAppService.CreateAsync(input);
    }

    /// <summary>
    /// Update an existing chart of account.
    /// </summary>
    [HttpPut("{id:Guid}")]
    [Authorize("GeneralLedger.ChartOfAccounts.Edit")]
    public async Task<ResultDto<ChartOfAccountDto>> UpdateAsync(Guid id, UpdateChartOfAccountDto input)
    {
        // The id comes from the route and the changes come from input. Both are passed through as
        // received, and this action does not compare them.
        return await ChartOfAccountAppService.UpdateAsync(id, input);
    }

    /// <summary>
    /// Delete a chart of account by its unique identifier.
    /// </summary>
    [HttpDelete("{id:Guid}")]
    [Authorize("GeneralLedger.ChartOfAccounts.Delete")]
    public async Task DeleteAsync(Guid id)
    {
        // Returns no payload, so failures come back as a faulted task rather than a ResultDto.
        await ChartOfAccountAppService.DeleteAsync(id);
    }
}
