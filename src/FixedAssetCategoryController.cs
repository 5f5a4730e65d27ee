/*
 * Offers list, get, create, update and delete endpoints for fixed-asset categories. Each action
 * forwards directly to the injected category application service. No authorization rule is added
 * per action, so any signed-in caller who passes the default policy can reach all five.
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
    /// <summary>
    /// A bare [Authorize] names no policy, so it only applies the default policy. No finer
    /// permission is checked anywhere in this controller.
    /// </summary>
    [Authorize]
    [Area("generalLedger")]
    [RemoteService(Name = "GeneralLedger")]
    [Route("api/generalledger/FixedAssetCategory")]
    [ApiVersion("1.0", Deprecated = false)]
    public class FixedAssetCategoryController : GeneralLedgerController, IFixedAssetCategoryAppService
    {
        private readonly IFixedAssetCategoryAppService FixedAssetCategoryAppService;

        public FixedAssetCategoryController(IFixedAssetCategoryAppService fixedAssetCategoryAppService)
        {
            FixedAssetCategoryAppService = fixedAssetCategoryAppService;
        }

        [HttpGet("GetList")]
        public Task<ResultDto<PagedResultDto<FixedAssetCategoryDto>>> GetListAsync(FixedAssetCategoryGetListDto input) => FixedAssetCategoryAppService.GetListAsync(input);

        [HttpGet("{id:Guid}")]
        public Task<ResultDto<FixedAssetCategoryDto>> GetAsync(Guid id) => FixedAssetCategoryAppService.GetAsync(id);

        [HttpPost]
        public Task<ResultDto<FixedAssetCategoryDto>> CreateAsync(CreateFixedAssetCategoryDto input) => FixedAssetCategoryAppService.CreateAsync(input);

        /// <summary>
        /// A request whose id segment is not a GUID fails the route constraint before any binding
        /// of the update body happens.
        /// </summary>
        [HttpPut("{id:Guid}")]
        public Task<ResultDto<FixedAssetCategoryDto>> UpdateAsync(Guid id, UpdateFixedAssetCategoryDto input) => FixedAssetCategoryAppService.UpdateAsync(id, input);

        [HttpDelete("{id:Guid}")]
        public Task<ResultDto> DeleteAsync(Guid id) => FixedAssetCategoryAppService.DeleteAsync(id);
    }
}
