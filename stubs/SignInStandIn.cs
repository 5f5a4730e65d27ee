/*
 * Stand-in for the sign-in service: "Bearer <user>" signs in a user of SignIn:Users with its permissions.
 */
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace SignInStandIn;

public class BearerUserHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, IConfiguration configuration)
    : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        var header = Request.Headers.Authorization.ToString();
        if (!header.StartsWith("Bearer ")) return Task.FromResult(AuthenticateResult.NoResult());
        var user = configuration.GetSection("SignIn:Users:" + header[7..].Trim());
        if (!user.Exists()) return Task.FromResult(AuthenticateResult.Fail("Unknown user"));
        var claims = user.GetChildren().Select(p => new Claim("permission", p.Value!)).Append(new Claim(ClaimTypes.Name, user.Key));
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(new ClaimsIdentity(claims, "Bearer")), "Bearer")));
    }
}

public static class SignInStandInExtensions
{
    public static IServiceCollection AddSignInStandIn(this IServiceCollection services)
    {
        services.AddAuthentication("Bearer").AddScheme<AuthenticationSchemeOptions, BearerUserHandler>("Bearer", null);
        return services;
    }
}
