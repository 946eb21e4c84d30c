/*
 * A Blazor page at /businessinfo/{code}/{type} collects one registration step's business details:
 * company name for corporate registrations, English and Arabic brand names, work phone with
 * country code, work email and a category. Initialization binds an EditContext to the registration
 * model taken from RegisterStateContainer, loads countries and categories over HTTP, and syncs the
 * phone country and any saved category with JavaScript helpers. The markup is built by hand:
 * BuildRenderTree wraps BuildFormContent in an EditForm, and small helpers emit inputs, validation
 * messages and hinted labels. The category drop-down pages through the cached list via LoadData,
 * and OnChange writes a selection to both the model and the container. NextBackAction reads the
 * JavaScript-side selections back, validates and navigates; the component subscribes to the
 * container's OnChange during initialization and unsubscribes in Dispose.
 */
using CALRIRO.Registration.Models.Dto;
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Components;
using CALRIRO.Registration.Web.Client.Containers;
using CALRIRO.Registration.Web.Client.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using Tooltip = CALRIRO.Registration.Web.Client.Components.Tooltip;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace CALRIRO.Registration.Web.Client.Pages
{
    /// <summary>
    /// Both route segments bind to the Code and Type parameters below; Code is also sent as the
    /// CountryCode query value and matched against each country's IsoCode.
    /// </summary>
    [Route("/businessinfo/{code}/{type}")]
    public class BusinessInfo : ComponentBase, IDisposable
    {
        [Parameter]
        public string Type { get; set; }

        [Parameter]
        public string Code { get; set; }

        /// <summary>
        /// Assigned from StateContainer.RegisterModel during initialization, before the first
        /// await, so the form has a model on the first render.
        /// </summary>
        public RegisterVm Model { get; set; }

        /// <summary>
        /// Created around Model in OnInitializedAsync; the EditForm, the input bindings and the
        /// validation messages all work against this context.
        /// </summary>
        private EditContext _editContext { get; set; }

        /// <summary>
        /// Starts empty so a render that happens while the country request is still pending emits a
        /// select with no options.
        /// </summary>
        private List<CountryVm> _countryList { get; set; } = new List<CountryVm>();

        [Inject]
        private IStringLocalizer<App> Localizer { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private NavigationManager Navigation { get; set; }

        [Inject]
        private RegisterStateContainer StateContainer { get; set; }

        /// <summary>
        /// Country code shown as the work phone select's value; set during initialization from the
        /// JavaScript-side selection, or from the country whose IsoCode equals Code.
        /// </summary>
        public string selectedCountryCode { get; set; }

        /// <summary>
        /// Category id read from the container at start-up, used only to restore an earlier
        /// selection in the JavaScript widget.
        /// </summary>
        public int categoryId { get; set; }

        /// <summary>
        /// True only when the culture name is exactly "ar", so "ar-AE" yields false; it picks
        /// CountryAr over CountryEn and is sent as isRTL.
        /// </summary>
        private bool _isArabic;

        /// <summary>
        /// Set by NextBackAction to true when the Next click found a selected category.
        /// </summary>
        private bool isValidCategoryId;

        /// <summary>
        /// Set by NextBackAction to true when the Next click found no selected category.
        /// </summary>
        private bool showInvalidClass = false;

        /// <summary>
        /// Number of categories matching the current filter, handed to the drop-down as Count so
        /// virtualization knows the full length.
        /// </summary>
        int count;

        /// <summary>
        /// Full category list from the API; LoadData filters and pages this in memory and never
        /// calls the server again.
        /// </summary>
        private List<ItemApi> _categories { get; set; } = new List<ItemApi>();

        /// <summary>
        /// The page of categories currently given to the drop-down as Data; the first ten after
        /// initialization, then whatever LoadData last produced.
        /// </summary>
        IEnumerable<ItemApi> custom_categories;

        /// <summary>
        /// The EditForm takes the prepared context instead of a Model; its ChildContent ignores the
        /// context argument and returns BuildFormContent as the fragment.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "EditContext", _editContext);
            builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbers are fixed literals per call site, which Blazor's diffing relies on; the
        /// option elements inside the loop reuse 74–78 on every iteration, as loops in render code
        /// normally do. Helper calls take the sequence for their outer component and number inner
        /// attributes from zero.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // Only the exact value "corporateBusiness" counts as corporate; every other type gets
            // the home-business heading and the "_b" label keys.
            var isCorporate = Type == "corporateBusiness";

            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "page-two custom-div-steps");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "container");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");

            builder.OpenComponent<SidePage>(6);
            builder.AddAttribute(7, "Title", Localizer["SidePage2Title"]);
            builder.AddAttribute(8, "Details", Localizer["SidePage2Text"]);
            builder.AddAttribute(9, "ImageUrl", "images/collect.png");
            builder.AddAttribute(10, "ImageClass", "new_img");
            builder.AddAttribute(11, "DivClass", "page-fifteen-left-content");
            builder.CloseComponent();

            builder.OpenComponent<Steps>(12);
            builder.AddAttribute(13, "Code", Code);
            builder.AddAttribute(14, "Type", Type);
            builder.AddAttribute(15, "Active", "button");
            builder.CloseComponent();

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col-md-8 col-lg-8");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "page-two-right-content");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "page-two-right-inner");

            builder.OpenComponent<DataAnnotationsValidator>(22);
            builder.CloseComponent();

            // The company name row exists only for corporate registrations and carries the
            // optional-div class with no Required marker.
            if (isCorporate)
            {
                builder.OpenElement(23, "h2");
                builder.AddContent(24, Localizer["CompanyInfo"]);
                builder.CloseElement();

                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "form-group row optional-div");
                builder.OpenElement(27, "label");
                builder.AddAttribute(28, "class", "col-sm-5 col-form-label");
                builder.AddContent(29, Localizer["CompanyName"]);
                builder.CloseElement();
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "col-sm-7");
                AddInputText(builder, 32, "form-control", "", null, Model.CompanyName, value => Model.CompanyName = value, () => Model.CompanyName);
                AddValidationMessage(builder, 33, () => Model.CompanyName);
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(34, "h2");
                builder.AddContent(35, Localizer["HomeInfo"]);
                builder.CloseElement();
            }

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "form-group row");
            builder.OpenElement(38, "label");
            builder.AddAttribute(39, "class", "col-sm-5 col-form-label required-label1");
            // The resource key suffix picks the label variant: "BrandNameEn_c" when corporate,
            // "BrandNameEn_b" otherwise.
            builder.AddContent(40, Localizer[isCorporate ? "BrandNameEn_c" : "BrandNameEn_b"]);
            builder.CloseElement();
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "col-sm-7");
            AddInputText(builder, 43, "form-control required", "", null, Model.BrandNameEn, value => Model.BrandNameEn = value, () => Model.BrandNameEn);
            builder.OpenElement(44, "span");
            builder.AddContent(45, Localizer["Required"]);
            builder.CloseElement();
            AddValidationMessage(builder, 46, () => Model.BrandNameEn);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "form-group row");
            builder.OpenElement(49, "label");
            builder.AddAttribute(50, "class", "col-sm-5 col-form-label required-label1");
            builder.AddContent(51, Localizer[isCorporate ? "BrandNameAr_c" : "BrandNameAr_b"]);
            builder.CloseElement();
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "col-sm-7");
            AddInputText(builder, 54, "form-control", "", null, Model.BrandNameAr, value => Model.BrandNameAr = value, () => Model.BrandNameAr);
            builder.OpenElement(55, "span");
            builder.AddContent(56, Localizer["Required"]);
            builder.CloseElement();
            AddValidationMessage(builder, 57, () => Model.BrandNameAr);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "form-group row");
            // The work number label gets a tooltip; AddLabelWithHint always shows the
            // WorkNumber_hint text, whichever label key is passed.
            AddLabelWithHint(builder, 60, "col-sm-5 col-form-label work_number required-label1", isCorporate ? "WorkNumber_c" : "WorkNumber_b");
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "col-sm-7 d-flex work_numberDDL");
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "work-ddl");
            builder.AddAttribute(65, "id", "phoneCodesList");
            builder.AddAttribute(66, "style", "display: inline;");
            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "drop-down");
            builder.OpenElement(69, "select");
            // The select has a value attribute but no change handler, so picking another country
            // is not written back here; NextBackAction reads the choice through
            // methods.getSelectedWorkPhoneCountry instead.
            builder.AddAttribute(70, "value", selectedCountryCode);
            builder.AddAttribute(71, "class", "form-feilds select work-phone");
            builder.AddAttribute(72, "name", "options_work");
            builder.AddAttribute(73, "id", "options");
            foreach (var c in _countryList)
            {
                builder.OpenElement(74, "option");
                builder.AddAttribute(75, "class", "en work-phoneCountryCode");
                builder.AddAttribute(76, "value", c.CountryCode);
                // Flag images are addressed by country id, so CountryId 5 becomes
                // images/flags/5.png.
                builder.AddAttribute(77, "style", "background-image:url('images/flags/" + c.CountryId.ToString() + ".png'); color: black;");
                builder.AddContent(78, _isArabic ? c.CountryAr : c.CountryEn);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "phone-div");
            // The phone input is the only one given an id, "phone", and a non-empty name.
            AddInputText(builder, 81, "form-control form-input onlyEnglishNoSpace", "phone", "phone", Model.WorkPhoneNumber, value => Model.WorkPhoneNumber = value, () => Model.WorkPhoneNumber);
            builder.AddMarkupContent(82, "<br>");
            builder.OpenElement(83, "span");
            builder.AddAttribute(84, "class", "ddl-span-validation");
            builder.AddContent(85, Localizer["Required"]);
            builder.CloseElement();
            AddValidationMessage(builder, 86, () => Model.WorkPhoneNumber);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "form-group row optional-div");
            AddLabelWithHint(builder, 89, "col-sm-5 col-form-label", isCorporate ? "WorkEmail_c" : "WorkEmail_b");
            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "col-sm-7");
            AddInputText(builder, 92, "form-control", "", null, Model.WorkEmail, value => Model.WorkEmail = value, () => Model.WorkEmail);
            AddValidationMessage(builder, 93, () => Model.WorkEmail);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "form-group row");
            builder.OpenElement(96, "label");
            builder.AddAttribute(97, "class", "col-sm-5 col-form-label required-label1");
            builder.AddContent(98, Localizer["Categories"]);
            builder.CloseElement();
            builder.OpenElement(99, "div");
            builder.AddAttribute(100, "class", "col-sm-7");
            builder.OpenComponent<RadzenCard>(101);
            // The card's content uses its own builder, so its sequence numbers restart at zero
            // independently of the outer tree.
            builder.AddAttribute(102, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<RadzenDropDown<string>>(0);
                card.AddAttribute(1, "AllowVirtualization", true);
                card.AddAttribute(2, "AllowClear", true);
                card.AddAttribute(3, "Class", "w-100 custom_categories categories-select");
                card.AddAttribute(4, "Placeholder", Localizer["Select"]);
                // The drop-down calls LoadData for filtering and for each virtualized page;
                // LoadData updates count and custom_categories, which feed Count and Data below.
                card.AddAttribute(5, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadData));
                card.AddAttribute(6, "AllowFiltering", true);
                card.AddAttribute(7, "FilterOperator", StringFilterOperator.StartsWith);
                card.AddAttribute(8, "Count", count);
                card.AddAttribute(9, "Data", custom_categories);
                card.AddAttribute(10, "TextProperty", "Text");
                card.AddAttribute(11, "ValueProperty", "Value");
                // A selection or clear is routed to OnChange with the chosen value; the second
                // argument is a fixed label string.
                card.AddAttribute(12, "Change", EventCallback.Factory.Create<object>(this, args => OnChange(args, "DropDown with custom filtering")));
                card.CloseComponent();
            }));
            builder.CloseComponent();
            builder.OpenElement(103, "span");
            builder.AddContent(104, Localizer["Required"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(105, "div");
            builder.AddAttribute(106, "class", "navigation");
            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "action-btns");
            builder.OpenElement(109, "button");
            builder.AddAttribute(110, "class", "Back-btn");
            builder.AddAttribute(111, "style", "border: 1px solid #eee");
            // Both buttons are submit buttons inside the EditForm, so a click runs EditForm's
            // submit handling as well as the onclick callback.
            builder.AddAttribute(112, "type", "submit");
            builder.AddAttribute(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NextBackAction("back")));
            builder.AddContent(114, Localizer["BackBtn"]);
            builder.CloseElement();
            builder.OpenElement(115, "button");
            builder.AddAttribute(116, "class", "next-btn");
            builder.AddAttribute(117, "type", "submit");
            builder.AddAttribute(118, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NextBackAction("next")));
            builder.AddContent(119, Localizer["NextlBtn"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits an InputText bound through the Value, ValueChanged and ValueExpression triple; the
        /// expression names the model property the EditContext tracks for validation state and
        /// messages.
        /// </summary>
        private void AddInputText(RenderTreeBuilder builder, int sequence, string cssClass, string name, string id, string value, Action<string> valueChanged, Expression<Func<string>> valueExpression)
        {
            builder.OpenComponent<InputText>(sequence);
            builder.AddAttribute(0, "type", "text");
            builder.AddAttribute(1, "class", cssClass);
            // The name attribute is always added, even as an empty string, while id is added only
            // when non-null; sequence 3 simply goes unused when it is skipped, keeping the other
            // numbers stable.
            builder.AddAttribute(2, "name", name);
            if (id != null)
            {
                builder.AddAttribute(3, "id", id);
            }
            builder.AddAttribute(4, "Value", value);
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
            builder.AddAttribute(6, "ValueExpression", valueExpression);
            builder.CloseComponent();
        }

        /// <summary>
        /// The For expression has to name the same property as the matching InputText's
        /// ValueExpression for that field's messages to appear here.
        /// </summary>
        private static void AddValidationMessage(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field)
        {
            builder.OpenComponent<ValidationMessage<string>>(sequence);
            builder.AddAttribute(0, "For", field);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders a label whose text comes from textKey, a space, then a Tooltip wrapping a
        /// question-circle icon.
        /// </summary>
        private void AddLabelWithHint(RenderTreeBuilder builder, int sequence, string cssClass, string textKey)
        {
            builder.OpenElement(sequence, "label");
            builder.AddAttribute(0, "class", cssClass);
            builder.AddContent(1, Localizer[textKey]);
            builder.AddContent(2, " ");
            builder.OpenComponent<Tooltip>(3);
            builder.AddAttribute(4, "Text", Localizer["WorkNumber_hint"]);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(icon => icon.AddMarkupContent(0, "<i class=\"far fa-question-circle\"></i>")));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Filtering matches a case-insensitive substring, not the drop-down's StartsWith operator.
        /// Example: 25 categories, filter "ca" matching 12, Skip 10 and no Top gives count 12 and a
        /// page holding matches 11 and 12. A missing Skip means 0 and a missing Top means 10.
        /// </summary>
        void LoadData(LoadDataArgs args)
        {
            var query = _categories;

            if (!string.IsNullOrEmpty(args.Filter))
            {
                query = query.Where(c => c.Text.ToLower().Contains(args.Filter.ToLower())).ToList();
            }

            count = query.Count();

            custom_categories = query.Skip(args.Skip.HasValue ? args.Skip.Value : 0).Take(args.Top.HasValue ? args.Top.Value : 10).ToList();

            // A re-render is queued so the drop-down receives the new Count and Data.
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// A non-null value is turned into text and parsed as an int, so "7" stores category 7 in
        /// both Model.CategoryId and the container, and the select's invalid styling is cleared. A
        /// null value, as after the clear button, marks the select invalid through JavaScript
        /// instead.
        /// </summary>
        void OnChange(object value, string name)
        {
            var val = value is IEnumerable<int> ? string.Join(", ", (IEnumerable<int>)value) : value;
            if (val != null)
            {
                Model.CategoryId = int.Parse(val.ToString());
                StateContainer.SetCategoryId(int.Parse(val.ToString()));
                JSRuntime.InvokeVoidAsync("methods.removeClassInvalid_Select");
            }
            else
            {
                JSRuntime.InvokeVoidAsync("methods.setClassInvalid_Select");
            }
            StateContainer.NotifyStateChanged();
            StateHasChanged();
        }

        /// <summary>
        /// Model and the EditContext are set before the first await, so the first render, which can
        /// happen while the HTTP calls are pending, already has a form to bind. When
        /// Helper.IsBusineesTypeValid rejects Type, a forced navigation to /notfound is started.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            _isArabic = System.Globalization.CultureInfo.CurrentCulture.Name == "ar";

            if (!Helper.IsBusineesTypeValid(Type))
            {
                Navigation.NavigateTo("/notfound", true);
            }

            Model = StateContainer.RegisterModel;

            _editContext = new EditContext(Model);
            _countryList = await Http.GetFromJsonAsync<List<CountryVm>>("Country/GetAsync?CountryCode=" + Code);
            _categories = await Http.GetFromJsonAsync<List<ItemApi>>($"Category/GetAsync?CountryCode={Code}&isRTL={_isArabic}");

            // A stored JavaScript-side choice that is neither empty nor "0" picks the phone
            // country by CountryCode; otherwise the country whose IsoCode equals the route Code
            // becomes the default, and its id is stored on the registration model.
            selectedCountryCode = await JSRuntime.InvokeAsync<string>("methods.getSelectedWorkPhoneCountry");
            if (!String.IsNullOrEmpty(selectedCountryCode) && selectedCountryCode != "0")
            {
                StateContainer.RegisterModel.WorkPhoneCountryId = _countryList.FirstOrDefault(c => c.CountryCode == selectedCountryCode).CountryId;
                selectedCountryCode = _countryList.FirstOrDefault(c => c.CountryCode == selectedCountryCode).CountryCode;
            }
            else
            {
                StateContainer.RegisterModel.WorkPhoneCountryId = _countryList.FirstOrDefault(c => c.IsoCode == Code).CountryId;
                selectedCountryCode = _countryList.FirstOrDefault(c => c.IsoCode == Code).CountryCode;
            }

            // Gives the drop-down a first page of up to ten items before LoadData has run.
            custom_categories = _categories.Take(10);

            categoryId = StateContainer.CategoryId;
            // A category kept from an earlier visit is pushed to the JavaScript widget together
            // with its display text, so the selection reappears.
            if (categoryId > 0)
            {
                await JSRuntime.InvokeVoidAsync("methods.setSelectedCategory", categoryId, _categories.FirstOrDefault(a => a.Value == categoryId).Text);
            }
            StateContainer.NotifyStateChanged();
            // Tells the JavaScript side which code the "work" phone list should show once options
            // are rendered.
            await JSRuntime.InvokeVoidAsync("methods.phoneCodeReady", selectedCountryCode, "work");
            // The subscription is added only after all awaits, so container notifications raised
            // during initialization do not re-render through this handler; Dispose removes it.
            StateContainer.OnChange += StateHasChanged;

            base.OnInitialized();
        }

        public void Dispose()
        {
            StateContainer.OnChange -= StateHasChanged;
        }

        /// <summary>
        /// "back" returns to /businesstype/{Code} without saving anything. Any other action reads
        /// the phone country and category from JavaScript, updates the container, styles the
        /// category select, checks form validity, and moves to /bankDetails/{Code}/{Type} only when
        /// the form passes and a category id is set.
        /// </summary>
        public async Task NextBackAction(string action)
        {
            if (action == "back")
            {
                Navigation.NavigateTo("/businesstype/" + Code, false);
            }
            else
            {
                // This local shadows the field, so the value rendered in the select is not changed
                // here.
                var selectedCountryCode = await JSRuntime.InvokeAsync<string>("methods.getSelectedWorkPhoneCountry");

                var selectedCategory = await JSRuntime.InvokeAsync<string>("methods.getSelectedCategory");
                // When the JavaScript widget has no selected text, any category id kept in the
                // container is reset to 0, which later stops navigation.
                if (string.IsNullOrEmpty(selectedCategory))
                {
                    StateContainer.RegisterModel.CategoryId = 0;
                }

                if (!String.IsNullOrEmpty(selectedCountryCode) && selectedCountryCode != "0")
                {
                    StateContainer.RegisterModel.WorkPhoneCountryId = _countryList.FirstOrDefault(c => c.CountryCode == selectedCountryCode).CountryId;
                }
                else
                {
                    // With no usable JavaScript choice the fallback is the first country in the
                    // list, not the IsoCode match used during initialization.
                    StateContainer.RegisterModel.WorkPhoneCountryId = _countryList.FirstOrDefault().CountryId;
                }
                StateContainer.NotifyStateChanged();
                // The chosen phone country is copied onto Model.PhoneCountryId so the next step
                // sees it.
                Model.PhoneCountryId = StateContainer.RegisterModel.WorkPhoneCountryId;

                // The select counts as valid only when a positive category id exists and the
                // widget still shows a selection; JavaScript then adds or removes the invalid
                // class.
                if (StateContainer.RegisterModel.CategoryId > 0 && !string.IsNullOrEmpty(selectedCategory))
                {
                    showInvalidClass = false;
                    isValidCategoryId = true;
                    await JSRuntime.InvokeVoidAsync("methods.removeClassInvalid_Select");
                }
                else
                {
                    showInvalidClass = true;
                    isValidCategoryId = false;
                    await JSRuntime.InvokeVoidAsync("methods.setClassInvalid_Select");
                }
                StateHasChanged();

                // Navigation stops when the EditContext check for "businessinfo" fails, leaving
                // the validation messages on screen.
                if (!_editContext.IsValid("businessinfo") && action != "back")
                {
                    return;
                }

                if (StateContainer.RegisterModel.CategoryId == 0)
                {
                    return;
                }

                // The container's category id is written back into Model and the container before
                // leaving, so both agree on the next page.
                Model.CategoryId = StateContainer.CategoryId;
                StateContainer.SetCategoryId(Model.CategoryId);
                StateContainer.NotifyStateChanged();
                // Removing and then adding the handler leaves one subscription in place instead of
                // stacking duplicates.
                StateContainer.OnChange -= StateHasChanged;
                StateContainer.OnChange += StateHasChanged;
                Navigation.NavigateTo("/bankDetails/" + Code + "/" + Type, false);
            }
            return;
        }
    }
}
