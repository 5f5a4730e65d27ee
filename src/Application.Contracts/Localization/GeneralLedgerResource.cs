/*
 * Marker type of the general ledger texts.
 */
namespace RenneVel.GeneralLedger.Localization;

public class GeneralLedgerResource
{
}
