/*
 * Previews and posts doubtful-claims provisions through IDoubtfulClaimsProvisionAppService, with
 * only authentication required at this controller. Both actions are POSTs taking the same
 * DoubtfulClaimsProvisionInput, so a client can show the preview and then send the unchanged input
 * to Post. Preview returns a preview DTO and Post returns a result DTO.
 */
using RenneVel.GeneralLedger.Provisions;
using Asp.Versioning;
using Melteria.Shared.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Volo.Abp;

namespace RenneVel.GeneralLedger;

[RemoteService(Name = "GeneralLedger")]
[Area("generalLedger")]
[Route("api/generalledger/DoubtfulClaimsProvision")]
[ApiVersion("1.0")]
[Authorize]
public class DoubtfulClaimsProvisionController : GeneralLedgerController, IDoubtfulClaimsProvisionAppService
{
    private readonly IDoubtfulClaimsProvisionAppService _appService;

    public DoubtfulClaimsProvisionController(IDoubtfulClaimsProvisionAppService appService)
    {
        _appService = appService;
    }

    [HttpPost("Preview")]
    public Task<ResultDto<DoubtfulClaimsProvisionPreviewDto>> PreviewAsync(DoubtfulClaimsProvisionInput input)
        => _appService.PreviewAsync(input);

    [HttpPost("Post")]
    public Task<ResultDto<DoubtfulClaimsProvisionResultDto>> PostAsync(DoubtfulClaimsProvisionInput input)
        => _appService.PostAsync(input);
}
