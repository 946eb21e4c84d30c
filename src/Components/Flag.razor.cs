/*
 * Holds only parameters set by the parent: the country name, the image name and the code it
 * displays.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using CALRIRO.Registration.Web.Client.Components;
namespace CALRIRO.Registration.Web.Client.Components
{
    public partial class Flag:ComponentBase
    {
        [Parameter]
        public string? Country { get; set; }
        [Parameter]
        public string? ImageName { get; set; }
        [Parameter]
        public string? Code { get; set; }
    }
}
