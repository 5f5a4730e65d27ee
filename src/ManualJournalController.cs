/*
 * Posts manual journals and lets the client pick which accounts it may post to, either as a full
 * list or by search. Every action passes straight through to the injected manual-journal service.
 */
using RenneVel.GeneralLedger.Journal;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Melteria.Shared.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;

namespace RenneVel.GeneralLedger
{
    [Authorize]
    [Area("generalLedger")]
    [RemoteService(Name = "GeneralLedger")]
    [Route("api/generalledger/ManualJournal")]
    [ApiVersion("1.0", Deprecated = false)]
    public class ManualJournalController : GeneralLedgerController, IManualJournalAppService
    {
        private readonly IManualJournalAppService ManualJournalAppService;

        public ManualJournalController(IManualJournalAppService manualJournalAppService)
        {
            ManualJournalAppService = manualJournalAppService;
        }

        /// <summary>
        /// The result carries no payload type, so a caller learns only whether the post succeeded.
        /// </summary>
        [HttpPost("Post")]
        public Task<ResultDto> PostAsync(ManualJournalInput input) => ManualJournalAppService.PostAsync(input);

        [HttpGet("GetPostableAccounts")]
        public Task<ResultDto<List<PostableAccountDto>>> GetPostableAccountsAsync() => ManualJournalAppService.GetPostableAccountsAsync();

        /// <summary>
        /// Both filter and maxResults are simple types on a GET action, so they bind from the query
        /// string. Their limits are left to the service.
        /// </summary>
        [HttpGet("SearchPostableAccounts")]
        public Task<ResultDto<List<PostableAccountDto>>> SearchPostableAccountsAsync(string filter, int maxResults)
            => ManualJournalAppService.SearchPostableAccountsAsync(filter, maxResults);
    }
}
