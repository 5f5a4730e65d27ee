/*
 * Exposes payables over HTTP: a paged list, a single payable by id and settlement of one payable,
 * each call forwarded unchanged to the payable application service. At this layer the only
 * requirement is an authenticated caller.
 */
using RenneVel.GeneralLedger.Payables;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Melteria.Shared.Common;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace RenneVel.GeneralLedger
{
    [RemoteService(Name = "GeneralLedger")]
    [Area("generalLedger")]
    [Route("api/generalledger/Payable")]
    [ApiVersion("1.0", Deprecated = false)]
    [Authorize]
    public class PayableController : GeneralLedgerController, IPayableAppService
    {
        private readonly IPayableAppService PayableAppService;

        public PayableController(IPayableAppService payableAppService)
        {
            PayableAppService = payableAppService;
        }

        [HttpGet("GetList")]
        public Task<ResultDto<PagedResultDto<PayableDto>>> GetListAsync(PayableGetListDto input)
            => PayableAppService.GetListAsync(input);

        [HttpGet("{id:Guid}")]
        public Task<ResultDto<PayableDto>> GetAsync(Guid id)
            => PayableAppService.GetAsync(id);

        /// <summary>
        /// The id comes from the route, where the Guid constraint keeps other segments from
        /// matching, and the settlement details come from the rest of the request.
        /// </summary>
        [HttpPost("{id:Guid}/Settle")]
        public Task<ResultDto<PayableDto>> SettleAsync(Guid id, SettlePayableDto input)
            => PayableAppService.SettleAsync(id, input);
    }
}
