/*
 * Fixed assets: categories, the register, depreciation and the CSV import.
 */
namespace RenneVel.GeneralLedger.FixedAssets;

public class FixedAssetCategoryDto;

public class FixedAssetCategoryGetListDto : PagedAndSortedResultRequestDto;

public class CreateFixedAssetCategoryDto;

public class UpdateFixedAssetCategoryDto;

public class FixedAssetDto;

public class FixedAssetGetListDto : PagedAndSortedResultRequestDto;

public class CreateFixedAssetDto;

public class UpdateFixedAssetDto;

public class DisposeFixedAssetDto;

public class FixedAssetDepreciationDto;

public class FixedAssetDepreciationGetListDto : PagedAndSortedResultRequestDto;

public class RunDepreciationResultDto;

public class FixedAssetImportReportDto;

/// <summary>
/// Category CRUD, with a ResultDto returned from delete.
/// </summary>
public interface IFixedAssetCategoryAppService
{
    Task<ResultDto<PagedResultDto<FixedAssetCategoryDto>>> GetListAsync(FixedAssetCategoryGetListDto input);
    Task<ResultDto<FixedAssetCategoryDto>> GetAsync(Guid id);
    Task<ResultDto<FixedAssetCategoryDto>> CreateAsync(CreateFixedAssetCategoryDto input);
    Task<ResultDto<FixedAssetCategoryDto>> UpdateAsync(Guid id, UpdateFixedAssetCategoryDto input);
    Task<ResultDto> DeleteAsync(Guid id);
}

/// <summary>
/// Assets have no delete. DisposeAsync takes the asset id and returns the asset shape.
/// </summary>
public interface IFixedAssetAppService
{
    Task<ResultDto<PagedResultDto<FixedAssetDto>>> GetListAsync(FixedAssetGetListDto input);
    Task<ResultDto<FixedAssetDto>> GetAsync(Guid id);
    Task<ResultDto<FixedAssetDto>> CreateAsync(CreateFixedAssetDto input);
    Task<ResultDto<FixedAssetDto>> UpdateAsync(Guid id, UpdateFixedAssetDto input);
    Task<ResultDto<FixedAssetDto>> DisposeAsync(Guid id, DisposeFixedAssetDto input);
}

/// <summary>
/// asOf is nullable, so a run can be requested without a date.
/// </summary>
public interface IFixedAssetDepreciationAppService
{
    Task<ResultDto<PagedResultDto<FixedAssetDepreciationDto>>> GetListAsync(FixedAssetDepreciationGetListDto input);
    /// <summary>
    /// Returns a run result instead of the depreciation lines themselves.
    /// </summary>
    Task<ResultDto<RunDepreciationResultDto>> RunDueDepreciationAsync(DateTime? asOf);
}

/// <summary>
/// Validate and import take the same file and return the same report type. Template and export come
/// back as streams, not ResultDto.
/// </summary>
public interface IFixedAssetImportAppService
{
    Task<ResultDto<FixedAssetImportReportDto>> ValidateAsync(IRemoteStreamContent file);
    Task<ResultDto<FixedAssetImportReportDto>> ImportAsync(IRemoteStreamContent file);
    Task<IRemoteStreamContent> DownloadTemplateAsync();
    Task<IRemoteStreamContent> DownloadExportAsync();
}
