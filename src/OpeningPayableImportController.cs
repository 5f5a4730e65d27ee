/*
 * Exposes opening payable and supplier imports as four multipart POST endpoints. Each endpoint
 * forwards the uploaded file unchanged to the import application service, along with an options
 * form for payables. The endpoints come in Validate and Import pairs that take the same inputs and
 * return the same report type, so a client can send one file to both and compare the reports.
 * Every action requires the opening import permission.
 */
using RenneVel.GeneralLedger.Payables;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Melteria.Shared.Common;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Content;

namespace RenneVel.GeneralLedger
{
    [RemoteService(Name = "GeneralLedger")]
    [Area("generalLedger")]
    [Route("api/generalledger/OpeningPayableImport")]
    [ApiVersion("1.0", Deprecated = false)]
    [Authorize(GeneralLedgerPermissions.Payables.ImportOpening)]
    public class OpeningPayableImportController : GeneralLedgerController, IOpeningPayableImportAppService
    {
        /// <summary>
        /// Injected service that does all the work; the controller adds only routing, binding and
        /// permission checks.
        /// </summary>
        private readonly IOpeningPayableImportAppService OpeningPayableImportAppService;

        public OpeningPayableImportController(IOpeningPayableImportAppService openingPayableImportAppService)
        {
            OpeningPayableImportAppService = openingPayableImportAppService;
        }

        [HttpPost("Validate")]
        [Authorize(GeneralLedgerPermissions.Payables.ImportOpening)]
        public Task<ResultDto<OpeningPayableImportReportDto>> ValidateAsync(
            IRemoteStreamContent file,
            [FromForm] OpeningPayableImportOptionsDto input)
            => OpeningPayableImportAppService.ValidateAsync(file, input);

        [HttpPost("Import")]
        [Authorize(GeneralLedgerPermissions.Payables.ImportOpening)]
        public Task<ResultDto<OpeningPayableImportReportDto>> ImportAsync(
            IRemoteStreamContent file,
            [FromForm] OpeningPayableImportOptionsDto input)
            => OpeningPayableImportAppService.ImportAsync(file, input);

        [HttpPost("ValidateSuppliers")]
        [Authorize(GeneralLedgerPermissions.Payables.ImportOpening)]
        public Task<ResultDto<SupplierImportReportDto>> ValidateSuppliersAsync(IRemoteStreamContent file)
            => OpeningPayableImportAppService.ValidateSuppliersAsync(file);

        [HttpPost("ImportSuppliers")]
        [Authorize(GeneralLedgerPermissions.Payables.ImportOpening)]
        public Task<ResultDto<SupplierImportReportDto>> ImportSuppliersAsync(IRemoteStreamContent file)
            => OpeningPayableImportAppService.ImportSuppliersAsync(file);
    }
}
