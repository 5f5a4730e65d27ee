/*
 * Handles bulk movement of fixed assets through files: validating an upload, importing it,
 * downloading a blank template and exporting current data. Files come in and go out as
 * IRemoteStreamContent, and every call is handed straight to the injected import service.
 */
using RenneVel.GeneralLedger.FixedAssets;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Melteria.Shared.Common;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Content;

namespace RenneVel.GeneralLedger
{
    /// <summary>
    /// This policy applies to all four actions. Any action-level policy is required in addition to
    /// it, not instead of it.
    /// </summary>
    [Authorize("GeneralLedger.FixedAssets")]
    [Area("generalLedger")]
    [RemoteService(Name = "GeneralLedger")]
    [Route("api/generalledger/FixedAssetImport")]
    [ApiVersion("1.0", Deprecated = false)]
    public class FixedAssetImportController : GeneralLedgerController, IFixedAssetImportAppService
    {
        private readonly IFixedAssetImportAppService ImportAppService;

        public FixedAssetImportController(IFixedAssetImportAppService importAppService)
        {
            ImportAppService = importAppService;
        }

        /// <summary>
        /// Validate and Import take the same kind of upload and return the same report type, so a
        /// client can check a file first and then submit it.
        /// </summary>
        [HttpPost("Validate")]
        [Authorize("GeneralLedger.FixedAssets.Import")]
        public Task<ResultDto<FixedAssetImportReportDto>> ValidateAsync(
            IRemoteStreamContent file) =>
            ImportAppService.ValidateAsync(file);

        [HttpPost("Import")]
        [Authorize("GeneralLedger.FixedAssets.Import")]
        public Task<ResultDto<FixedAssetImportReportDto>> ImportAsync(
            IRemoteStreamContent file) =>
            ImportAppService.ImportAsync(file);

        [HttpGet("Template")]
        [Authorize("GeneralLedger.FixedAssets.Import")]
        public Task<IRemoteStreamContent> DownloadTemplateAsync() =>
            ImportAppService.DownloadTemplateAsync();

        /// <summary>
        /// Export carries only the class-level policy, so callers without the Import permission can
        /// still download it.
        /// </summary>
        [HttpGet("Export")]
        public Task<IRemoteStreamContent> DownloadExportAsync() =>
            ImportAppService.DownloadExportAsync();
    }
}
