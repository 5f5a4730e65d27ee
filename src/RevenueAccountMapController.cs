/*
 * Maps revenue components to posting accounts: lists the mappings, saves one and deletes one by
 * id, forwarding each call to the revenue mapping application service. Reading needs the chart of
 * accounts default permission, and changing also needs the manage roles permission.
 */
using RenneVel.GeneralLedger.RevenueMapping;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Melteria.Shared.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;

namespace RenneVel.GeneralLedger
{
    [RemoteService(Name = "GeneralLedger")]
    [Area("generalLedger")]
    [Route("api/generalledger/RevenueAccountMap")]
    [ApiVersion("1.0", Deprecated = false)]
    [Authorize(GeneralLedgerPermissions.ChartOfAccounts.Default)]
    public class RevenueAccountMapController : GeneralLedgerController, IRevenueAccountMapAppService
    {
        private readonly IRevenueAccountMapAppService AppService;

        public RevenueAccountMapController(IRevenueAccountMapAppService appService)
        {
            AppService = appService;
        }

        [HttpGet("GetList")]
        public Task<ResultDto<List<RevenueAccountMapDto>>> GetListAsync() => AppService.GetListAsync();

        /// <summary>
        /// ASP.NET Core combines this attribute with the class one, so the caller must hold both
        /// permissions.
        /// </summary>
        [HttpPost("Save")]
        [Authorize(GeneralLedgerPermissions.ChartOfAccounts.ManageRoles)]
        public Task<ResultDto<RevenueAccountMapDto>> SaveAsync(SaveRevenueAccountMapInput input)
            => AppService.SaveAsync(input);

        /// <summary>
        /// The Guid constraint keeps a non-Guid id from matching this route at all, so a malformed
        /// id never reaches the service.
        /// </summary>
        [HttpDelete("{id:Guid}")]
        [Authorize(GeneralLedgerPermissions.ChartOfAccounts.ManageRoles)]
        public Task<ResultDto> DeleteAsync(Guid id) => AppService.DeleteAsync(id);
    }
}
