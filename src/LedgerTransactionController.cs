/*
 * Exposes ledger transactions as a single read-only paged list endpoint, forwarding the filter DTO
 * to the injected service. No create or change action exists here.
 */
using RenneVel.GeneralLedger.LedgerTransactions;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Melteria.Shared.Common;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace RenneVel.GeneralLedger
{
    [Authorize]
    [Area("generalLedger")]
    [RemoteService(Name = "GeneralLedger")]
    [Route("api/generalledger/LedgerTransaction")]
    [ApiVersion("1.0", Deprecated = false)]
    public class LedgerTransactionController : GeneralLedgerController, ILedgerTransactionAppService
    {
        private readonly ILedgerTransactionAppService LedgerTransactionAppService;

        public LedgerTransactionController(ILedgerTransactionAppService ledgerTransactionAppService)
        {
            LedgerTransactionAppService = ledgerTransactionAppService;
        }

        /// <summary>
        /// The route path is literally GetList, and both the filter input and the paged result come
        /// from the service unchanged.
        /// </summary>
        [HttpGet("GetList")]
        public Task<ResultDto<PagedResultDto<LedgerTransactionDto>>> GetListAsync(LedgerTransactionGetListDto input) => LedgerTransactionAppService.GetListAsync(input);
    }
}
