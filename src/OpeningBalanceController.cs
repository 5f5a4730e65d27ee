/*
 * Accepts an opening-balance posting and parses an uploaded file into opening-balance lines. Both
 * endpoints require only a signed-in user and forward directly to the injected opening-balance
 * service.
 */
using RenneVel.GeneralLedger.OpeningBalance;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Melteria.Shared.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Content;

namespace RenneVel.GeneralLedger
{
    [Authorize]
    [Area("generalLedger")]
    [RemoteService(Name = "GeneralLedger")]
    [Route("api/generalledger/OpeningBalance")]
    [ApiVersion("1.0", Deprecated = false)]
    public class OpeningBalanceController : GeneralLedgerController, IOpeningBalanceAppService
    {
        private readonly IOpeningBalanceAppService OpeningBalanceAppService;

        public OpeningBalanceController(IOpeningBalanceAppService openingBalanceAppService)
        {
            OpeningBalanceAppService = openingBalanceAppService;
        }

        /// <summary>
        /// The returned OpeningBalancePostedDto comes from the service unchanged. This controller
        /// adds nothing to the posting.
        /// </summary>
        [HttpPost("Post")]
        public Task<ResultDto<OpeningBalancePostedDto>> PostAsync(PostOpeningBalanceDto input)
            => OpeningBalanceAppService.PostAsync(input);

        /// <summary>
        /// Parsing returns the lines to the caller. This endpoint does not itself call PostAsync,
        /// so posting is a separate request.
        /// </summary>
        [HttpPost("ParseFile")]
        public Task<ResultDto<List<OpeningBalanceLineDto>>> ParseFileAsync(IRemoteStreamContent file)
            => OpeningBalanceAppService.ParseFileAsync(file);
    }
}
