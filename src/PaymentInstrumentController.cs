/*
 * Exposes payment instruments over HTTP: a paged list, an active lookup list, a single instrument,
 * the settlement accounts for an instrument type, and create and update. Each action forwards its
 * argument unchanged to the payment instrument application service and returns that service's
 * task. Only an authenticated caller is required here.
 */
using RenneVel.GeneralLedger.PaymentInstrument;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Melteria.Shared.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace RenneVel.GeneralLedger
{
    [RemoteService(Name = "GeneralLedger")]
    [Area("generalLedger")]
    [Route("api/generalledger/PaymentInstruments")]
    [ApiVersion("1.0", Deprecated = false)]
    [Authorize]
    public class PaymentInstrumentController : GeneralLedgerController, IPaymentInstrumentAppService
    {
        private readonly IPaymentInstrumentAppService PaymentInstrumentAppService;

        public PaymentInstrumentController(IPaymentInstrumentAppService paymentInstrumentAppService)
        {
            PaymentInstrumentAppService = paymentInstrumentAppService;
        }

        [HttpGet("GetList")]
        public Task<ResultDto<PagedResultDto<PaymentInstrumentDto>>> GetListAsync(PaymentInstrumentGetListDto input)
            => PaymentInstrumentAppService.GetListAsync(input);

        [HttpGet("GetActive")]
        public Task<ResultDto<List<PaymentInstrumentLookupDto>>> GetActiveAsync()
            => PaymentInstrumentAppService.GetActiveAsync();

        /// <summary>
        /// Unlike the payable endpoints, the id is not a route segment, so it is bound as a query
        /// value.
        /// </summary>
        [HttpGet("Get")]
        public Task<ResultDto<PaymentInstrumentDto>> GetAsync(Guid id)
            => PaymentInstrumentAppService.GetAsync(id);

        [HttpGet("GetSettlementAccounts")]
        public Task<ResultDto<List<SettlementAccountDto>>> GetSettlementAccountsAsync(
            PaymentInstrumentTypeEnum instrumentType)
            => PaymentInstrumentAppService.GetSettlementAccountsAsync(instrumentType);

        /// <summary>
        /// Create and update share the controller's root route and differ only by HTTP verb.
        /// </summary>
        [HttpPost]
        public Task<ResultDto<PaymentInstrumentDto>> CreateAsync(CreatePaymentInstrumentDto input)
            => PaymentInstrumentAppService.CreateAsync(input);

        [HttpPut]
        public Task<ResultDto<PaymentInstrumentDto>> UpdateAsync(UpdatePaymentInstrumentDto input)
            => PaymentInstrumentAppService.UpdateAsync(input);
    }
}
