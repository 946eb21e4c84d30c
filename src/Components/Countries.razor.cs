/*
 * On initialization, records whether the current culture is Arabic and loads the portal list from
 * the server with a GET to "Portal/GetAsync". It then notifies the shared registration state and
 * re-renders, so the markup can show the countries that come back. Dispose removes StateHasChanged
 * from the container's OnChange.
 */
using Microsoft.AspNetCore.Components;
using CALRIRO.Registration.Models.Enums;
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Containers;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace CALRIRO.Registration.Web.Client.Components
{
    public partial class Countries:ComponentBase, IDisposable
    {
        [Parameter] public string? PromoCode { get; set; }
        /// <summary>
        /// True only when the culture name is exactly "ar"; a regional name such as "ar-SA" gives
        /// false.
        /// </summary>
        private bool _isArabic;
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private RegisterStateContainer StateContainer { get; set; }
        [Inject] private IStringLocalizer<App> Localizer { get; set; }
        [Inject] private HttpClient Http { get; set; }
        /// <summary>
        /// Starts as an empty list, so the markup can render before the request finishes.
        /// </summary>
        public List<PortalVm> _portalList { get; set; } = new List<PortalVm>();
        protected override async Task OnInitializedAsync()
        {
            _isArabic = CultureInfo.CurrentCulture.Name == "ar";
            _portalList = await Http.GetFromJsonAsync<List<PortalVm>>("Portal/GetAsync");
            StateContainer.NotifyStateChanged();
            StateHasChanged();
            base.OnInitialized();
        }
        public void Dispose()
        {
            StateContainer.OnChange -= StateHasChanged;
        }
        private async Task HandleValidSubmit()
        {

        }

    }
}
