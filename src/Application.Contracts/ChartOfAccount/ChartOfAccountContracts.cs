/*
 * The chart of accounts: the Account area's accounts under the chart's names.
 */
using RenneVel.GeneralLedger.Account;
namespace RenneVel.GeneralLedger.ChartOfAccount;

/// <summary>
/// Every positional value passes straight through to AccountDto, so a ChartOfAccountDto can be used
/// wherever an AccountDto is expected.
/// </summary>
public record ChartOfAccountDto(Guid Id, string Code, string Name, int AccountTypeId, Guid? ParentId, string? Identifier, bool IsParked, bool IsClosed)
    : AccountDto(Id, Code, Name, AccountTypeId, ParentId, Identifier, IsParked, IsClosed);

/// <summary>
/// By inheritance this is also a CreateAccountDto and an UpdateAccountDto.
/// </summary>
public record CreateChartOfAccountDto(string Code, string Name, int AccountTypeId, Guid? ParentId, string? Identifier)
    : CreateAccountDto(Code, Name, AccountTypeId, ParentId, Identifier);

public record UpdateChartOfAccountDto(string Code, string Name, int AccountTypeId, Guid? ParentId) : UpdateAccountDto(Code, Name, AccountTypeId, ParentId);

/// <summary>
/// Inherits Filter from AccountGetListDto and adds nothing.
/// </summary>
public class ChartOfAccountGetListDto : AccountGetListDto;

/// <summary>
/// The same operations as IAccountAppService, minus the balance lookup and get-or-create by
/// identifier.
/// </summary>
public interface IChartOfAccountAppService
{
    Task<ResultDto<ChartOfAccountDto>> GetAsync(Guid id);
    Task<ResultDto<PagedResultDto<ChartOfAccountDto>>> GetListAsync(ChartOfAccountGetListDto input);
    Task<ResultDto<ChartOfAccountDto>> CreateAsync(CreateChartOfAccountDto input);
    Task<ResultDto<ChartOfAccountDto>> UpdateAsync(Guid id, UpdateChartOfAccountDto input);
    Task DeleteAsync(Guid id);
}
