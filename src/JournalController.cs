/*
 * Reads journals by id or as a paged list, and creates batches of journals. Before any create is
 * forwarded, entries marked as retro-fixes or linked to an original journal are rejected.
 */
using RenneVel.GeneralLedger.Journal;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Melteria.Shared.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace RenneVel.GeneralLedger
{
    [Authorize]
    [Area("generalLedger")]
    [RemoteService(Name = "GeneralLedger")]
    [Route("api/generalledger/Journal")]
    [ApiVersion("1.0", Deprecated = false)]
    public class JournalController : GeneralLedgerController, IJournalAppService
    {
        private readonly IJournalAppService JournalAppService;
        /// <summary>
        /// The constructor only stores the injected service, and all three actions delegate to it.
        /// </summary>
        public JournalController(IJournalAppService journalAppService) => JournalAppService = journalAppService;

        [HttpGet("{id:Guid}")]
        public async Task<ResultDto<JournalDto>> GetAsync(Guid id)
        {
            return await JournalAppService.GetAsync(id);
        }

        [HttpGet("GetList")]
        public async Task<ResultDto<PagedResultDto<JournalDto>>> GetListAsync(JournalGetListDto input)
        {
            return await JournalAppService.GetListAsync(input);
        }

        [HttpPost]
        [Authorize("GeneralLedger.Journals.Create")]
        // Raw journals require the dedicated PostRaw gate on top of the
        // command right. Retrofixes are still excluded
        // (ErrorCode:GeneralLedger:516, checked first).
        [Authorize("GeneralLedger.Journals.PostRaw")]
        public async Task<ResultDto<List<JournalDto>>> CreateAsync(List<CreateJournalDto> input)
        {
            // A null input makes the ?. expression null, which is not equal to true, so null and
            // empty lists pass through to the service. For example, if the second of three entries
            // has OriginalJournalId set, the whole batch is rejected and none of the entries is
            // forwarded.
            if (input?.Any(x => x.TransactionType == TransactionTypeEnum.RetroFixed || x.OriginalJournalId.HasValue) == true)
                throw new UserFriendlyException(L["ErrorCode:GeneralLedger:516"], "ErrorCode:GeneralLedger:516");

            return await JournalAppService.CreateAsync(input);
        }
    }
}
