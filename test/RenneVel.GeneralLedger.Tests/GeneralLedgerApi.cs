/*
 * Test host: the real Program over a throw-away SQLite file, and shortcuts.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;

namespace RenneVel.GeneralLedger.Tests;

/// <summary>
/// Runs the real app in memory. Each instance has its own database file, so every test that creates
/// one starts empty.
/// </summary>
public class GeneralLedgerApi : WebApplicationFactory<Program>
{
    /// <summary>
    /// A new file name per factory keeps tests that run in parallel apart.
    /// </summary>
    private readonly string DbPath = Path.Combine(Path.GetTempPath(), $"gl-test-{Guid.NewGuid():N}.db");

    /// <summary>
    /// Turning pooling off stops pooled SQLite connections from holding the file open after
    /// shutdown, which would block the delete in Dispose.
    /// </summary>
    protected override void ConfigureWebHost(IWebHostBuilder builder)
        => builder.UseSetting("ConnectionStrings:Default", $"Data Source={DbPath};Pooling=False");

    /// <summary>
    /// The user name itself is sent as the bearer token value. JournalTests uses "clerk" to get a
    /// 403.
    /// </summary>
    public HttpClient Client(string user = "admin")
    {
        // The trailing slash matters: relative URLs such as "Account/GetList" resolve beneath it.
        // Without it the last segment would be replaced.
        var client = CreateClient(new() { BaseAddress = new("http://localhost/api/generalledger/") });
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", user);
        return client;
    }

    public async Task<JsonElement> Send(HttpMethod method, string url, object? body = null)
    {
        // HttpContent, such as the multipart form from Csv, is sent as is. Other objects are sent
        // as JSON, and null sends no body.
        var response = await Client().SendAsync(new(method, url) { Content = body as HttpContent ?? (body == null ? null : JsonContent.Create(body)) });
        var text = await response.Content.ReadAsStringAsync();
        // Any non-2xx reply fails the test. Tests that expect 403 call Client() directly, and
        // business errors must arrive as 2xx result envelopes.
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {text}");
        // An empty body gives a default JsonElement, with kind Undefined.
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement;
    }

    public Task<JsonElement> Get(string url) => Send(HttpMethod.Get, url);

    public Task<JsonElement> Post(string url, object? body = null) => Send(HttpMethod.Post, url, body);

    /// <summary>
    /// Each call creates a new account type named after the statement class. The account's name is
    /// its code, and an optional role is assigned afterwards, with success asserted.
    /// </summary>
    public async Task<Guid> Account(string code, string statementClass = "Asset", string? role = null, Guid? parentId = null)
    {
        var type = (await Post("AccountType", new { name = statementClass, statementClass })).Value().GetProperty("id").GetInt32();
        var id = (await Post("Account", new { code, name = code, accountTypeId = type, parentId })).Id();
        if (role != null) (await Post("AccountRole/Assign", new { role, accountId = id })).Value();
        return id;
    }

    public async Task<decimal> Balance(Guid account) => (await Get($"Account/GetAccountBalance?id={account}")).Value().GetDecimal();

    /// <summary>
    /// Posts a two-line balanced entry: amount as a debit on one account and a credit on the other,
    /// with a shared date and reference.
    /// </summary>
    public async Task Journal(string date, string reference, Guid debitAccount, Guid creditAccount, decimal amount)
        => (await Post("Journal", new[]
        {
            new { accountId = debitAccount, date, debit = amount, credit = 0m, referenceId = reference },
            new { accountId = creditAccount, date, debit = 0m, credit = amount, referenceId = reference }
        })).Value();

    /// <summary>
    /// The CSV goes in a part named "file" with the file name file.csv. Extra pairs become plain
    /// form fields, such as the "input" JSON options.
    /// </summary>
    public static MultipartFormDataContent Csv(string csv, params (string Name, string Value)[] fields)
    {
        var form = new MultipartFormDataContent { { new StringContent(csv), "file", "file.csv" } };
        foreach (var field in fields) form.Add(new StringContent(field.Value), field.Name);
        return form;
    }

    /// <summary>
    /// The host is disposed first so the database is released before the file is removed.
    /// File.Delete does not throw if the file is already gone.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        File.Delete(DbPath);
    }
}

/// <summary>
/// Extension methods that read the result envelope returned by the API: isSuccess, value and
/// errors.
/// </summary>
public static class ResultJson
{
    public static JsonElement Value(this JsonElement result)
    {
        // On failure, the whole JSON becomes the assertion message.
        Assert.True(result.GetProperty("isSuccess").GetBoolean(), result.ToString());
        // A success without a value yields a default JsonElement.
        return result.TryGetProperty("value", out var value) ? value : default;
    }

    public static Guid Id(this JsonElement result) => result.Value().GetProperty("id").GetGuid();

    public static string ErrorCode(this JsonElement result)
    {
        Assert.False(result.GetProperty("isSuccess").GetBoolean(), result.ToString());
        // Only the first error's code is returned.
        return result.GetProperty("errors")[0].GetProperty("code").GetString()!;
    }
}
