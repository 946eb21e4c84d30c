/*
 * Renders a country-code dropdown and a phone-number field in one of two layouts picked by
 * IsPhoneWork: a validated work-number form bound to Model, or a plain mobile-number block bound
 * to StateContainer.RegisterModel. OnInitializedAsync sets Model and the EditContext, then loads
 * the country list for Code over HTTP. AddCountryOptions turns that list into the select's
 * options. The select holds country codes while the model stores country ids, so CountryCodeOf and
 * CountryIdOf translate both ways on each render and change. After loading, a starting code goes
 * to JavaScript, and the component re-renders on the container's OnChange until Dispose
 * unsubscribes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Containers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace CALRIRO.Registration.Web.Client.Components
{
    public class PhoneCode : ComponentBase, IDisposable
    {
        [Inject]
        private IStringLocalizer<App> Localizer { get; set; }
        [Inject]
        private RegisterStateContainer StateContainer { get; set; }
        [Parameter]
        public string Code { get; set; }
        [Parameter]
        public bool IsPhoneWork { get; set; }
        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        [Inject]
        private HttpClient Http { get; set; }
        /// <summary>
        /// Starts empty, so a render before the HTTP call returns shows only the Select option; the
        /// loaded list replaces it rather than being appended.
        /// </summary>
        public List<CountryVm> _countryList { get; set; } = new();
        /// <summary>
        /// True only when the culture name is exactly "ar", so a culture such as "ar-AE" still
        /// shows English country names.
        /// </summary>
        private bool _isArabic;
        private EditContext _editContext { get; set; }
        public RegisterVm Model { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (IsPhoneWork)
            {
                // This fragment runs only when the EditForm renders, so it reads Model at that
                // time.
                RenderFragment<EditContext> formContent = context => formBuilder =>
                {
                    formBuilder.OpenComponent<DataAnnotationsValidator>(3);
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(4, "\r\n        ");
                    formBuilder.OpenElement(5, "div");
                    formBuilder.AddAttribute(6, "class", "form-feilds");
                    formBuilder.AddMarkupContent(7, "<label class=\"work_number\"> Work Number </label>\r\n            ");
                    formBuilder.OpenElement(8, "div");
                    formBuilder.AddAttribute(9, "class", "drop-down");
                    formBuilder.OpenElement(10, "select");
                    formBuilder.AddAttribute(11, "name", "options");
                    formBuilder.AddAttribute(12, "id", "options");
                    formBuilder.AddAttribute(13, "class", "form-control");
                    // The select posts the option value, which is a CountryCode string. The binder
                    // writes the CountryId of that code into WorkPhoneCountryId.
                    formBuilder.AddAttribute(14, "value", CountryCodeOf(Model.WorkPhoneCountryId));
                    // With a list entry {CountryId 5, CountryCode "44"}, choosing "44" stores 5,
                    // and a code that matches no country stores 0.
                    formBuilder.AddAttribute(15, "onchange", EventCallback.Factory.CreateBinder<string>(this, value => Model.WorkPhoneCountryId = CountryIdOf(value), CountryCodeOf(Model.WorkPhoneCountryId)));
                    // Tells the renderer that the onchange binder updates the value attribute, so
                    // the DOM value stays in step with the rendered one.
                    formBuilder.SetUpdatesAttributeName("value");
                    // The options take sequence numbers 16 to 23, so the next frame starts at 24.
                    AddCountryOptions(formBuilder, 16);
                    formBuilder.CloseElement();
                    formBuilder.CloseElement();
                    formBuilder.AddMarkupContent(24, "\r\n            ");

                    Expression<Func<string>> phoneExpression = () => Model.WorkPhoneNumber;
                    formBuilder.OpenComponent<InputText>(25);
                    formBuilder.AddAttribute(26, "type", "text");
                    formBuilder.AddAttribute(27, "name", "phone");
                    formBuilder.AddAttribute(28, "id", "phone");
                    formBuilder.AddAttribute(29, "class", "form-input");
                    formBuilder.AddAttribute(30, "Value", Model.WorkPhoneNumber);
                    formBuilder.AddAttribute(31, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.WorkPhoneNumber = value));
                    // One expression serves InputText and ValidationMessage, so validation state
                    // and messages attach to Model.WorkPhoneNumber in the EditContext.
                    formBuilder.AddAttribute(32, "ValueExpression", phoneExpression);
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(33, "\r\n            ");
                    formBuilder.AddMarkupContent(34, "<span>*Required</span>\r\n            ");
                    formBuilder.OpenComponent<ValidationMessage<string>>(35);
                    formBuilder.AddAttribute(36, "For", phoneExpression);
                    formBuilder.CloseComponent();
                    formBuilder.CloseElement();
                };

                // The EditForm gets the _editContext created at the start of OnInitializedAsync.
                builder.OpenComponent<EditForm>(0);
                builder.AddAttribute(1, "EditContext", _editContext);
                builder.AddAttribute(2, "ChildContent", formContent);
                builder.CloseComponent();
                return;
            }

            // The mobile layout has no EditForm or validator, so typed values go straight into the
            // container's model on change and no messages show.
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "form-feilds");
            builder.AddMarkupContent(39, "<label class=\"work_number\"> User Mobile Number </label>\r\n        ");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "drop-down");
            builder.OpenElement(42, "select");
            builder.AddAttribute(43, "name", "options");
            builder.AddAttribute(44, "id", "options");
            builder.AddAttribute(45, "class", "form-control");
            builder.AddAttribute(46, "value", CountryCodeOf(StateContainer.RegisterModel.PhoneCountryId));
            builder.AddAttribute(47, "onchange", EventCallback.Factory.CreateBinder<string>(this, value => StateContainer.RegisterModel.PhoneCountryId = CountryIdOf(value), CountryCodeOf(StateContainer.RegisterModel.PhoneCountryId)));
            builder.SetUpdatesAttributeName("value");
            // Uses 48 to 55, leaving 56 for the next frame.
            AddCountryOptions(builder, 48);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(56, "\r\n        ");
            builder.OpenElement(57, "input");
            builder.AddAttribute(58, "type", "text");
            builder.AddAttribute(59, "name", "phone");
            builder.AddAttribute(60, "id", "phone");
            builder.AddAttribute(61, "class", "form-input");
            builder.AddAttribute(62, "value", BindConverter.FormatValue(StateContainer.RegisterModel.PhoneNumber));
            builder.AddAttribute(63, "onchange", EventCallback.Factory.CreateBinder(this, value => StateContainer.RegisterModel.PhoneNumber = value, StateContainer.RegisterModel.PhoneNumber));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(64, "\r\n        ");
            builder.AddMarkupContent(65, "<span>*Required</span>");
            builder.CloseElement();
        }

        /// <summary>
        /// Writes a leading Select option, then one option per country using sequence through
        /// sequence + 7. The loop repeats the same numbers for each country because Blazor sequence
        /// numbers mark a source position, not an item.
        /// </summary>
        private void AddCountryOptions(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenElement(sequence, "option");
            // CountryCodeOf also returns "0" for an unset or unknown id, so such an id selects
            // this option.
            builder.AddAttribute(sequence + 1, "value", "0");
            builder.AddContent(sequence + 2, Localizer["Select"].Value);
            builder.CloseElement();
            foreach (var country in _countryList)
            {
                builder.OpenElement(sequence + 3, "option");
                builder.AddAttribute(sequence + 4, "class", "en");
                builder.AddAttribute(sequence + 5, "value", country.CountryCode);
                builder.AddAttribute(sequence + 6, "style", "background-image:url('images/flags/" + country.CountryId.ToString() + ".png');\r\n        color: black;");
                builder.AddContent(sequence + 7, _isArabic ? country.CountryAr : country.CountryEn);
                builder.CloseElement();
            }
        }

        /// <summary>
        /// The first country with a matching id supplies the code. An id of 0, or one not in the
        /// list, gives "0"; with {CountryId 5, CountryCode "44"}, 5 gives "44".
        /// </summary>
        private string CountryCodeOf(int countryId) => _countryList.FirstOrDefault(c => c.CountryId == countryId)?.CountryCode ?? "0";

        /// <summary>
        /// The inverse mapping: "44" gives 5 for that entry, and a code with no match gives 0.
        /// Duplicate codes resolve to the first country in list order.
        /// </summary>
        private int CountryIdOf(string countryCode) => _countryList.FirstOrDefault(c => c.CountryCode == countryCode)?.CountryId ?? 0;

        protected override async Task OnInitializedAsync()
        {
            // Set before the first await, so a render that happens during the HTTP call already
            // has an EditContext for the EditForm.
            Model = StateContainer.RegisterModel;
            _editContext = new EditContext(Model);
            _isArabic = CultureInfo.CurrentCulture.Name == "ar";
            _countryList = await Http.GetFromJsonAsync<List<CountryVm>>($"Country/GetAsync?CountryCode={Code}");
            // In the mobile layout JavaScript receives the code of the chosen PhoneCountryId, or
            // the first country's code when none is chosen. The work layout sends an empty string.
            // A chosen id missing from the list, or an empty list, sends null.
            string phoneCode = "";
            if (!IsPhoneWork)
            {
                if (StateContainer.RegisterModel.PhoneCountryId != 0)
                {
                    phoneCode = _countryList.FirstOrDefault(c => c.CountryId == StateContainer.RegisterModel.PhoneCountryId)?.CountryCode;
                }
                else
                {
                    phoneCode = _countryList.FirstOrDefault()?.CountryCode;
                }
            }
             
            await JSRuntime.InvokeVoidAsync("methods.phoneCodeReady",phoneCode);
            // Subscribed only after loading finishes; Dispose removes this same handler so the
            // container stops calling StateHasChanged on a disposed component.
            StateContainer.OnChange += StateHasChanged;

            base.OnInitialized();
        }
        public void Dispose()
        {
            StateContainer.OnChange -= StateHasChanged;
        }
    }
}
