/*
 * Renders the country picker, header, business-type, finish, terms and not-found pages through the
 * ClientTest base, which supplies the fake Server, JS interop, navigation history and the shared
 * registration State. Each test registers its canned server replies before rendering, then checks
 * markup, link targets, interop calls and where navigation lands. Some tests switch the current
 * culture to Arabic to check that localized names and texts replace the English ones.
 */
using System.Globalization;
using Bunit;
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Components;
using CALRIRO.Registration.Web.Client.Pages;
using Microsoft.AspNetCore.Components;
using Xunit;

namespace CALRIRO.Registration.Web.Client.Tests
{
    public class StartPagesTests : ClientTest
    {
        /// <summary>
        /// This is the canned reply to the portal request, and each ISO code becomes part of a link
        /// target.
        /// </summary>
        private static readonly PortalVm[] Portals =
        {
            new PortalVm { CountryIsoCode = "KWT", NameEn = "Kuwait", NameAr = "الكويت" },
            new PortalVm { CountryIsoCode = "SAU", NameEn = "Saudi Arabia", NameAr = "السعودية" }
        };

        [Fact]
        public void Countries_LinksEachPortalToItsBusinessTypePage()
        {
            Server.On("GET Portal/GetAsync", Portals);

            var cut = Render<Countries>();

            // The portals arrive asynchronously, so WaitForAssertion retries until the links
            // render. The hrefs must keep the order of the reply.
            cut.WaitForAssertion(() => Assert.Equal(new[] { "/businesstype/KWT", "/businesstype/SAU" },
                cut.FindAll("a[href^='/businesstype/']").Select(a => a.GetAttribute("href"))));
            Assert.Contains("Kuwait", cut.Markup);
            Assert.Contains("Select your country", cut.Markup);
        }

        [Fact]
        public void Countries_UnderArabicShowsArabicNamesAndTexts()
        {
            // Both the formatting culture and the UI culture are switched before rendering, so
            // names and fixed texts both come out in Arabic.
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("ar");
            Server.On("GET Portal/GetAsync", Portals);

            var cut = Render<Countries>();

            cut.WaitForAssertion(() => Assert.Contains("السعودية", cut.Markup));
            // Showing the Arabic name must also hide the English one.
            Assert.DoesNotContain("Saudi Arabia", cut.Markup);
            Assert.Contains("اختر دولتك", cut.Markup);
        }

        [Fact]
        public void Header_ArLinkStoresTheCultureAndReloadsTheStart()
        {
            // This call is matched only when its argument is "ar". SetVoidResult completes it so
            // the click handler can go on to navigate.
            var set = JSInterop.SetupVoid("blazorCulture.set", "ar");
            set.SetVoidResult();

            var cut = Render<Header>();
            cut.Find(".lang-content a").Click();

            set.VerifyInvoke("blazorCulture.set");
            // History.First() is the most recent navigation. ForceLoad marks it as a full page
            // load rather than in-app routing.
            var last = Navigation.History.First();
            Assert.Equal("/", last.Uri);
            Assert.True(last.Options.ForceLoad);
        }

        [Fact]
        public void BusinessType_HidesTheHomeOptionForKuwaitOnly()
        {
            var kuwait = Render<BusinessType>(p => p.Add(c => c.Code, "KWT"));
            var saudi = Render<BusinessType>(p => p.Add(c => c.Code, "SAU"));

            // The element with id newi must be missing for KWT and present exactly once for SAU.
            Assert.Empty(kuwait.FindAll("#newi"));
            Assert.Single(saudi.FindAll("#newi"));
        }

        [Fact]
        public void BusinessType_CorporateGoesToBusinessInfo()
        {
            var cut = Render<BusinessType>(p => p.Add(c => c.Code, "SAU"));

            cut.Find("#newibc").Click();

            // Navigation.Uri is absolute, so only the path built from the code and the business
            // type is checked.
            Assert.EndsWith("/businessinfo/SAU/corporateBusiness", Navigation.Uri);
        }

        [Theory]
        [InlineData("SAU", "https://payments-portal.example/sa/login")]
        [InlineData("XYZ", "https://payments-portal.example/kw/login")]
        public void Done_LinksToTheCountrysLoginAndClearsTheRegistration(string code, string login)
        {
            // Setting the email first lets the test prove that rendering Done resets the shared
            // model.
            State.RegisterModel.Email = "owner@shop.test";

            var cut = Render<Done>(p => p.Add(c => c.Code, code));

            Assert.Equal(login, cut.Find("a.done-login-btn").GetAttribute("href"));
            Assert.Null(State.RegisterModel.Email);
            // The removePromoCode interop call must have been made while Done rendered.
            JSInterop.VerifyInvoke("methods.removePromoCode");
        }

        [Fact]
        public void TermsAndCondition_ShowsTheTextOfTheCulture()
        {
            var english = Render<TermsAndCondition>();
            // Only CurrentCulture changes here, so the choice of terms text has to depend on it.
            CultureInfo.CurrentCulture = new CultureInfo("ar");
            var arabic = Render<TermsAndCondition>();

            Assert.Contains("Terms and Conditions:", english.Markup);
            Assert.Contains("الشروط والاحكام", arabic.Markup);
            Assert.DoesNotContain("Terms and Conditions:", arabic.Markup);
        }

        [Fact]
        public void NotFound_Renders()
        {
            Assert.Contains("PAGE NOT FOUND", Render<NotFound>().Markup);
        }
    }
}
