/*
 * Stand-in for the sign-in service, which is not rebuilt here: "Authorization: Bearer <user>" signs
 * in that user when SignIn:Users in the configuration lists it, with its listed permissions as
 * "permission" claims. No token and no password; an unknown or missing user is not signed in.
 */
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace SignInStandIn
{
    public class BearerUserHandler : AuthenticationHandler<AuthenticationSchemeOptions>
    {
        public const string SchemeName = "Bearer";

        private readonly IConfiguration Configuration;

        public BearerUserHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, IConfiguration configuration)
            : base(options, logger, encoder) => Configuration = configuration;

        protected override Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            var header = Request.Headers.Authorization.ToString();
            if (!header.StartsWith(SchemeName + " ")) return Task.FromResult(AuthenticateResult.NoResult());
            var userName = header[(SchemeName.Length + 1)..].Trim();
            var user = Configuration.GetSection("SignIn:Users:" + userName);
            if (userName.Length == 0 || !user.Exists()) return Task.FromResult(AuthenticateResult.Fail("Unknown user"));
            var claims = user.GetChildren().Select(p => new Claim("permission", p.Value!)).Append(new Claim(ClaimTypes.Name, userName));
            var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, SchemeName));
            return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(principal, SchemeName)));
        }
    }

    public static class SignInStandInExtensions
    {
        public static IServiceCollection AddSignInStandIn(this IServiceCollection services)
        {
            services.AddAuthentication(BearerUserHandler.SchemeName).AddScheme<AuthenticationSchemeOptions, BearerUserHandler>(BearerUserHandler.SchemeName, null);
            return services;
        }
    }
}
