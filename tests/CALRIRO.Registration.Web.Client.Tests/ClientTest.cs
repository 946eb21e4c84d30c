/*
 * Before the first render, a test fills Settings and adds routes to Server. Settings must be
 * filled by then because the configuration is built on first resolve. Routes, by contrast, are
 * looked up on each request, so a test may replace one after rendering. Every request is recorded,
 * with its route, query string and body, so tests can assert on order and content.
 */
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using Bunit;
using Bunit.TestDoubles;
using CALRIRO.Registration.Web.Client.Containers;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace CALRIRO.Registration.Web.Client.Tests
{
    /// <summary>
    /// Renders the client's components with the services Program.cs registers: the shared state
    /// containers, localization from the client's resources, the settings of its appsettings.json
    /// (with a test's overrides) and an HttpClient whose answers come from Server.
    /// </summary>
    public abstract class ClientTest : BunitContext
    {
        protected readonly FakeServer Server = new FakeServer();
        protected readonly Dictionary<string, string> Settings = new Dictionary<string, string>();
        protected RegisterStateContainer State => Services.GetRequiredService<RegisterStateContainer>();
        protected BunitNavigationManager Navigation => Services.GetRequiredService<BunitNavigationManager>();

        protected ClientTest()
        {
            // A fixed "en" culture means the asserted texts come from the English resources.
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en");
            // Loose mode makes JS calls without a setup return default values instead of failing
            // the test.
            JSInterop.Mode = JSRuntimeMode.Loose;
            Services.AddSingleton<RegisterStateContainer>();
            Services.AddSingleton<OtpStateContainer>();
            Services.AddSingleton<ReCaptchaContainer>();
            Services.AddLocalization(options => options.ResourcesPath = "Resources");
            // Every call goes through Server. The base address makes relative paths absolute, so
            // "Register/PostAsync" reaches Server as /Register/PostAsync.
            Services.AddSingleton(new HttpClient(Server) { BaseAddress = new Uri("http://localhost/") });
            // This is a factory, so Settings are copied in at first resolve; any value set after
            // that has no effect.
            Services.AddSingleton<IConfiguration>(_ => new ConfigurationBuilder()
                .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
                .AddInMemoryCollection(Settings)
                .Build());
        }
    }

    /// <summary>
    /// Answers the client's HTTP calls from the routes a test gives, and keeps every request.
    /// </summary>
    public class FakeServer : HttpMessageHandler
    {
        private readonly Dictionary<string, Func<string, HttpResponseMessage>> _routes = new Dictionary<string, Func<string, HttpResponseMessage>>();
        public List<(string Route, string Query, string Body)> Requests { get; } = new List<(string, string, string)>();

        /// <summary>
        /// The answer is serialized as JSON, so "" becomes the body "\"\"". A later On for the same
        /// route replaces the earlier answer.
        /// </summary>
        public void On(string route, object answer, HttpStatusCode status = HttpStatusCode.OK) => On(route, _ => answer, status);

        /// <summary>Answers from the request's body.</summary>
        public void On(string route, Func<string, object> answer, HttpStatusCode status = HttpStatusCode.OK) =>
            _routes[route] = body => new HttpResponseMessage(status) { Content = new StringContent(JsonSerializer.Serialize(answer(body)), Encoding.UTF8, "application/json") };

        /// <summary>
        /// Routes in call order, with repeats kept, for asserting which calls happened and in what
        /// order.
        /// </summary>
        public IEnumerable<string> Called => Requests.Select(r => r.Route);

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var route = request.Method + " " + request.RequestUri.AbsolutePath.TrimStart('/');
            // The body is read before answering so a route's function can decide from it. It is
            // null for requests without content, such as GETs.
            var body = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
            // The request is recorded even when no route matches.
            Requests.Add((route, request.RequestUri.Query, body));
            // Routes that were never given answer 404 NotFound.
            return _routes.TryGetValue(route, out var answer) ? answer(body) : new HttpResponseMessage(HttpStatusCode.NotFound);
        }
    }
}
