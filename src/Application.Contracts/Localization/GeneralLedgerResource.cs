/*
 * Marker type of the general ledger texts in Localization/GeneralLedger/*.json.
 */
namespace RenneVel.GeneralLedger.Localization;

public class GeneralLedgerResource
{
}
