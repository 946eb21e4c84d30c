/*
 * Renders the completion page with a login button whose link depends on the country code in the
 * route. Before the first render, OnInitialized picks the login URL from the LoginUrls
 * configuration section. It also asks browser script to remove a promo code. It then replaces the
 * shared registration model with a new RegisterVm and notifies the state container's listeners, so
 * any later registration starts from an empty model.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Containers;

namespace CALRIRO.Registration.Web.Client.Pages
{
    [Route("/done/{code}")]
    public class Done : ComponentBase
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private ReCaptchaContainer ReCaptchaContainer { get; set; }
        [Inject] private RegisterStateContainer StateContainer { get; set; }
        [Inject] private IStringLocalizer<App> Localizer { get; set; }
        [Inject] private IConfiguration Config { get; set; }

        [Parameter] public string Code { get; set; }
        /// <summary>
        /// Filled in OnInitialized before the first render, so the href built below already holds
        /// the chosen URL; a missing configuration key yields null.
        /// </summary>
        private string _loginUrl = "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "page-alldone");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "container");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");
            // Static blocks are added as raw markup rather than built element by element.
            builder.AddMarkupContent(6, "<div class=\"col-md-2\"></div>");
            builder.AddMarkupContent(7, "<div class=\"col-md-4\"><div class=\"page-alldone-left-content\"><figure><img src=\"images/alldone.png\"></figure></div></div>");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-md-6 done-content-div");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "page-alldone-right-content");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "page-alldone-right-inner");

            builder.OpenElement(14, "h1");
            builder.AddContent(15, Localizer["AllDone"].Value);
            builder.CloseElement();

            builder.OpenElement(16, "h2");
            builder.AddContent(17, Localizer["SpeedVerification"].Value);
            builder.AddMarkupContent(18, " <br> ");
            builder.AddContent(19, Localizer["LoginFill"].Value);
            builder.CloseElement();

            // Closes only page-alldone-right-inner, so the image and the navigation div sit inside
            // page-alldone-right-content.
            builder.CloseElement();

            builder.AddMarkupContent(20, "<img src=\"images/alldone.png\">");

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "navigation");
            builder.OpenElement(23, "a");
            builder.AddAttribute(24, "href", _loginUrl);
            builder.AddAttribute(25, "class", "next-btn done-login-btn");
            builder.AddContent(26, Localizer["Login"].Value);
            builder.CloseElement();
            builder.CloseElement();

            // Five closes unwind right-content, the col-md-6 column, the row, the container and
            // the section.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // Each of the eight listed codes reads its own LoginUrls key; any other code,
            // including null, falls back to the KWT key. For example, "QAT" reads LoginUrls:QAT,
            // and "XYZ" reads LoginUrls:KWT.
            if (Code == "KWT")
            {
                _loginUrl = Config["LoginUrls:KWT"];
            }
            else if (Code == "SAU")
            {
                _loginUrl = Config["LoginUrls:SAU"];
            }
            else if (Code == "BHR")
            {
                _loginUrl = Config["LoginUrls:BHR"];
            }
            else if (Code == "ARE")
            {
                _loginUrl = Config["LoginUrls:ARE"];
            }
            else if (Code == "QAT")
            {
                _loginUrl = Config["LoginUrls:QAT"];
            }
            else if (Code == "OMN")
            {
                _loginUrl = Config["LoginUrls:OMN"];
            }
            else if (Code == "JOR")
            {
                _loginUrl = Config["LoginUrls:JOR"];
            }
            else if (Code == "EGY")
            {
                _loginUrl = Config["LoginUrls:EGY"];
            }
            else
            {
                _loginUrl = Config["LoginUrls:KWT"];
            }

            // The returned task is not awaited, so initialization continues without waiting for
            // the script call.
            JSRuntime.InvokeVoidAsync("methods.removePromoCode");

            // The model is replaced after the page has been reached, so the form data of the
            // finished registration is not kept.
            StateContainer.SetModel(new RegisterVm());
            StateContainer.NotifyStateChanged();
            // Requests a re-render of this component after the state reset.
            StateHasChanged();

            base.OnInitialized();
        }
    }
}
