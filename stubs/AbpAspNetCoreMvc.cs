/*
 * Stand-in for ABP's MVC integration (Volo.Abp.AspNetCore.Mvc, not served here): the controller base
 * with its localizer and authorization service, and the module that adds controllers, runs the
 * pre-configured IMvcBuilder actions, binds POST/PUT DTOs from the JSON body and IRemoteStreamContent
 * from a multipart file, returns IRemoteStreamContent as a file and turns exceptions into error JSON.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Mvc.ModelBinding;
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

        protected IStringLocalizer L => HttpContext.RequestServices.GetRequiredService<IStringLocalizerFactory>().Create(LocalizationResource!);

        protected IAuthorizationService AuthorizationService => HttpContext.RequestServices.GetRequiredService<IAuthorizationService>();
    }

    public class AbpAspNetCoreMvcModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            var mvcBuilder = context.Services.AddControllers(options =>
            {
                options.Conventions.Add(new BodyBindingConvention());
                options.ModelBinderProviders.Insert(0, new RemoteStreamContentBinderProvider());
                options.Filters.Add(new AbpResultAndExceptionFilter());
            });
            context.Services.ExecutePreConfiguredActions(mvcBuilder);
            context.Services.AddAuthorization();
            context.Services.AddHttpContextAccessor();
            context.Services.AddSingleton<IAuthorizationPolicyProvider, PermissionPolicyProvider>();
            context.Services.AddSingleton<IStringLocalizerFactory, AbpStringLocalizerFactory>();
            context.Services.AddTransient(typeof(IStringLocalizer<>), typeof(StringLocalizer<>));
        }
    }

    /* Complex parameters of POST and PUT actions come from the JSON body unless they say otherwise. */
    public class BodyBindingConvention : IActionModelConvention
    {
        public void Apply(ActionModel action)
        {
            if (!action.Attributes.OfType<IActionHttpMethodProvider>().Any(a => a.HttpMethods.Contains("POST") || a.HttpMethods.Contains("PUT"))) return;
            foreach (var parameter in action.Parameters)
            {
                var type = Nullable.GetUnderlyingType(parameter.ParameterType) ?? parameter.ParameterType;
                if (parameter.BindingInfo?.BindingSource != null || type == typeof(IRemoteStreamContent) || type.IsPrimitive || type.IsEnum
                    || type == typeof(string) || type == typeof(decimal) || type == typeof(Guid) || type == typeof(DateTime)) continue;
                parameter.BindingInfo = new BindingInfo { BindingSource = BindingSource.Body };
            }
        }
    }

    public class RemoteStreamContentBinderProvider : IModelBinderProvider, IModelBinder
    {
        public IModelBinder? GetBinder(ModelBinderProviderContext context) => context.Metadata.ModelType == typeof(IRemoteStreamContent) ? this : null;

        public async Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var request = bindingContext.HttpContext.Request;
            if (!request.HasFormContentType) return;
            var form = await request.ReadFormAsync();
            var file = form.Files.GetFile(bindingContext.ModelName) ?? form.Files.FirstOrDefault();
            if (file != null)
                bindingContext.Result = ModelBindingResult.Success(new RemoteStreamContent(file.OpenReadStream(), file.FileName, file.ContentType));
        }
    }

    public class AbpResultAndExceptionFilter : IResultFilter, IExceptionFilter
    {
        public void OnResultExecuting(ResultExecutingContext context)
        {
            if (context.Result is ObjectResult { Value: IRemoteStreamContent content })
                context.Result = new FileStreamResult(content.GetStream(), content.ContentType ?? "application/octet-stream") { FileDownloadName = content.FileName };
        }

        public void OnResultExecuted(ResultExecutedContext context) { }

        public void OnException(ExceptionContext context)
        {
            var status = context.Exception switch
            {
                AbpAuthorizationException => context.HttpContext.User.Identity?.IsAuthenticated == true ? 403 : 401,
                UserFriendlyException => 403,
                _ => 500
            };
            var code = (context.Exception as IHasErrorCode)?.Code;
            var message = status == 500 ? "An internal error occurred." : context.Exception.Message;
            context.Result = new ObjectResult(new { error = new { code, message } }) { StatusCode = status };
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
