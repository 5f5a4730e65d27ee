/*
 * Serves the account tree and node-level create, update and delete by handing each request
 * straight to IAccountHierarchyAppService. Every action needs the class-level ChartOfAccounts
 * policy, and the write actions also need Create, Edit or Delete.
 */
using RenneVel.GeneralLedger.Account;
using RenneVel.GeneralLedger.Reporting;
using Asp.Versioning;
using Melteria.Shared.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;

namespace RenneVel.GeneralLedger;

[RemoteService(Name = "GeneralLedger")]
[Area("generalLedger")]
[Route("api/generalledger/AccountHierarchy")]
[ApiVersion("1.0")]
[Authorize("GeneralLedger.ChartOfAccounts")]
public class AccountHierarchyController : GeneralLedgerController, IAccountHierarchyAppService
{
    private readonly IAccountHierarchyAppService AccountHierarchyAppService;

    public AccountHierarchyController(IAccountHierarchyAppService accountHierarchyAppService)
    {
        AccountHierarchyAppService = accountHierarchyAppService;
    }

    /// <summary>
    /// Takes no input and returns the whole tree in one response.
    /// </summary>
    [HttpGet("GetTree")]
    public Task<ResultDto<AccountTreeDto>> GetTreeAsync()
        => AccountHierarchyAppService.GetTreeAsync();

    [HttpPost]
    [Authorize("GeneralLedger.ChartOfAccounts.Create")]
    public Task<ResultDto<AccountDto>> CreateNodeAsync(CreateAccountNodeInput input)
        => AccountHierarchyAppService.CreateNodeAsync(input);

    [HttpPut("{id:Guid}")]
    [Authorize("GeneralLedger.ChartOfAccounts.Edit")]
    public Task<ResultDto<AccountDto>> UpdateNodeAsync(Guid id, UpdateAccountNodeInput input)
        => AccountHierarchyAppService.UpdateNodeAsync(id, input);

    /// <summary>
    /// Unlike AccountController.DeleteAsync, this returns a ResultDto, so the client receives a
    /// result envelope for the delete rather than no payload.
    /// </summary>
    [HttpDelete("{id:Guid}")]
    [Authorize("GeneralLedger.ChartOfAccounts.Delete")]
    public Task<ResultDto> DeleteNodeAsync(Guid id)
        => AccountHierarchyAppService.DeleteNodeAsync(id);
}
