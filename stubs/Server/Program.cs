// Stand-in for the registration server that the client calls, which is not part of this code.
// It hosts the client and answers each call the client makes, from what it is sent: the
// portals, phone countries and categories of data.json; Google's reCAPTCHA check (the tokens
// that wwwroot/recaptcha/api.js issues); the SMS gateway (codes written to this console); the
// national identity app (approval of a transaction by the person it was issued for); and the
// registration store, kept in memory.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using CALRIRO.Registration.Models.Dto;
using CALRIRO.Registration.Models.Dto.Nafath;
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Shared.Models;

const int SendLimit = 5;
var pendingApproval = TimeSpan.FromMinutes(3);

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
// The client's settings hold the OTP token key that encryptText uses.
builder.Configuration.AddJsonFile(Path.Combine(builder.Environment.ContentRootPath, "../../src/wwwroot/appsettings.json"));
var app = builder.Build();

var data = JsonDocument.Parse(File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "data.json"))).RootElement;
var portals = data.GetProperty("portals").Deserialize<List<PortalVm>>();
var countries = data.GetProperty("countries").Deserialize<List<CountryVm>>();
var categories = data.GetProperty("categories").EnumerateArray().ToList();
var otpKey = SHA256.HashData(Encoding.UTF8.GetBytes(app.Configuration["OtpTokenKey"]));

var captchaTokens = new ConcurrentDictionary<string, bool>();
var otpCodes = new ConcurrentDictionary<string, (string Code, int Sent)>();
var transactions = new ConcurrentDictionary<string, (string PersonId, DateTime Issued, bool Checked)>();
var emails = new ConcurrentDictionary<string, RegisterVm>(StringComparer.OrdinalIgnoreCase);

app.UseBlazorFrameworkFiles();
app.UseStaticFiles();

app.MapGet("/Portal/GetAsync", () => portals);

app.MapGet("/Country/GetAsync", (string countryCode) => countries.OrderBy(c => c.IsoCode != countryCode));

app.MapGet("/Category/GetAsync", (string countryCode, bool isRTL) => categories.Select(c => new ItemApi
{
    Value = c.GetProperty("Value").GetInt32(),
    Text = c.GetProperty(isRTL ? "Ar" : "En").GetString()
}));

app.MapPost("/recaptcha/token", () =>
{
    var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
    captchaTokens[token] = true;
    return token;
});

app.MapPost("/ReCaptcha/Post", (ReCaptchaAPIArgs args) =>
    args.ReCaptchaResponse != null && captchaTokens.TryRemove(args.ReCaptchaResponse, out _) ? Results.Ok() : Results.BadRequest());

app.MapPost("/Register/SendOtpAsync", (OtpModel model) =>
{
    if (!IsTokenValid(model.OtpToken))
        return Results.Unauthorized();
    if (string.IsNullOrEmpty(model.MobileWithCountryCode))
        return Results.BadRequest();
    var sent = otpCodes.TryGetValue(model.MobileWithCountryCode, out var last) ? last.Sent : 0;
    if (sent >= SendLimit)
        return Results.BadRequest();
    var code = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
    otpCodes[model.MobileWithCountryCode] = (code, sent + 1);
    Console.WriteLine($"SMS to {model.MobileWithCountryCode}: your code is {code}");
    return Results.Ok();
});

app.MapPost("/Register/ValidateOtp", (OtpModel model) =>
    model.MobileWithCountryCode != null && otpCodes.TryGetValue(model.MobileWithCountryCode, out var last) && last.Code == model.Otp);

app.MapPost("/Register/Authorize", ([Microsoft.AspNetCore.Mvc.FromBody] string personId) =>
{
    if (string.IsNullOrWhiteSpace(personId))
        return Results.BadRequest();
    if (transactions.Values.Any(t => t.PersonId == personId && !t.Checked && DateTime.UtcNow - t.Issued < pendingApproval))
        return Results.Ok(new AuthSuccessResponse { Random = "", TransId = "" });
    var transId = Guid.NewGuid().ToString();
    var random = RandomNumberGenerator.GetInt32(10, 100).ToString();
    transactions[transId] = (personId, DateTime.UtcNow, false);
    Console.WriteLine($"National identity app: {personId} is asked to choose {random}");
    return Results.Ok(new AuthSuccessResponse { Random = random, TransId = transId });
});

app.MapPost("/Register/CheckAccount", (CheckAccountRequest request) =>
{
    if (request.TransactionId == null || !transactions.TryGetValue(request.TransactionId, out var t) || t.PersonId != request.PersonalId)
        return new CheckAccountResponse { IsSuccess = false };
    transactions[request.TransactionId] = t with { Checked = true };
    return new CheckAccountResponse { IsSuccess = true };
});

app.MapPost("/Register/PostAsync", (string countryCode, RegisterVm model) =>
{
    var emailError = string.IsNullOrEmpty(model.Email) ? "The Email field is required."
        : !emails.TryAdd(model.Email, model) ? "This email is already registered." : null;
    if (emailError != null)
        return new GenericResponse<object>
        {
            IsSuccess = false,
            ValidationErrors = new List<ValidationError> { new ValidationError { Name = "Email", Error = emailError } }
        };
    Console.WriteLine($"Registered {model.Email} ({model.BrandNameEn}, mobile {model.PhoneNumber}) in {countryCode}");
    return new GenericResponse<object> { IsSuccess = true };
});

app.MapFallbackToFile("index.html");
app.Run();

bool IsTokenValid(string token)
{
    try
    {
        var bytes = Convert.FromBase64String(token ?? "");
        var plain = new byte[bytes.Length - 28];
        using var aes = new AesGcm(otpKey, 16);
        aes.Decrypt(bytes[..12], bytes[12..^16], bytes[^16..], plain);
        return plain.Length > 0;
    }
    catch (Exception)
    {
        return false;
    }
}
