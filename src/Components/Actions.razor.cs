/*
 * Submits the shared registration model and handles the back button for the registration form. On
 * submit it sets the business type, validates the model's data annotations and checks the OTP and
 * terms flags in the state container. It then verifies the reCAPTCHA token on the server and posts
 * the model to the register endpoint. Success moves to the done page, while server validation
 * errors are put back into the container. The component subscribes to the container's OnChange in
 * OnInitialized and unsubscribes in Dispose, so every container notification re-renders it.
 */
using CALRIRO.Registration.Web.Client.Components;
using CALRIRO.Registration.Models;
using CALRIRO.Registration.Models.Dto;
using CALRIRO.Registration.Models.Enums;
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Containers;
using CALRIRO.Registration.Web.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;


namespace CALRIRO.Registration.Web.Client.Components
{
    public partial class Actions:ComponentBase, IDisposable
    {
        [Inject]
        private IStringLocalizer<App> Localizer { get; set; }
        [Inject]
        private HttpClient Http { get; set; }
        [Inject] private NavigationManager  Navigation { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private ReCaptchaContainer ReCaptchaContainer { get; set; }
        /// <summary>
        /// Shared registration state: holds RegisterModel, the OTP and terms flags and the server
        /// errors, and raises OnChange when notified.
        /// </summary>
        [Inject] private RegisterStateContainer StateContainer { get;set; }
        [Inject] private IServiceProvider ServiceProvider { get; set; }
        [Parameter]
        public string NextUrl { get; set; }
        [Parameter]
         public string BackUrl { get; set; }
        [Parameter]
        public bool IsFinish { get; set; }
        /// <summary>
        /// Sent as the countryCode query value on the register post and appended to the done route.
        /// </summary>
        [Parameter]
        public string? Code { get; set; }
        /// <summary>
        /// Only the exact value "corporateBusiness" selects CorporateBusiness; any other value,
        /// null included, selects Individual.
        /// </summary>
        [Parameter]
        public string? BusinessType { get; set; }
        /// <summary>
        /// Set from StateContainer.RegisterModel in OnInitialized; RegisterSubmit validates and
        /// posts it.
        /// </summary>
        private RegisterVm Model;
        [Parameter]
        public bool uncheckedTerms { get; set; }
        protected override void OnInitialized()
        {
            // Copies the model's terms acceptance into the container's checked-terms flag before
            // the first render.
            StateContainer.SetIscheckedTerms(StateContainer.RegisterModel.IsAcceptTermsAndConditions);
            StateContainer.OnChange += StateHasChanged;
            Model = StateContainer.RegisterModel;
            base.OnInitialized(); 
        }
        public void Dispose()
        {
            StateContainer.OnChange -= StateHasChanged;
        }
        async Task RegisterSubmit()
        {

            // Disables the post button so the submit cannot be started twice while it runs; the
            // validation, OTP, terms and failed-response branches below set it back to false.
            ReCaptchaContainer.DisablePostButton = true;
            StateHasChanged();
            StateContainer.NotifyStateChanged();
            if (BusinessType == "corporateBusiness")
            {
                Model.BusinessType = Enumeration.BusinessType.CorporateBusiness;
            }
            else { Model.BusinessType = Enumeration.BusinessType.Individual; }
            // A new EditContext is built on each submit, so its validation messages reflect only
            // this attempt; the service provider is passed so the data annotation validators can
            // resolve services.
            var editContext = new EditContext(Model);
            editContext.EnableDataAnnotationsValidation(ServiceProvider);
            editContext.NotifyValidationStateChanged();
            if (!editContext.Validate())
            {
                ReCaptchaContainer.DisablePostButton = false;
                StateHasChanged();
                return;
            }
            // The OTP must already have been verified through the state container.
            if (!StateContainer.IsValidOtp)
            {
                ReCaptchaContainer.DisablePostButton = false;
                StateHasChanged();
                return;
            }
            if (!StateContainer.RegisterModel.IsAcceptTermsAndConditions)
            {
                ReCaptchaContainer.DisablePostButton = false;
                this.uncheckedTerms = true;
                StateHasChanged();
                // Removing and then re-adding the handler leaves a single subscription when there
                // was one, so a re-render is not raised twice.
                StateContainer.OnChange -= StateHasChanged;
                StateContainer.OnChange += StateHasChanged;
                return;
            }
            else
            {
                // The reCAPTCHA token is read and checked on the server only when the client-side
                // check has passed.
                if (ReCaptchaContainer.ValidreCaptcha)
                {
                    var response = await ReCaptchaContainer.reCAPTCHAComponent.GetResponseAsync();
                    try
                    {
                        ReCaptchaContainer.SetModel(ReCaptchaContainer.ValidreCaptcha, response, ReCaptchaContainer.ServerVerification);
                        StateHasChanged();
                        StateContainer.OnChange -= StateHasChanged;
                        StateContainer.OnChange += StateHasChanged;
                        // The token is posted for server-side verification; the registration is
                        // sent only when this returns 200 OK.
                        var recaptchaResponse = await Http.PostAsJsonAsync("/ReCaptcha/Post", new ReCaptchaAPIArgs() { ReCaptchaResponse = response });
                        StateHasChanged();
                        StateContainer.OnChange -= StateHasChanged;
                        StateContainer.OnChange += StateHasChanged;
                        if (recaptchaResponse.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            // The model is serialized with Newtonsoft.Json, and Code goes into the
                            // query string, e.g. "Register/PostAsync?countryCode=" followed by
                            // Code.
                            var content = new StringContent(JsonConvert.SerializeObject(editContext.Model), Encoding.UTF8, "application/json");
                            var registerResponse = await Http.PostAsync("Register/PostAsync?countryCode=" + Code, content);
                            if (registerResponse.StatusCode == System.Net.HttpStatusCode.OK)
                            {
                                // Server errors with a non-empty Name are removed before the new
                                // result is read; nameless entries stay.
                                if (StateContainer != null && StateContainer.ServerErrors.Any())
                                    StateContainer.ServerErrors.RemoveAll(a => !string.IsNullOrEmpty(a.Name));
                                var result = await registerResponse.Content.ReadFromJsonAsync<GenericResponse<CALRIRO.Registration.Models.Models.SystemUser>>();
                                // A failed result with no validation errors navigates to
                                // /notfound.
                                if (result.IsSuccess)
                                {
                                    // Passing false navigates inside the app, with no full page
                                    // reload.
                                    Navigation.NavigateTo("/done/" + Code, false);
                                }
                                else if (!result.IsSuccess && result.ValidationErrors != null && result.ValidationErrors.Any())
                                {

                                    // The server's validation errors go into the container, and
                                    // NotifyStateChanged lets subscribed components re-render with
                                    // them.
                                    ReCaptchaContainer.DisablePostButton = false;
                                    StateHasChanged();
                                    StateContainer.SetErrors(result.ValidationErrors);
                                    StateContainer.NotifyStateChanged();
                                }
                                else { Navigation.NavigateTo("/notfound", false); }
                            }
                            else
                            {
                                // A non-OK register status re-enables the button and ends the
                                // submit without any message.
                                ReCaptchaContainer.DisablePostButton = false;
                                StateHasChanged();
                                editContext.NotifyValidationStateChanged();
                                return;
                            }                            
                        }
                        else
                        {
                            ReCaptchaContainer.DisablePostButton = false;
                            StateHasChanged();
                            return;
                        }
                    }
                    catch (HttpRequestException hre)
                    {
                        // An HttpRequestException from either post is shown through the browser's
                        // alert.
                        await JSRuntime.InvokeAsync<object>("alert", hre.Message);
                        ReCaptchaContainer.SetModel(ReCaptchaContainer.ValidreCaptcha, response, ReCaptchaContainer.ServerVerification);
                        StateHasChanged();
                    }
                }
            }
        }
        /// <summary>
        /// Only "back" navigates, to BackUrl; any other action only notifies the state container.
        /// </summary>
        public async Task NextBackAction(string action)
        {
            StateContainer.NotifyStateChanged();
            if (action == "back")
            {
                Navigation.NavigateTo(BackUrl, false);
                return;
            }
        }       
       
    }
}
