/*
 * One option of a Select2 dropdown.
 */
namespace RenneVel.GeneralLedger.PagedResultToSelectTwo;

public class SelectTwoDto<T>
{
    public T Id { get; set; } = default!;

    public string Text { get; set; } = "";
}
