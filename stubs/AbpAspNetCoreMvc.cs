/*
 * Stand-in for ABP's MVC integration (Volo.Abp.AspNetCore.Mvc), not served here.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using System.Reflection;
using Volo.Abp.Authorization;
using Volo.Abp.Content;
using Volo.Abp.ExceptionHandling;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Mvc
{
    public abstract class AbpControllerBase : Controller
    {
        protected Type? LocalizationResource { get; set; }

        /// <summary>
        /// A null LocalizationResource is passed straight to the factory here, unlike ABP, which
        /// falls back to the default resource or throws.
        /// </summary>
        protected IStringLocalizer L => HttpContext.RequestServices.GetRequiredService<IStringLocalizerFactory>().Create(LocalizationResource!);

        protected IAuthorizationService AuthorizationService => HttpContext.RequestServices.GetRequiredService<IAuthorizationService>();
    }

    public class AbpAspNetCoreMvcModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.ExecutePreConfiguredActions(context.Services.AddControllers(options =>
            {
                options.Conventions.Add(new AbpMvcConventions());
                options.ModelBinderProviders.Insert(0, new AbpMvcConventions());
                options.Filters.Add(new AbpMvcConventions());
            }));
            context.Services.AddAuthorization().AddHttpContextAccessor();
            context.Services.AddSingleton<IAuthorizationPolicyProvider, PermissionPolicyProvider>();
            context.Services.AddSingleton<IStringLocalizerFactory, AbpStringLocalizerFactory>();
            context.Services.AddTransient(typeof(IStringLocalizer<>), typeof(StringLocalizer<>));
        }
    }

    public class AbpMvcConventions : IActionModelConvention, IModelBinderProvider, IModelBinder, IResultFilter, IExceptionFilter
    {
        /* Complex parameters of POST and PUT actions come from the JSON body unless they name their source. */
        public void Apply(ActionModel action)
        {
            if (!action.Attributes.OfType<IActionHttpMethodProvider>().Any(a => a.HttpMethods.Contains("POST") || a.HttpMethods.Contains("PUT"))) return;
            foreach (var parameter in action.Parameters.Where(p => p.BindingInfo?.BindingSource == null && p.ParameterType != typeof(IRemoteStreamContent) && !IsSimple(p.ParameterType)))
                parameter.BindingInfo = new BindingInfo { BindingSource = BindingSource.Body };
        }

        private static bool IsSimple(Type type)
            => (Nullable.GetUnderlyingType(type) ?? type) is var t && (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(Guid) || t == typeof(DateTime));

        public IModelBinder? GetBinder(ModelBinderProviderContext context) => context.Metadata.ModelType == typeof(IRemoteStreamContent) ? this : null;

        public async Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var request = bindingContext.HttpContext.Request;
            var files = request.HasFormContentType ? (await request.ReadFormAsync()).Files : null;
            if ((files?.GetFile(bindingContext.ModelName) ?? files?.FirstOrDefault()) is { } file)
                bindingContext.Result = ModelBindingResult.Success(new RemoteStreamContent(file.OpenReadStream(), file.FileName, file.ContentType));
        }

        public void OnResultExecuting(ResultExecutingContext context)
        {
            if (context.Result is ObjectResult { Value: IRemoteStreamContent content })
                context.Result = new FileStreamResult(content.GetStream(), content.ContentType ?? "application/octet-stream") { FileDownloadName = content.FileName };
        }

        public void OnResultExecuted(ResultExecutedContext context) { }

        /// <summary>
        /// Only the authorization and user-friendly cases get their own status here. ABP also gives
        /// 400 for validation errors and 404 for entities not found, where this gives 500. The body
        /// carries only code and message, without ABP's details and validation errors.
        /// </summary>
        public void OnException(ExceptionContext context)
        {
            var status = context.Exception switch
            {
                AbpAuthorizationException => context.HttpContext.User.Identity?.IsAuthenticated == true ? 403 : 401,
                UserFriendlyException => 403,
                _ => 500
            };
            var message = status == 500 ? "An internal error occurred." : context.Exception.Message;
            context.Result = new ObjectResult(new { error = new { code = (context.Exception as IHasErrorCode)?.Code, message } }) { StatusCode = status };
            context.ExceptionHandled = true;
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpMvcBuilderExtensions
    {
        public static void AddApplicationPartIfNotExists(this IMvcBuilder mvcBuilder, Assembly assembly)
        {
            if (mvcBuilder.PartManager.ApplicationParts.OfType<AssemblyPart>().All(p => p.Assembly != assembly))
                mvcBuilder.PartManager.ApplicationParts.Add(new AssemblyPart(assembly));
        }
    }
}
