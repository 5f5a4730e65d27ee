/*
 * Lists recorded fixed-asset depreciation and lets a caller trigger the depreciation run that is
 * currently due. Reading needs only a signed-in user, while the run needs an extra permission
 * policy.
 */
using RenneVel.GeneralLedger.FixedAssets;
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
    [Authorize]
    [Area("generalLedger")]
    [RemoteService(Name = "GeneralLedger")]
    [Route("api/generalledger/FixedAssetDepreciation")]
    [ApiVersion("1.0", Deprecated = false)]
    public class FixedAssetDepreciationController : GeneralLedgerController, IFixedAssetDepreciationAppService
    {
        private readonly IFixedAssetDepreciationAppService FixedAssetDepreciationAppService;

        public FixedAssetDepreciationController(IFixedAssetDepreciationAppService fixedAssetDepreciationAppService)
        {
            FixedAssetDepreciationAppService = fixedAssetDepreciationAppService;
        }

        [HttpGet("GetList")]
        public Task<ResultDto<PagedResultDto<FixedAssetDepreciationDto>>> GetListAsync(FixedAssetDepreciationGetListDto input) => FixedAssetDepreciationAppService.GetListAsync(input);

        /// <summary>
        /// Both the class-level [Authorize] and this policy must pass. When asOf is omitted, null
        /// is forwarded unchanged, and the service interprets it.
        /// </summary>
        [HttpPost("RunDue")]
        [Authorize("GeneralLedger.FixedAssets.RunDepreciation")]
        public Task<ResultDto<RunDepreciationResultDto>> RunDueDepreciationAsync(DateTime? asOf = null) => FixedAssetDepreciationAppService.RunDueDepreciationAsync(asOf);
    }
}
