/*
 * Switches the UI language between English and Arabic. On startup it records whether the current
 * culture is Arabic. When a different language is picked, it stores the choice through a
 * JavaScript function and forces a reload of the root page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using System.Globalization;

namespace CALRIRO.Registration.Web.Client.Components
{
    public partial class Header:ComponentBase
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }

        [Inject]
        private System.Net.Http.HttpClient Http { get; set; }
        private bool _isArabic;

        /// <summary>
        /// The two cultures the header offers, English and Arabic.
        /// </summary>
        private CultureInfo[] supportedCultures = new[]
       {
            new CultureInfo("en"),
            new CultureInfo("ar")
        };
        protected override void OnInitialized()
        {
            _isArabic = CultureInfo.CurrentCulture.Name == "ar";
            base.OnInitialized();
        }

        /// <summary>
        /// Does nothing when the selected name equals the current culture name; the cast to
        /// IJSInProcessRuntime makes a synchronous call, which works only where the runtime
        /// supports in-process calls.
        /// </summary>
        private void ChangeLanguage(string selectedLang)
        {
            if (CultureInfo.CurrentCulture.Name != selectedLang)
            {
                ((IJSInProcessRuntime)JSRuntime).InvokeVoid("blazorCulture.set", selectedLang);
                _isArabic = selectedLang == "ar";
                StateHasChanged();
                NavigationManager.NavigateTo("/", true);
            }
        }


    }
}
