/*
 * Page at /termsandconditions that notes on initialization whether the current culture is Arabic.
 */
using Microsoft.AspNetCore.Components;

namespace CALRIRO.Registration.Web.Client.Pages
{
    [Route("/termsandconditions")]
    public partial class TermsAndCondition : ComponentBase
    {
        private bool _isArabic;
        protected override void OnInitialized()
        {
            // Exact match only, so "ar-SA" leaves this false.
            _isArabic = System.Globalization.CultureInfo.CurrentCulture.Name == "ar";
            base.OnInitialized();
        }
    }
}
