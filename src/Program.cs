/*
 * Starts the WebAssembly client. It registers an HttpClient bound to the host's base address, one
 * instance of each state container so every page shares the same registration, and localization
 * from Resources. It then sets the culture before running.
 */
using CALRIRO.Registration.Web.Client;
using CALRIRO.Registration.Web.Client.Containers;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using System;
using System.Globalization;
using System.Net.Http;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

// Relative calls such as Register/PostAsync resolve against the site that served the app.
builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
builder.Services.AddSingleton<RegisterStateContainer>();
builder.Services.AddSingleton<OtpStateContainer>();
builder.Services.AddSingleton<ReCaptchaContainer>();
builder.Services.AddLocalization(options => options.ResourcesPath = "Resources");

var host = builder.Build();

// The culture chosen in the header is kept by blazorCulture.set; it applies from this start on.
var js = host.Services.GetRequiredService<IJSRuntime>();
// When nothing is stored, blazorCulture.get gives null, and the culture falls back to "en".
var culture = new CultureInfo(await js.InvokeAsync<string>("blazorCulture.get") ?? "en");
CultureInfo.DefaultThreadCurrentCulture = culture;
CultureInfo.DefaultThreadCurrentUICulture = culture;

await host.RunAsync();
