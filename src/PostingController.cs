/*
 * Posts and reverses journals for a reference and looks journals up by reference, delegating to
 * the posting service after checks and request rewriting. Both post and reverse refuse references
 * reserved for batches with a localized failure result instead of calling the service. Both also
 * force KeepDimensions to false on what they pass on.
 */
using RenneVel.GeneralLedger.Journal;
using RenneVel.GeneralLedger.Localization;
using RenneVel.GeneralLedger.OpeningBalance;
using RenneVel.GeneralLedger.Posting;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Melteria.Shared.Common;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;

namespace RenneVel.GeneralLedger
{
    [RemoteService(Name = "GeneralLedger")]
    [Area("generalLedger")]
    [Route("api/generalledger/Posting")]
    [ApiVersion("1.0", Deprecated = false)]
    [Authorize(GeneralLedgerPermissions.Posting.Default)]
    public class PostingController : GeneralLedgerController, IPostingService
    {
        private readonly IPostingService PostingService;
        private readonly IStringLocalizer<GeneralLedgerResource> Localizer;

        public PostingController(IPostingService postingService, IStringLocalizer<GeneralLedgerResource> localizer)
        {
            PostingService = postingService;
            Localizer = localizer;
        }

        [HttpPost("Post")]
        [Authorize(GeneralLedgerPermissions.Posting.Post)]
        public async Task<ResultDto<List<JournalDto>>> PostAsync(PostingRequestDto input)
        {
            // A posting request that supplies any account id directly
            // requires the raw journal posting right.
            if (input?.Lines != null && input.Lines.Any(x => x != null && x.AccountId.HasValue))
            {
                // This check runs before the reserved reference check, so a caller lacking the raw
                // right gets an authorization failure even for a reserved reference; ABP's
                // CheckAsync throws instead of returning false.
                await AuthorizationService.CheckAsync(GeneralLedgerPermissions.Journals.PostRaw);
            }

            // Returns a failed result rather than throwing, so the caller gets the reserved error
            // in the usual result envelope.
            if (OpeningBalanceBatchConsts.IsReservedReference(input?.ReferenceId)) return Reserved();

            // Null lines are skipped and a null list becomes an empty one, so the loop tolerates
            // partial requests; whatever KeepDimensions the client sent is overwritten before the
            // service sees it.
            foreach (var line in input?.Lines ?? new List<PostingLineDto>())
            {
                if (line != null) line.KeepDimensions = false;
            }

            return await PostingService.PostAsync(input);
        }

        [HttpPost("Reverse")]
        [Authorize(GeneralLedgerPermissions.Posting.Reverse)]
        public async Task<ResultDto<List<JournalDto>>> ReverseAsync(ReversePostingRequestDto input)
        {
            if (OpeningBalanceBatchConsts.IsReservedReference(input?.ReferenceId)) return Reserved();

            // The reverse request carries a single flag for the whole request rather than one per
            // line.
            if (input != null) input.KeepDimensions = false;

            return await PostingService.ReverseAsync(input);
        }

        /// <summary>
        /// Puts the localized text in the error message and the untranslated key under the metadata
        /// code, so clients can match on the code whatever the language.
        /// </summary>
        private ResultDto<List<JournalDto>> Reserved()
            => FluentResults.Result
                .Fail<List<JournalDto>>(
                    new FluentResults.Error(Localizer["Posting:ReferenceIdReservedForBatches"].Value)
                        .WithMetadata("code", "Posting:ReferenceIdReservedForBatches"))
                .ToResultDto();

        /// <summary>
        /// Only the class-level posting permission guards this lookup; the reference comes from the
        /// query string.
        /// </summary>
        [HttpGet("GetByReference")]
        public Task<ResultDto<List<JournalDto>>> GetByReferenceAsync([FromQuery] string referenceId) => PostingService.GetByReferenceAsync(referenceId);
    }
}
