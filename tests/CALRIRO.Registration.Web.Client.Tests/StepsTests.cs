/*
 * Drives the registration steps (business info, bank details, login info) and the phone-code
 * component through bUnit. Each test types into fields, clicks next or back, and checks where
 * navigation lands and what ends up in the shared State. The constructor puts canned country and
 * category lists on the fake Server for every test. Each step is rendered with Code and Type
 * parameters. Fields are found by their position among input.form-control elements, so reordering
 * inputs in a page's markup breaks these tests.
 */
using Bunit;
using CALRIRO.Registration.Models.Dto;
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Components;
using CALRIRO.Registration.Web.Client.Pages;
using Radzen;
using Radzen.Blazor;
using Xunit;

namespace CALRIRO.Registration.Web.Client.Tests
{
    public class StepsTests : ClientTest
    {
        /// <summary>
        /// This default business type appears in every expected step URL.
        /// </summary>
        private const string Corporate = "corporateBusiness";

        /// <summary>
        /// xUnit builds a new instance for each test, so these replies are set up fresh each time.
        /// The 25 categories follow a fixed pattern: every fifth one is "Car n" and the rest are
        /// "Shop n", so a "car" filter matches exactly five.
        /// </summary>
        public StepsTests()
        {
            Server.On("GET Country/GetAsync", new[]
            {
                new CountryVm { CountryId = 1, CountryCode = "+965", IsoCode = "KWT", CountryEn = "Kuwait", CountryAr = "الكويت" },
                new CountryVm { CountryId = 2, CountryCode = "+966", IsoCode = "SAU", CountryEn = "Saudi Arabia", CountryAr = "السعودية" }
            });
            Server.On("GET Category/GetAsync", Enumerable.Range(1, 25).Select(i => new ItemApi { Value = i, Text = (i % 5 == 0 ? "Car " : "Shop ") + i }));
        }

        /// <summary>
        /// Parameters are added by name with TryAdd, so one helper serves every step type without a
        /// typed lambda per component.
        /// </summary>
        private IRenderedComponent<T> RenderStep<T>(string code, string type = Corporate) where T : Microsoft.AspNetCore.Components.IComponent =>
            Render<T>((ComponentParameterCollectionBuilder<T> p) => { p.TryAdd("Code", code); p.TryAdd("Type", type); });


        /// <summary>Changes the index-th field; each change re-renders, so the field is found anew.</summary>
        private static void Enter<T>(IRenderedComponent<T> cut, int index, string value) where T : Microsoft.AspNetCore.Components.IComponent =>
            cut.FindAll("input.form-control")[index].Change(value);

        [Fact]
        public void BusinessInfo_NextNeedsTheBrandNamesThenGoesToBankDetails()
        {
            // This stubs the JS read of the chosen category so that BusinessInfo receives "Shop
            // 1".
            JSInterop.Setup<string>("methods.getSelectedCategory").SetResult("Shop 1");
            var cut = RenderStep<BusinessInfo>("KWT");
            // Once the countries load, the work-phone select has to default to KWT's +965.
            cut.WaitForAssertion(() => Assert.Equal("+965", cut.Find("select[name='options_work']").GetAttribute("value")));

            cut.Find("button.next-btn").Click();
            Assert.Contains("The BrandNameEn field is required.", cut.Markup);
            Assert.Contains("The BrandNameAr field is required.", cut.Markup);
            Assert.Equal("http://localhost/", Navigation.Uri);

            // Indexes 1 and 2 take the English and Arabic brand names; index 0 is left untouched.
            Enter(cut, 1, "Shop");
            Enter(cut, 2, "متجر");
            cut.Find("#phone").Change("55512345");
            var dropdown = cut.FindComponent<RadzenDropDown<string>>();
            // The dropdown's Change callback is raised inside InvokeAsync so it runs on the
            // renderer's dispatcher, choosing category value 1.
            cut.InvokeAsync(() => dropdown.Instance.Change.InvokeAsync(1));
            cut.Find("button.next-btn").Click();

            Assert.Equal("http://localhost/bankDetails/KWT/corporateBusiness", Navigation.Uri);
            // Work phone country 1 is the CountryId of +965, the default that was left selected.
            Assert.Equal(1, State.RegisterModel.CategoryId);
            Assert.Equal(1, State.RegisterModel.WorkPhoneCountryId);
        }

        [Fact]
        public void BusinessInfo_StaysWithoutACategory()
        {
            // Every required field is preset in State but no category is chosen. Next must
            // therefore stay put and mark the select invalid through JS.
            State.RegisterModel.BrandNameEn = "Shop";
            State.RegisterModel.BrandNameAr = "متجر";
            State.RegisterModel.WorkPhoneNumber = "55512345";
            var cut = RenderStep<BusinessInfo>("KWT");

            cut.Find("button.next-btn").Click();

            Assert.Equal("http://localhost/", Navigation.Uri);
            JSInterop.VerifyInvoke("methods.setClassInvalid_Select");
        }

        [Fact]
        public void BusinessInfo_BadTypeGoesToNotFound()
        {
            // "shop" is not an accepted type, so rendering alone has to redirect to /notfound.
            RenderStep<BusinessInfo>("KWT", "shop");

            Assert.Equal("http://localhost/notfound", Navigation.Uri);
        }

        [Fact]
        public void BusinessInfo_LoadDataFiltersAndPagesTheCategories()
        {
            var cut = RenderStep<BusinessInfo>("KWT");
            var dropdown = cut.FindComponent<RadzenDropDown<string>>();

            // The "CAR" filter matches the five "Car" items, so matching ignores case. Count
            // reports the filtered total, not the full list.
            cut.InvokeAsync(() => dropdown.Instance.LoadData.InvokeAsync(new LoadDataArgs { Filter = "CAR" }));
            Assert.Equal(5, dropdown.Instance.Count);
            Assert.Equal(new[] { "Car 5", "Car 10", "Car 15", "Car 20", "Car 25" }, dropdown.Instance.Data.Cast<ItemApi>().Select(c => c.Text));

            // With no filter, Skip 10 must return the next ten items, values 11 to 20, while Count
            // stays at all 25. That fixes the page size at ten.
            cut.InvokeAsync(() => dropdown.Instance.LoadData.InvokeAsync(new LoadDataArgs { Skip = 10 }));
            Assert.Equal(25, dropdown.Instance.Count);
            Assert.Equal(Enumerable.Range(11, 10), dropdown.Instance.Data.Cast<ItemApi>().Select(c => c.Value));
        }

        [Fact]
        public void BankDetails_NeedsAValidIbanThenGoesToLoginInfo()
        {
            var cut = RenderStep<BankDetails>("KWT");
            Enter(cut, 0, "Shop Co");
            Enter(cut, 1, "123456789");
            // The third field takes the IBAN. This one differs from the accepted IBAN only in its
            // last digit and fails the check, so the message appears and navigation stays put.
            Enter(cut, 2, "KW81CBKU0000000000001234560102");

            cut.Find("button.next-btn").Click();
            Assert.Contains("The IBAN is not valid", cut.Markup);
            Assert.Equal("http://localhost/", Navigation.Uri);

            Enter(cut, 2, "KW81CBKU0000000000001234560101");
            cut.Find("button.next-btn").Click();
            Assert.Equal("http://localhost/loginInfo/KWT/corporateBusiness", Navigation.Uri);

            // Back from bank details returns to businessinfo with the same code and type.
            cut.Find("button.Back-btn").Click();
            Assert.Equal("http://localhost/businessinfo/KWT/corporateBusiness", Navigation.Uri);
        }

        /// <summary>
        /// Waiting for the +966 option ensures the country list has loaded before typing. Fields 0
        /// to 3 get a name, an email and the password twice, and #phone gets the number.
        /// </summary>
        private IRenderedComponent<LoginInfo> FillLoginInfo(string code, string password)
        {
            var cut = RenderStep<LoginInfo>(code);
            cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll("option[value='+966']")));
            Enter(cut, 0, "Sara Ali");
            Enter(cut, 1, "sara@shop.test");
            Enter(cut, 2, password);
            Enter(cut, 3, password);
            cut.Find("#phone").Change("66612345");
            return cut;
        }

        [Fact]
        public void LoginInfo_WeakPasswordStaysWithItsUnmetRules()
        {
            // "weakpass" has lower-case letters and eight characters but no upper-case letter,
            // digit or special character, so exactly three rules are listed as invalid.
            var cut = FillLoginInfo("KWT", "weakpass");

            cut.Find("button.next-btn").Click();

            Assert.Equal("http://localhost/", Navigation.Uri);
            var unmet = cut.FindAll(".password-rules li.invalid").Select(li => li.TextContent).ToList();
            Assert.Equal(3, unmet.Count);
            Assert.Contains(unmet, t => t.Contains("An upper case letter"));
            Assert.Contains(unmet, t => t.Contains("A number"));
            Assert.Contains(unmet, t => t.Contains("A special character"));
        }

        [Fact]
        public void LoginInfo_GoodFormGoesToFinish()
        {
            var cut = FillLoginInfo("KWT", "Strong#Pass1");
            // Picking +966 must store CountryId 2 and keep that option selected after next.
            cut.Find("select[name='options']").Change("+966");

            cut.Find("button.next-btn").Click();

            Assert.Equal("http://localhost/finish/KWT/corporateBusiness", Navigation.Uri);
            Assert.Equal("66612345", State.RegisterModel.PhoneNumber);
            Assert.Equal(2, State.RegisterModel.PhoneCountryId);
            Assert.Equal("+966", cut.Find("select[name='options']").GetAttribute("value"));
            // The phoneCodeReady interop call is expected while the step renders.
            JSInterop.VerifyInvoke("methods.phoneCodeReady");
        }

        [Fact]
        public void PhoneCode_WorkNumberFormRendersWhileTheCountriesLoad()
        {
            // Never answered, so initialisation waits here while the component renders.
            JSInterop.SetupVoid("methods.phoneCodeReady", _ => true);

            // IsPhoneWork selects the work-number variant. Its form with #phone has to exist even
            // while the stubbed ready call blocks initialisation.
            var cut = Render<PhoneCode>(p => p.Add(c => c.Code, "KWT").Add(c => c.IsPhoneWork, true));

            Assert.NotNull(cut.Find("form #phone"));
        }

        [Fact]
        public void LoginInfo_SaudiArabiaNeedsTheNationalIdAndHandsItOn()
        {
            // For SAU a fifth field, index 4, is required. Without it next stays put and shows
            // "*Required".
            var cut = FillLoginInfo("SAU", "Strong#Pass1");

            cut.Find("button.next-btn").Click();
            Assert.Equal("http://localhost/", Navigation.Uri);
            Assert.Contains("*Required", cut.Find(".validation-message").TextContent);

            Enter(cut, 4, "1012345678");
            cut.Find("button.next-btn").Click();

            Assert.Equal("http://localhost/finish/SAU/corporateBusiness", Navigation.Uri);
            // The entered ID and phone number also have to be copied to top-level State
            // properties.
            Assert.Equal("1012345678", State.PersonId);
            Assert.Equal("66612345", State.PhoneNumber);
        }
    }
}
