/*
 * Stand-in for ABP's permission checks (Volo.Abp.Authorization), not served here: each permission is a policy; "*" grants all.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Options;

namespace Volo.Abp.Authorization
{
    public class AbpAuthorizationException : AbpException
    {
        public AbpAuthorizationException(string message) : base(message) { }
    }

    public class PermissionPolicyProvider : DefaultAuthorizationPolicyProvider
    {
        public PermissionPolicyProvider(IOptions<AuthorizationOptions> options) : base(options) { }

        /// <summary>
        /// Any policy name without a registered policy becomes a permission check here. ABP builds
        /// one only for defined permissions and reads grants from its permission stores, not from
        /// claims.
        /// </summary>
        public override async Task<AuthorizationPolicy?> GetPolicyAsync(string policyName)
            => await base.GetPolicyAsync(policyName)
               ?? new AuthorizationPolicyBuilder().RequireAuthenticatedUser()
                   .RequireAssertion(c => c.User.HasClaim("permission", policyName) || c.User.HasClaim("permission", "*")).Build();
    }
}

namespace Microsoft.AspNetCore.Authorization
{
    public static class AbpAuthorizationServiceExtensions
    {
        public static async Task CheckAsync(this IAuthorizationService authorizationService, string policyName)
        {
            var accessor = new Microsoft.AspNetCore.Http.HttpContextAccessor();
            var user = accessor.HttpContext?.User ?? new System.Security.Claims.ClaimsPrincipal();
            if (!(await authorizationService.AuthorizeAsync(user, policyName)).Succeeded)
                throw new Volo.Abp.Authorization.AbpAuthorizationException("Authorization failed: " + policyName + " is not granted.");
        }
    }
}
