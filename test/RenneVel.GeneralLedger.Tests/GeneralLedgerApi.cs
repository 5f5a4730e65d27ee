/*
 * Test host: the real Program over a throw-away SQLite file, with JSON calls as a signed-in stand-in
 * user and a shortcut that creates an account (with its type) and optionally assigns it a role.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;

namespace RenneVel.GeneralLedger.Tests;

public class GeneralLedgerApi : WebApplicationFactory<Program>
{
    private readonly string DbPath = Path.Combine(Path.GetTempPath(), $"gl-test-{Guid.NewGuid():N}.db");

    protected override void ConfigureWebHost(IWebHostBuilder builder)
        => builder.UseSetting("ConnectionStrings:Default", $"Data Source={DbPath};Pooling=False");

    public HttpClient Client(string? user = "admin")
    {
        var client = CreateClient();
        if (user != null) client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", user);
        return client;
    }

    /* Sends a JSON request (or multipart content as it is) and returns the JSON answer, failing on a non-success status. */
    public async Task<JsonElement> Send(HttpMethod method, string url, object? body = null, string user = "admin")
    {
        var request = new HttpRequestMessage(method, url) { Content = body as HttpContent ?? (body == null ? null : JsonContent.Create(body)) };
        var response = await Client(user).SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {text}");
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement;
    }

    public Task<JsonElement> Get(string url) => Send(HttpMethod.Get, url);

    public Task<JsonElement> Post(string url, object? body = null) => Send(HttpMethod.Post, url, body);

    public Task<JsonElement> Put(string url, object body) => Send(HttpMethod.Put, url, body);

    public async Task<Guid> Account(string code, string statementClass = "Asset", string? role = null, Guid? parentId = null)
    {
        var type = await Post("api/generalledger/AccountType", new { name = statementClass, statementClass });
        var account = await Post("api/generalledger/Account", new { code, name = code, accountTypeId = type.Value().GetProperty("id").GetInt32(), parentId });
        var id = account.Value().GetProperty("id").GetGuid();
        if (role != null) (await Post("api/generalledger/AccountRole/Assign", new { role, accountId = id })).Value();
        return id;
    }

    public static MultipartFormDataContent Csv(string csv, params (string Name, string Value)[] fields)
    {
        var form = new MultipartFormDataContent { { new StringContent(csv), "file", "file.csv" } };
        foreach (var field in fields) form.Add(new StringContent(field.Value), field.Name);
        return form;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        File.Delete(DbPath);
    }
}

public static class ResultJson
{
    /* The value (if any) of a successful ResultDto; fails the test with the errors of a failed one. */
    public static JsonElement Value(this JsonElement result)
    {
        Assert.True(result.GetProperty("isSuccess").GetBoolean(), result.ToString());
        return result.TryGetProperty("value", out var value) ? value : default;
    }

    public static string ErrorCode(this JsonElement result)
    {
        Assert.False(result.GetProperty("isSuccess").GetBoolean(), result.ToString());
        return result.GetProperty("errors")[0].GetProperty("code").GetString()!;
    }
}
