/*
 * Injects the localizer, which its markup uses for the cancel action's text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
namespace CALRIRO.Registration.Web.Client.Components
{
    public partial class CancelAction:ComponentBase
    {
        [Inject]
        private IStringLocalizer<App> Localizer { get; set; }
    }
}
