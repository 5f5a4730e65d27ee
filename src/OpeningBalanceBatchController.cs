/*
 * Manages opening-balance batches through their life: listing, reading a batch's details,
 * supplying reference data (role accounts and patient totals), creating batches by three methods,
 * and then approving, posting, reversing or discarding them. Each action is a pass-through to the
 * injected batch service. The separate per-action policies let creation, approval, posting and
 * reversal be granted to different callers.
 */
using RenneVel.GeneralLedger.OpeningBalance;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Melteria.Shared.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Content;

namespace RenneVel.GeneralLedger
{
    // Controller-level gate applies to every action here. The mutating
    // endpoints are additionally gated per action.
    [Authorize("GeneralLedger.OpeningBalances.Batches")]
    [Area("generalLedger")]
    [RemoteService(Name = "GeneralLedger")]
    [Route("api/generalledger/OpeningBalanceBatch")]
    [ApiVersion("1.0", Deprecated = false)]
    public class OpeningBalanceBatchController : GeneralLedgerController, IOpeningBalanceBatchAppService
    {
        /// <summary>
        /// The only dependency, used by every endpoint, with no state of its own besides it.
        /// </summary>
        private readonly IOpeningBalanceBatchAppService OpeningBalanceBatchAppService;

        public OpeningBalanceBatchController(IOpeningBalanceBatchAppService openingBalanceBatchAppService)
        {
            OpeningBalanceBatchAppService = openingBalanceBatchAppService;
        }

        [HttpGet("GetList")]
        public Task<ResultDto<PagedResultDto<OpeningBalanceBatchDto>>> GetListAsync(OpeningBalanceBatchGetListDto input)
            => OpeningBalanceBatchAppService.GetListAsync(input);

        /// <summary>
        /// The id segment has no :Guid constraint, so it matches any value. Literal routes such as
        /// GetList and GetRoleAccounts still take precedence over it, because ASP.NET Core routing
        /// ranks literal segments above parameters.
        /// </summary>
        [HttpGet("{id}")]
        public Task<ResultDto<OpeningBalanceBatchDetailDto>> GetAsync(Guid id)
            => OpeningBalanceBatchAppService.GetAsync(id);

        [HttpGet("GetRoleAccounts")]
        public Task<ResultDto<List<OpeningBalanceRoleAccountDto>>> GetRoleAccountsAsync()
            => OpeningBalanceBatchAppService.GetRoleAccountsAsync();

        /// <summary>
        /// cutoffDate is a required non-nullable DateTime. An absent or unparseable value leaves a
        /// model-binding error instead of a null.
        /// </summary>
        [HttpGet("GetPatientTotals")]
        public Task<ResultDto<PatientSubtreeTotalsDto>> GetPatientTotalsAsync(DateTime cutoffDate)
            => OpeningBalanceBatchAppService.GetPatientTotalsAsync(cutoffDate);

        /// <summary>
        /// The uploaded file and the [FromForm] fields travel in the same multipart form request,
        /// and both are forwarded together.
        /// </summary>
        [HttpPost("CreateTrialBalance")]
        [Authorize("GeneralLedger.OpeningBalances.Batches.Create")]
        public Task<ResultDto<OpeningBalanceBatchDetailDto>> CreateTrialBalanceAsync(
            IRemoteStreamContent file,
            [FromForm] CreateTrialBalanceBatchDto input)
            => OpeningBalanceBatchAppService.CreateTrialBalanceAsync(file, input);

        [HttpPost("CreateCutoverZero")]
        [Authorize("GeneralLedger.OpeningBalances.Batches.Create")]
        public Task<ResultDto<OpeningBalanceBatchDetailDto>> CreateCutoverZeroAsync(CreateCutoverZeroBatchDto input)
            => OpeningBalanceBatchAppService.CreateCutoverZeroAsync(input);

        [HttpPost("CreatePatientReconciliation")]
        [Authorize("GeneralLedger.OpeningBalances.Batches.Create")]
        public Task<ResultDto<OpeningBalanceBatchDetailDto>> CreatePatientReconciliationAsync(
            CreatePatientReconciliationBatchDto input)
            => OpeningBalanceBatchAppService.CreatePatientReconciliationAsync(input);

        /// <summary>
        /// A caller needs both the batches policy on the class and this approve policy.
        /// </summary>
        [HttpPost("{id}/Approve")]
        [Authorize("GeneralLedger.OpeningBalances.Batches.Approve")]
        public Task<ResultDto<OpeningBalanceBatchDto>> ApproveAsync(Guid id)
            => OpeningBalanceBatchAppService.ApproveAsync(id);

        /// <summary>
        /// Posting has its own policy, separate from the approve policy, so holding one does not
        /// grant the other.
        /// </summary>
        [HttpPost("{id}/Post")]
        [Authorize("GeneralLedger.OpeningBalances.Batches.Post")]
        public Task<ResultDto<OpeningBalanceBatchDto>> PostAsync(Guid id)
            => OpeningBalanceBatchAppService.PostAsync(id);

        /// <summary>
        /// Reversal takes the batch id from the route and the reversal details from the request.
        /// </summary>
        [HttpPost("{id}/Reverse")]
        [Authorize("GeneralLedger.OpeningBalances.Batches.Reverse")]
        public Task<ResultDto<OpeningBalanceBatchDto>> ReverseAsync(Guid id, ReverseOpeningBalanceBatchDto input)
            => OpeningBalanceBatchAppService.ReverseAsync(id, input);

        /// <summary>
        /// Discard reuses the Create policy instead of a dedicated one, so anyone who can create
        /// batches can also discard them.
        /// </summary>
        [HttpPost("{id}/Discard")]
        [Authorize("GeneralLedger.OpeningBalances.Batches.Create")]
        public Task<ResultDto> DiscardAsync(Guid id)
            => OpeningBalanceBatchAppService.DiscardAsync(id);
    }
}
