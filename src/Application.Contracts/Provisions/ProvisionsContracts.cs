/*
 * Provision for doubtful insurance claims.
 */
namespace RenneVel.GeneralLedger.Provisions;

public class DoubtfulClaimsProvisionInput;

public class DoubtfulClaimsProvisionPreviewDto;

public class DoubtfulClaimsProvisionResultDto;

public interface IDoubtfulClaimsProvisionAppService
{
    /// <summary>
    /// Preview and post take the same input type and return different result shapes.
    /// </summary>
    Task<ResultDto<DoubtfulClaimsProvisionPreviewDto>> PreviewAsync(DoubtfulClaimsProvisionInput input);
    Task<ResultDto<DoubtfulClaimsProvisionResultDto>> PostAsync(DoubtfulClaimsProvisionInput input);
}
