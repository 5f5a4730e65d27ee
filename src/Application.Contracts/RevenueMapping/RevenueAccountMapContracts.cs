/*
 * The revenue account of each revenue component.
 */
namespace RenneVel.GeneralLedger.RevenueMapping;

/// <summary>
/// Each map entry links a component name to one revenue account.
/// </summary>
public record RevenueAccountMapDto(Guid Id, string Component, Guid AccountId);

/// <summary>
/// Save takes component and account without an id; delete needs the entry's id.
/// </summary>
public record SaveRevenueAccountMapInput(string Component, Guid AccountId);

public interface IRevenueAccountMapAppService
{
    Task<ResultDto<List<RevenueAccountMapDto>>> GetListAsync();
    Task<ResultDto<RevenueAccountMapDto>> SaveAsync(SaveRevenueAccountMapInput input);
    Task<ResultDto> DeleteAsync(Guid id);
}
