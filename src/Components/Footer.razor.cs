using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
namespace CALRIRO.Registration.Web.Client.Components
{
    public partial class Footer:ComponentBase
    {
    }
}
