/*
 * Side panel component for the index page. The code only injects the string localizer, which its
 * markup uses to show localized text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using CALRIRO.Registration.Models.Dto;
using CALRIRO.Registration.Web.Client.Containers;
using CALRIRO.Registration.Web.Shared.Models;
using Newtonsoft.Json;
using Microsoft.Extensions.Localization;
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Models.Enums;
using CALRIRO.Registration.Web.Client.Components;

namespace CALRIRO.Registration.Web.Client.Components
{
    public partial class IndexSidePage:ComponentBase
    {
        [Inject]
        private IStringLocalizer<App> Localizer { get; set; }
    }
}
