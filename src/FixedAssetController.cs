/*
 * Manages fixed assets through list, get, create, update and dispose endpoints, each delegating to
 * the injected asset application service. There is no HTTP delete action here. Ending an asset's
 * life is exposed as a dispose command on the asset's own route.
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
    [Route("api/generalledger/FixedAsset")]
    [ApiVersion("1.0", Deprecated = false)]
    public class FixedAssetController : GeneralLedgerController, IFixedAssetAppService
    {
        /// <summary>
        /// The single injected dependency, set once in the constructor and used by every action.
        /// </summary>
        private readonly IFixedAssetAppService FixedAssetAppService;

        public FixedAssetController(IFixedAssetAppService fixedAssetAppService)
        {
            FixedAssetAppService = fixedAssetAppService;
        }

        [HttpGet("GetList")]
        public Task<ResultDto<PagedResultDto<FixedAssetDto>>> GetListAsync(FixedAssetGetListDto input) => FixedAssetAppService.GetListAsync(input);

        [HttpGet("{id:Guid}")]
        public Task<ResultDto<FixedAssetDto>> GetAsync(Guid id) => FixedAssetAppService.GetAsync(id);

        [HttpPost]
        public Task<ResultDto<FixedAssetDto>> CreateAsync(CreateFixedAssetDto input) => FixedAssetAppService.CreateAsync(input);

        [HttpPut("{id:Guid}")]
        public Task<ResultDto<FixedAssetDto>> UpdateAsync(Guid id, UpdateFixedAssetDto input) => FixedAssetAppService.UpdateAsync(id, input);

        /// <summary>
        /// Dispose is a POST to a sub-path of the asset. The route id and the body's dispose
        /// details reach DisposeAsync together in one call.
        /// </summary>
        [HttpPost("{id:Guid}/Dispose")]
        public Task<ResultDto<FixedAssetDto>> DisposeAsync(Guid id, DisposeFixedAssetDto input) => FixedAssetAppService.DisposeAsync(id, input);
    }
}
