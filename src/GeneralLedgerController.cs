/*
 * Base for the module's controllers that points their inherited localizer at the general ledger
 * text resource.
 */
using RenneVel.GeneralLedger.Localization;
using Volo.Abp.AspNetCore.Mvc;

namespace RenneVel.GeneralLedger
{
    public abstract class GeneralLedgerController : AbpControllerBase
    {
        protected GeneralLedgerController()
        {
            LocalizationResource = typeof(GeneralLedgerResource);
        }
    }
}
