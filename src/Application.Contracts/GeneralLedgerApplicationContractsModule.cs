/*
 * Registers the general ledger texts.
 */
using RenneVel.GeneralLedger.Localization;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace RenneVel.GeneralLedger;

/// <summary>
/// An ABP module class; ABP calls ConfigureServices while configuring the application.
/// </summary>
public class GeneralLedgerApplicationContractsModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpLocalizationOptions>(options =>
        {
            // Registers the marker type as a localization resource with "en" as its default
            // culture, and reads its texts from JSON files under the virtual path
            // /Localization/GeneralLedger.
            options.Resources.Add<GeneralLedgerResource>("en").AddVirtualJson("/Localization/GeneralLedger");
        });
    }
}
