/*
 * Starts the API: ABP modules, SQLite (created at start), sign-in stand-in and controllers.
 */
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Mvc;
using RenneVel.GeneralLedger;
using SignInStandIn;

var builder = WebApplication.CreateBuilder(args);
// ABP modules are registered here, and InitializeAsync has to run on the built app's services
// before the pipeline starts.
var application = await builder.Services.AddApplicationAsync<GeneralLedgerHttpApiModule>();
builder.Services.AddDbContext<GeneralLedgerDbContext>(options => options.UseSqlite(builder.Configuration.GetConnectionString("Default")));
// Enums are read and written by name, which is why callers send "Asset" as a statement class.
builder.Services.Configure<JsonOptions>(options => options.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter()));
builder.Services.AddSignInStandIn();

var app = builder.Build();
await application.InitializeAsync(app.Services);
using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds the schema from the model only when the database is missing. It neither
    // applies migrations nor alters an existing database.
    scope.ServiceProvider.GetRequiredService<GeneralLedgerDbContext>().Database.EnsureCreated();
}

// Authentication has to come first, so the user is set before authorization policies run.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
app.Run();

public partial class Program;
