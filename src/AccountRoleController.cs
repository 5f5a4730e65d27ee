/*
 * Lists account roles and assigns them through IAccountRoleAppService. Both actions need the
 * ChartOfAccounts policy, and Assign also needs ManageRoles.
 */
using RenneVel.GeneralLedger.AccountRole;
using Asp.Versioning;
using Melteria.Shared.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;

namespace RenneVel.GeneralLedger;

[RemoteService(Name = "GeneralLedger")]
[Area("generalLedger")]
[Route("api/generalledger/AccountRole")]
[ApiVersion("1.0")]
[Authorize("GeneralLedger.ChartOfAccounts")]
public class AccountRoleController : GeneralLedgerController, IAccountRoleAppService
{
    private readonly IAccountRoleAppService AccountRoleAppService;

    public AccountRoleController(IAccountRoleAppService accountRoleAppService)
    {
        AccountRoleAppService = accountRoleAppService;
    }

    /// <summary>
    /// Takes no paging input and returns a plain List, so every role comes back in one response.
    /// </summary>
    [HttpGet("GetList")]
    public Task<ResultDto<List<AccountRoleDto>>> GetListAsync()
        => AccountRoleAppService.GetListAsync();

    /// <summary>
    /// A POST to the Assign sub-route that returns the resulting AccountRoleDto.
    /// </summary>
    [HttpPost("Assign")]
    [Authorize("GeneralLedger.ChartOfAccounts.ManageRoles")]
    public Task<ResultDto<AccountRoleDto>> AssignAsync(AssignAccountRoleInput input)
        => AccountRoleAppService.AssignAsync(input);
}
