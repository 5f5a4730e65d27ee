/*
 * Exposes receipt accounts over HTTP: a paged list, a single account, an active lookup, postable
 * accounts, and create and update, each forwarded unchanged to the receipt account application
 * service. Only an authenticated caller is required here. Postable accounts come back as the same
 * settlement account type that payment instruments use, which is why the payment instrument
 * namespace is imported.
 */
using RenneVel.GeneralLedger.PaymentInstrument;
using RenneVel.GeneralLedger.ReceiptAccount;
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
    [Route("api/generalLedger/receiptAccount")]
    [ApiVersion("1.0", Deprecated = false)]
    [Authorize]
    public class ReceiptAccountController : GeneralLedgerController, IReceiptAccountAppService
    {
        private readonly IReceiptAccountAppService ReceiptAccountAppService;

        public ReceiptAccountController(IReceiptAccountAppService receiptAccountAppService)
        {
            ReceiptAccountAppService = receiptAccountAppService;
        }

        [HttpGet("GetList")]
        public Task<ResultDto<PagedResultDto<ReceiptAccountDto>>> GetListAsync(ReceiptAccountGetListDto input)
            => ReceiptAccountAppService.GetListAsync(input);

        [HttpGet("Get")]
        public Task<ResultDto<ReceiptAccountDto>> GetAsync(Guid id)
            => ReceiptAccountAppService.GetAsync(id);

        [HttpGet("lookup")]
        public Task<ResultDto<List<ReceiptAccountLookupDto>>> GetActiveLookupAsync()
            => ReceiptAccountAppService.GetActiveLookupAsync();

        [HttpGet("GetPostableAccounts")]
        public Task<ResultDto<List<SettlementAccountDto>>> GetPostableAccountsAsync()
            => ReceiptAccountAppService.GetPostableAccountsAsync();

        /// <summary>
        /// Create and update share the controller's root route and differ only by HTTP verb.
        /// </summary>
        [HttpPost]
        public Task<ResultDto<ReceiptAccountDto>> CreateAsync(CreateReceiptAccountDto input)
            => ReceiptAccountAppService.CreateAsync(input);

        [HttpPut]
        public Task<ResultDto<ReceiptAccountDto>> UpdateAsync(UpdateReceiptAccountDto input)
            => ReceiptAccountAppService.UpdateAsync(input);
    }
}
