/*
 * Registers this assembly's controllers with MVC and makes general ledger texts fall back to ABP
 * UI texts for keys they lack. The declared dependencies are configured before this module.
 */
using Localization.Resources.AbpUi;
using RenneVel.GeneralLedger.Localization;
using Melteria.Shared;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace RenneVel.GeneralLedger
{
    [DependsOn(
        typeof(sharedHttpApiModule),
        typeof(GeneralLedgerApplicationContractsModule),
        typeof(AbpAspNetCoreMvcModule))]
    public class GeneralLedgerHttpApiModule : AbpModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            PreConfigure<IMvcBuilder>(mvcBuilder =>
            {
                // Without this the controllers here would not be discovered; the IfNotExists form
                // avoids adding the same assembly twice.
                mvcBuilder.AddApplicationPartIfNotExists(typeof(GeneralLedgerHttpApiModule).Assembly);
            });
        }

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<AbpLocalizationOptions>(options =>
            {
                options.Resources
                    .Get<GeneralLedgerResource>()
                    .AddBaseTypes(
                        typeof(AbpUiResource)
                    );
            });
        }
    }
}
