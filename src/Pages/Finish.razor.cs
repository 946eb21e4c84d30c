/*
 * Renders and runs the last registration step as a Blazor component: a validated form with
 * reCAPTCHA, phone verification, a terms checkbox and back/finish buttons. For Code "SAU",
 * verification requests an authorization from Register/Authorize and then polls
 * Register/CheckAccount on a timer. For other countries, it sends a one-time code, counts down,
 * and checks six-character entries against Register/ValidateOtp. State that must outlive
 * navigation sits in the injected RegisterStateContainer, OtpStateContainer and
 * ReCaptchaContainer, which OnInitializedAsync reads back and NextBackAction writes.
 * RegisterSubmit combines the checks, verifies the reCAPTCHA on the server, then posts the shared
 * register model.
 */
using CALRIRO.Registration.Models.Dto;
using CALRIRO.Registration.Models.Dto.Nafath;
using CALRIRO.Registration.Models.Dto.TCC;
using CALRIRO.Registration.Models.Enums;
using CALRIRO.Registration.Models.Models;
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Components;
using CALRIRO.Registration.Web.Client.Containers;
using CALRIRO.Registration.Web.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Timers;

namespace CALRIRO.Registration.Web.Client.Pages
{
    [Route("/finish/{code}/{type}")]
    public class Finish : ComponentBase, IDisposable
    {
        /// <summary>
        /// Set in OnInitializedAsync to StateContainer.RegisterModel. It is the same object as
        /// Model, so edits through either one change the shared register model.
        /// </summary>
        private RegisterVm _registerVm;
        /// <summary>
        /// Built from _registerVm with FieldChanged attached. The EditForm below receives Model
        /// rather than this context, so the form creates its own EditContext.
        /// </summary>
        private EditContext _editContext;
        /// <summary>
        /// Chooses between the two OTP layouts. True shows the phone number or random number with
        /// the request button; false shows the code input and countdown.
        /// </summary>
        private bool _displayRequestOtp;
        private bool _displayRequestOtpError;
        private bool _displayRequestOtpSuccess;
        private bool _isSuccessOtp;
        private bool _isMobileVerified;
        /// <summary>
        /// Controls whether the countdown span is drawn while the code input is shown. It is
        /// briefly set false during restore in OnInitializedAsync.
        /// </summary>
        private bool _displayTimer = true;
        private string _otpCode;
        private TimeSpan TimeLeft;
        private string _phoneNumberWithCode = "";
        private string _displayRequestOtpErrorMessage = "";
        /// <summary>
        /// Null before any countdown has started, false while StartTimer is running and true after
        /// AfterTime. NextBackAction treats null the same as expired.
        /// </summary>
        private bool? timerIsExpired;
        private bool _isServerErrors;
        private bool _ischeckedTerms;
        private List<ValidationError> _serverErrors;
        /// <summary>
        /// Starts empty. GetUserMobileWithCode falls back to its first entry when the browser
        /// reports no selected dial code.
        /// </summary>
        List<CountryVm> _countryList { get; set; } = new List<CountryVm>();

        /// <summary>
        /// Set only by RegisterSubmit for non-"SAU" codes when OTP is enabled and not yet valid. It
        /// shows the "Required" message under the OTP block and is cleared on a successful
        /// verification.
        /// </summary>
        private bool _otpRequired;
        /// <summary>
        /// Not read or written anywhere in this class.
        /// </summary>
        private bool firstStep;

        [Parameter] public string Type { get; set; }
        [Parameter] public string Code { get; set; }
        /// <summary>
        /// Although declared as a parameter, RegisterSubmit sets it from the terms checkbox on each
        /// submit, and it drives the "please check terms" message.
        /// </summary>
        [Parameter]
        public bool uncheckedTerms { get; set; }
        [Parameter] public string NextUrl { get; set; }
        [Parameter] public string BackUrl { get; set; }
        /// <summary>
        /// OnInitializedAsync sets this to true, so after initialization the submit button is drawn
        /// instead of the NextUrl link.
        /// </summary>
        [Parameter] public bool IsFinish { get; set; }
        [Parameter] public string BusinessType { get; set; }

        /// <summary>
        /// Same reference as _registerVm. RegisterSubmit validates, fills and serializes it.
        /// </summary>
        private RegisterVm Model;

        /// <summary>
        /// Read from NafathService:CheckAccountMaxNumbers. CheckAccount stops polling once its
        /// counter goes past this value.
        /// </summary>
        int checkAccountMaxNumbers;
        /// <summary>
        /// Counts CheckAccount calls since the last RequestSaudiOtpAsync reset it to zero. Calls
        /// that return early on an empty transaction id also count.
        /// </summary>
        int checkAccountNoOfChecks;
        /// <summary>
        /// Polling period in milliseconds, as System.Timers.Timer.Interval expects. It is also used
        /// to work out the authorization countdown length.
        /// </summary>
        double interval;

        /// <summary>
        /// True while a request is in flight, while polling is active, or after a rejected send. It
        /// is cleared when the user can ask again.
        /// </summary>
        protected bool IsDisabledSendOtpBtn { get; set; }
        /// <summary>
        /// For "SAU" this stays true until the account is authorized or OTP is turned off.
        /// RegisterSubmit also sets it for the duration of a submit.
        /// </summary>
        protected bool IsDisabledFinishBtn { get; set; }

        /// <summary>
        /// Wraps the whole page in an EditForm bound to _registerVm. The child content ignores the
        /// EditContext argument the form passes in and always renders BuildFormContent.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, nameof(EditForm.Model), _registerVm);
            builder.AddAttribute(2, nameof(EditForm.ChildContent), (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can match nodes across renders.
        /// Inside the foreach the same numbers repeat for every item, which is how loop content is
        /// meant to use them.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(3, "section");
            builder.AddAttribute(4, "class", "page-two");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "container");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row finish");

            builder.OpenComponent<SidePage>(9);
            builder.AddAttribute(10, "Title", _localizer["SidePage1Title"].Value);
            builder.AddAttribute(11, "Details", _localizer["SidePage1Text"].Value);
            builder.AddAttribute(12, "ImageUrl", "images/Group 2350.png");
            builder.AddAttribute(13, "ImageClass", "new_img");
            builder.AddAttribute(14, "DivClass", "page-fifteen-left-content");
            builder.CloseComponent();

            builder.OpenComponent<Steps>(16);
            builder.AddAttribute(17, "Code", Code);
            builder.AddAttribute(18, "Type", Type);
            builder.AddAttribute(19, "Active", "buttond");
            builder.CloseComponent();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "col-md-8 col-lg-8");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "page-two-right-content");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "page-two-right-inner");

            builder.OpenElement(27, "h2");
            builder.AddContent(28, _localizer["AlmostDone"].Value);
            builder.CloseElement();

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "row m-r-15");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "col-md-12 center-div");
            builder.OpenComponent<DataAnnotationsValidator>(34);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(36);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            // _serverErrors is filled by RefreshServerSideValidation or by a failed post in
            // RegisterSubmit. Each entry becomes one list item showing its Error text.
            if (_isServerErrors)
            {
                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "class", "row m-r-15");
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "col-md-12 summery div-p-10");
                builder.OpenElement(41, "ul");
                builder.AddAttribute(42, "class", "col-md-12 validation-errors");
                foreach (var error in _serverErrors)
                {
                    builder.OpenElement(43, "li");
                    builder.AddAttribute(44, "class", "validation-message");
                    builder.AddContent(45, error.Error);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "m-r-15 webkit-center-div");
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "recaptcha-div");
            // Success and expiry callbacks go straight to ReCaptchaContainer, and the component
            // reference is captured there too. RegisterSubmit later reads the token through that
            // captured reference.
            builder.OpenComponent<ReCAPTCHA>(50);
            builder.AddAttribute(51, "SiteKey", Config["ReCaptchaSiteKey"]);
            builder.AddAttribute(52, "OnSuccess", EventCallback.Factory.Create<string>(this, ReCaptchaContainer.OnSuccess));
            builder.AddAttribute(53, "OnExpired", EventCallback.Factory.Create(this, ReCaptchaContainer.OnExpired));
            builder.AddComponentReferenceCapture(54, component => ReCaptchaContainer.reCAPTCHAComponent = (ReCAPTCHA)component);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            // otpIsEnabled comes from OtpIsEnabled in configuration and is forced false for codes
            // listed in ExcludedOtpCountries, which hides this whole block.
            if (otpIsEnabled)
            {
                builder.OpenElement(55, "div");
                builder.AddAttribute(56, "class", "form-feilds div-otp webkit-center-div");
                // _isMobileVerified is copied from StateContainer.IsValidOtp only at
                // initialization. A number verified on an earlier visit therefore shows just the
                // verified message.
                if (!_isMobileVerified)
                {
                    // After a successful check in this visit, _isSuccessOtp hides both the request
                    // and entry controls, leaving only the success message further down.
                    if (!_isSuccessOtp)
                    {
                        if (_displayRequestOtp)
                        {
                            // In request mode, "SAU" shows the random number the user must pick
                            // while authorization is pending, or an authorized notice once the
                            // section is hidden. Other codes show the phone number with dial code.
                            if (Code == "SAU")
                            {
                                if (StateContainer.DisplayNafathAuthorizationSection)
                                {
                                    builder.OpenElement(57, "input");
                                    builder.AddAttribute(58, "class", "col-4 col-md-3 otp-text");
                                    builder.AddAttribute(59, "disabled");
                                    builder.AddAttribute(60, "type", "text");
                                    builder.AddAttribute(61, "name");
                                    builder.AddAttribute(62, "placeholder", StateContainer.RandomNumber);
                                    builder.CloseElement();
                                }
                                else
                                {
                                    builder.OpenElement(63, "div");
                                    builder.AddAttribute(64, "class", "col-md-12 validation-message-finish p-l-0 p-r-0");
                                    builder.AddAttribute(65, "style", "color: #38bcad");
                                    builder.AddContent(66, _localizer["NafathAuthorized"].Value);
                                    builder.CloseElement();
                                }
                            }
                            else
                            {
                                builder.OpenElement(67, "input");
                                builder.AddAttribute(68, "class", "col-4 col-md-3 otp-text");
                                builder.AddAttribute(69, "disabled");
                                builder.AddAttribute(70, "type", "text");
                                builder.AddAttribute(71, "name");
                                builder.AddAttribute(72, "placeholder", _phoneNumberWithCode);
                                builder.CloseElement();
                            }
                            // For every code, the request button exists only while
                            // StateContainer.DisplayNafathAuthorizationSection is true. While the
                            // authorization timer runs, the button is replaced by the remaining
                            // time as minutes and seconds.
                            if (StateContainer.DisplayNafathAuthorizationSection)
                            {
                                if (!StateContainer.DisplayNafathAuthorizationTimer)
                                {
                                    builder.OpenElement(73, "button");
                                    builder.AddAttribute(74, "class", "col-5 col-md-4 otp-btn");
                                    builder.AddAttribute(75, "disabled", IsDisabledSendOtpBtn);
                                    builder.AddAttribute(76, "style", "width: 40% !important;");
                                    builder.AddAttribute(77, "type", "button");
                                    builder.AddAttribute(78, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RequestMobileOtp));
                                    if (Code == "SAU")
                                    {
                                        builder.OpenElement(79, "span");
                                        builder.AddContent(80, _localizer["NafathAuthorize"].Value);
                                        builder.CloseElement();
                                    }
                                    else
                                    {
                                        builder.AddContent(81, _localizer["SendOtp"].Value);
                                    }
                                    builder.CloseElement();
                                }
                                else
                                {
                                    builder.OpenElement(82, "span");
                                    builder.AddAttribute(83, "class", "col-2 col-md-2 timerSpan");
                                    builder.AddContent(84, StateContainer.TimeLeftForNafathAuthorization.ToString("mm':'ss"));
                                    builder.CloseElement();
                                }
                            }
                        }
                        else
                        {
                            builder.OpenElement(85, "input");
                            builder.AddAttribute(86, "class", "col-4 col-md-3 otp-text");
                            builder.AddAttribute(87, "type", "text");
                            builder.AddAttribute(88, "name", "");
                            // Each keystroke stores the whole field value and calls ValidateOtp.
                            // The server is contacted only when the value is exactly six
                            // characters long.
                            builder.AddAttribute(89, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, async (ChangeEventArgs e) =>
                            {
                                _otpCode = (string)e.Value;
                                await ValidateOtp();
                            }));
                            builder.AddAttribute(90, "placeholder", _localizer["OTPCode"].Value);
                            builder.CloseElement();
                            // TimeLeft is formatted as mm:ss. StartTimer discards hours, so a
                            // value of 1:02:03 would show as 02:03.
                            if (_displayTimer)
                            {
                                builder.OpenElement(91, "span");
                                builder.AddAttribute(92, "class", "col-2 col-md-2 timerSpan");
                                builder.AddContent(93, TimeLeft.ToString("mm':'ss"));
                                builder.CloseElement();
                            }
                        }
                    }
                    // The hint shown depends on the last Register/Authorize reply. An empty random
                    // number sets DisplayNafathThreeMintuesCheck and shows the three-minutes hint
                    // instead of the pick-the-number hint.
                    if (Code == "SAU" && StateContainer.DisplayNafathAuthorizationSection)
                    {
                        if (StateContainer.DisplayNafathThreeMintuesCheck)
                        {
                            builder.OpenElement(94, "div");
                            builder.AddAttribute(95, "class", "col-md-12 validation-message  p-l-0 p-r-0");
                            builder.AddAttribute(96, "style", "color: #ee8296");
                            builder.AddContent(97, _localizer["NafathThreeMinutesHint"].Value);
                            builder.CloseElement();
                        }
                        else
                        {
                            builder.OpenElement(98, "div");
                            builder.AddAttribute(99, "class", "col-md-12 validation-message  p-l-0 p-r-0");
                            builder.AddAttribute(100, "style", "color: #ee8296");
                            builder.AddContent(101, _localizer["SelectRandomNumberHint"].Value);
                            builder.CloseElement();
                        }
                    }
                    // An error message takes precedence over the success message when both flags
                    // are set.
                    if (_displayRequestOtpError)
                    {
                        builder.OpenElement(102, "div");
                        builder.AddAttribute(103, "class", "col-md-12 validation-message  p-l-0 p-r-0");
                        builder.AddAttribute(104, "style", "color: #ee8296");
                        builder.AddContent(105, _displayRequestOtpErrorMessage);
                        builder.CloseElement();
                    }
                    else if (_displayRequestOtpSuccess)
                    {
                        builder.OpenElement(106, "div");
                        builder.AddAttribute(107, "class", "col-md-12 validation-message-finish p-l-0 p-r-0");
                        builder.AddAttribute(108, "style", "color: #38bcad");
                        builder.AddContent(109, _localizer["MobileVerified"].Value);
                        builder.CloseElement();
                    }
                    if (_otpRequired)
                    {
                        builder.OpenElement(110, "div");
                        builder.AddAttribute(111, "class", "col-md-12 validation-message  p-l-0 p-r-0");
                        builder.AddAttribute(112, "style", "color: #ee8296;");
                        builder.AddContent(113, _localizer["Required"].Value);
                        builder.CloseElement();
                    }
                }
                else
                {
                    builder.OpenElement(114, "div");
                    builder.AddAttribute(115, "class", "col-md-12 validation-message-finish p-l-0 p-r-0");
                    builder.AddAttribute(116, "style", "color: #38bcad");
                    builder.AddContent(117, _localizer["MobileVerified"].Value);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            builder.OpenElement(118, "div");
            builder.AddAttribute(119, "class", "termsDiv m-r-15");
            builder.OpenElement(120, "div");
            builder.AddAttribute(121, "class", "col-md-12 div-p-10 termsDiv_content");
            builder.OpenElement(122, "div");
            builder.AddAttribute(123, "class", "form-feilds checkbox-terms");
            builder.OpenElement(124, "input");
            builder.AddAttribute(125, "id", "terms-chkBox");
            builder.AddAttribute(126, "type", "checkbox");
            builder.AddAttribute(127, "name", "");
            // Manual two-way binding of the terms checkbox to the shared model.
            // SetUpdatesAttributeName tells the renderer that the binder keeps "checked" in step
            // with the browser.
            builder.AddAttribute(128, "checked", BindConverter.FormatValue(StateContainer.RegisterModel.IsAcceptTermsAndConditions));
            builder.AddAttribute(129, "onchange", EventCallback.Factory.CreateBinder(this,
                (bool value) => StateContainer.RegisterModel.IsAcceptTermsAndConditions = value,
                StateContainer.RegisterModel.IsAcceptTermsAndConditions));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.OpenElement(130, "span");
            builder.AddAttribute(131, "id", "terms-spn");
            builder.AddAttribute(132, "class", "coment_sp");
            builder.AddAttribute(133, "style", "position:unset;");
            builder.AddContent(134, _localizer["TermsText"].Value);
            builder.AddContent(135, " ");
            builder.OpenElement(136, "span");
            builder.AddAttribute(137, "style", "color:#4CB4E7 ");
            builder.OpenElement(138, "a");
            builder.AddAttribute(139, "href", "/termsandconditions");
            builder.AddContent(140, _localizer["TermsAndConditions"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // uncheckedTerms is only set by RegisterSubmit, so this message appears after a submit
            // with the box unticked.
            if (uncheckedTerms)
            {
                builder.OpenElement(141, "div");
                builder.AddAttribute(142, "class", "col-md-12 validation-message p-l-0 p-r-0");
                builder.AddContent(143, _localizer["PleaseCheckTermsAndConditions"].Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // Closes page-two-right-inner, so the navigation block below sits next to it inside
            // page-two-right-content.
            builder.CloseElement();

            builder.OpenElement(145, "div");
            builder.AddAttribute(146, "class", "navigation");
            builder.OpenElement(147, "div");
            builder.AddAttribute(148, "class", "action-btns");
            builder.OpenElement(149, "button");
            builder.AddAttribute(150, "class", "Back-btn");
            builder.AddAttribute(151, "style", "border: 1px solid #70707080");
            builder.AddAttribute(152, "type", "submit");
            // Saves the countdown state through NextBackAction before navigating to the login info
            // step.
            builder.AddAttribute(153, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NextBackAction("back")));
            builder.AddContent(154, _localizer["BackBtn"].Value);
            builder.CloseElement();
            if (!IsFinish)
            {
                builder.OpenElement(155, "a");
                builder.AddAttribute(156, "href", NextUrl);
                builder.AddAttribute(157, "class", "next-btn");
                builder.AddAttribute(158, "id", "neb");
                // Only used when IsFinish is false. The link navigates to NextUrl and raises the
                // container's change event on the way.
                builder.AddAttribute(159, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs _) => StateContainer.NotifyStateChanged()));
                builder.AddContent(160, _localizer["NextlBtn"].Value);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(161, "button");
                builder.AddAttribute(162, "type", "submit");
                builder.AddAttribute(163, "class", "next-btn");
                builder.AddAttribute(164, "id", "neb");
                builder.AddAttribute(165, "disabled", IsDisabledFinishBtn);
                // Disabled while IsDisabledFinishBtn is true, which for "SAU" holds until
                // authorization succeeds.
                builder.AddAttribute(166, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RegisterSubmit));
                builder.AddContent(167, _localizer["Finish"].Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // These five closes end, in order, page-two-right-content, the col-md-8 column, the
            // finish row, the container and the section.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Configures OTP and authorization state from configuration and the containers, wires the
        /// polling timer and change handlers, and decides whether to resume a countdown or show the
        /// request controls. Everything before the first await runs before the first render.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {

            // bool.Parse throws unless the value is "true" or "false", in any letter case. The
            // Split below needs ExcludedOtpCountries to be present.
            otpIsEnabled = bool.Parse(Config["OtpIsEnabled"]);
         
            var excludedCountries = Config["ExcludedOtpCountries"].Split(",");

            // Entries are compared exactly as written after splitting on commas, so an entry with
            // a surrounding space will not match Code.
            if (excludedCountries.Contains(Code))
            {
                otpIsEnabled = false;
            }
            if (Code == "SAU")
            {
                IsDisabledFinishBtn = true;
                // A stored authorization counts only for the person it was granted to. For a
                // different PersonId, the flag is cleared before it is read below.
                if (StateContainer.AuthorizedPersonId != StateContainer.PersonId)
                {
                    StateContainer.IsAuthorziedAccount = false;
                }
                // Authorized accounts get an enabled Finish button and a disabled request button,
                // and the authorization section is hidden. Otherwise the section is shown and
                // Finish stays disabled.
                if (StateContainer.IsAuthorziedAccount)
                {
                    IsDisabledFinishBtn = false;
                    IsDisabledSendOtpBtn = true;
                    StateContainer.SetDisplayNafathAuthorizationSection(false);
                }
                else
                {
                    IsDisabledFinishBtn = true;
                    IsDisabledSendOtpBtn = false;
                    StateContainer.SetDisplayNafathAuthorizationSection(true);
                }
                // When the person has changed since the last visit, the pending transaction,
                // random number and timer display are reset. A fresh timer replaces the field
                // before the Elapsed handler is attached below.
                if (StateContainer.OriginalPersonId != StateContainer.PersonId)
                {
                    StateContainer.DisplayNafathAuthorizationTimer = false;
                    checkAccountTimer = new System.Timers.Timer();
                    StateContainer.TransactionId = "";
                    StateContainer.RandomNumber = "";
                }
                // With OTP turned off, "SAU" users can finish without authorizing.
                if (!otpIsEnabled)
                {
                    IsDisabledFinishBtn = false;
                }
                // Remembered so the next visit can tell whether the person id changed in between.
                StateContainer.OriginalPersonId = StateContainer.PersonId;
                StateHasChanged();
            }


            // Both keys must be present and numeric, or int.Parse and double.Parse throw here, for
            // every country code.
            checkAccountMaxNumbers = int.Parse(Config["NafathService:CheckAccountMaxNumbers"]);
            interval = double.Parse(Config["NafathService:CheckAccountInterval"]);

            checkAccountTimer.Interval = interval;

            // System.Timers.Timer does not wait for the handler. A CheckAccount call slower than
            // the interval can therefore overlap the next tick.
            checkAccountTimer.Elapsed += async (_, _) => await CheckAccount();
            // A request still waiting for approval when the page was left is checked again here.
            checkAccountTimer.Enabled = !StateContainer.IsAuthorziedAccount && !string.IsNullOrEmpty(StateContainer.TransactionId);

            _registerVm = StateContainer.RegisterModel;
            _isMobileVerified = StateContainer.IsValidOtp;
            ReCaptchaContainer.SetValidreCaptcha(false);

            // First await, so the first render may happen before the phone number with dial code
            // and the edit context below are set.
            _phoneNumberWithCode = await GetUserMobileWithCode();

            _editContext = new EditContext(_registerVm);
            _editContext.OnFieldChanged += FieldChanged;
        
            // Re-renders this page whenever the OTP container reports a change. Dispose removes
            // the handler again.
            OtpStateContainer.OnChange += StateHasChanged;
            Model = StateContainer.RegisterModel;
            IsFinish = true;

            // A countdown is resumed only for the same phone number and country and only when
            // TimerIsExpired is explicitly false; null counts as expired. For example, leaving
            // with 3:00 left and returning 40 s later resumes at 2:20.
            if (Model.PhoneNumber == StateContainer.CachedPhoneNumber 
                && Model.PhoneCountryId == StateContainer.PhoneCountryId
                && (StateContainer.TimerIsExpired ?? true) == false
               )
            {
                _displayTimer = false;
                StateHasChanged();
                // Both values are strings parsed with the current culture. FinishTime is recorded
                // by NextBackAction through SetFinishTime.
                DateTime current = DateTime.Parse(StateContainer.GetCurrentTime());
                DateTime finish = DateTime.Parse(StateContainer.FinishTime);
                TimeSpan elapsed = current.Subtract(finish);
                // If more time has passed than was left, newTime is negative. The countdown loop
                // then does not run and AfterTime shows the expired message at once.
                var newTime = StateContainer.LastTimeLeft.Subtract(elapsed);

                _displayTimer = true;
                _displayRequestOtp = false;
                StateHasChanged();
                // Not awaited, because StartTimer only finishes when the countdown does and
                // initialization must not wait for it.
                _ = StartTimer(newTime);
            }
            else
            {
                _displayRequestOtp = true;
            }
            
            if(Code == "SAU")
            {
                personId = StateContainer.PersonId;
            }

            // Any later change in the register container refreshes the server error list shown on
            // this page.
            StateContainer.OnChange += RefreshServerSideValidation;
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Runs on each timer tick. The counter grows before the limit test, so with a limit of 3
        /// the first three ticks can reach the server and the fourth stops polling, clears the
        /// transaction and re-enables the request button.
        /// </summary>
        private async Task<bool> CheckAccount()
        {
            checkAccountNoOfChecks++;
            if (checkAccountNoOfChecks > checkAccountMaxNumbers)
            {
                checkAccountTimer.Enabled = false;
                IsDisabledSendOtpBtn = false;
                StateContainer.TransactionId = "";
                StateHasChanged();
                return false;
            }
            // No transaction to check; the tick still counts toward the limit.
            if (string.IsNullOrEmpty(StateContainer.TransactionId))
            {
                return false;
            }
            // The result is stored in the container whether true or false, so a later visit sees
            // the latest answer.
            bool result = await IsAuthorziedAccount(StateContainer.PersonId, StateContainer.TransactionId);
            StateContainer.IsAuthorziedAccount = result;
            if (result)
            {
                // Records who was authorized. OnInitializedAsync compares this with PersonId
                // before trusting IsAuthorziedAccount.
                StateContainer.AuthorizedPersonId = StateContainer.PersonId;
                IsDisabledFinishBtn = false;
                checkAccountTimer.Enabled = false;
                StateContainer.SetDisplayNafathAuthorizationSection(false);
                StateHasChanged();
                return true;
            }
            StateHasChanged();
            return false;
        }
        /// <summary>
        /// The request is built from StateContainer.TransactionId and StateContainer.PersonId. Any
        /// non-success status, unparsable body or null result returns false. A "null" body gives a
        /// null object whose property access throws inside the try and is caught.
        /// </summary>
        private async Task<bool> IsAuthorziedAccount(string personId, string transactionId)
        {
            var model = new CheckAccountRequest
            {
                TransactionId = StateContainer.TransactionId,
                PersonalId = StateContainer.PersonId
            };
            var responseMessage = await Http.PostAsJsonAsync("Register/CheckAccount", model);
            if (responseMessage.IsSuccessStatusCode)
            {
                string stringPayLoad = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                try
                {
                    var apiResult = JsonConvert.DeserializeObject<CheckAccountResponse>(stringPayLoad);
                    return apiResult.IsSuccess;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Re-runs validation display for the context built in OnInitializedAsync on every field
        /// change.
        /// </summary>
        private void FieldChanged(object sender, FieldChangedEventArgs args)
        {
            _editContext.NotifyValidationStateChanged();
        }
        /// <summary>
        /// Starts or resumes an authorization for "SAU". Without a transaction id it posts PersonId
        /// to Register/Authorize, stores the returned random number and transaction id, and starts
        /// polling and the countdown. With an existing id it only restarts polling.
        /// </summary>
        private async Task RequestSaudiOtpAsync()
        {
            StateContainer.RandomNumber = "";
            IsDisabledFinishBtn = true;
            // Each new request gets the full number of checks again.
            checkAccountNoOfChecks = 0;
            StateHasChanged();
            if (string.IsNullOrEmpty(StateContainer.TransactionId))
            {
                var responseMessage = await Http.PostAsJsonAsync("Register/Authorize", StateContainer.PersonId);
                if (responseMessage.IsSuccessStatusCode)
                {
                    string stringPayLoad = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var apiResult = JsonConvert.DeserializeObject<AuthSuccessResponse>(stringPayLoad);
                    // An empty random number means no authorization was started. The three-minutes
                    // hint is shown instead and no polling begins.
                    if (!string.IsNullOrEmpty(apiResult.Random))
                    {
                        StateContainer.DisplayNafathThreeMintuesCheck = false;
                        StateContainer.RandomNumber = apiResult.Random;
                        StateContainer.TransactionId = apiResult.TransId;
                        checkAccountTimer.Enabled = true;
                        IsDisabledSendOtpBtn = true;
                        // The countdown matches the total polling time. With an interval of 5000
                        // ms and 36 checks, that is 180 s, giving 3 minutes and 0 seconds.
                        int minutes = (int)(interval / 1000 * checkAccountMaxNumbers / 60);
                        int seconds = (int)((interval / 1000 * checkAccountMaxNumbers) % 60);
                        TimeSpan timeLeft = new TimeSpan(0, minutes, seconds);
                        await Task.Run(() => StateContainer.StartNafathAuthorizationTimer(timeLeft));

                    }
                    else
                    {
                        StateContainer.DisplayNafathThreeMintuesCheck = true;
                    }
                    StateHasChanged();
                }
                else
                {
                    // On a failed request the user may try again. Finish stays disabled unless OTP
                    // is turned off below.
                    IsDisabledSendOtpBtn = false; 
                }
            }
            else
            {
                checkAccountTimer.Enabled = true;
                IsDisabledSendOtpBtn = true;
            }
            if (!otpIsEnabled)
            {
                IsDisabledFinishBtn = false;
            }

            StateContainer.NotifyStateChanged();
            StateHasChanged();
            tcn = StateContainer.Tcn;
            personId = StateContainer.PersonId;
        }
        /// <summary>
        /// Handles the request button. It refuses an empty phone number with a message, except for
        /// "SAU", where nothing is shown and the button stays disabled. Otherwise it records the
        /// attempt in the OTP container and branches to the "SAU" authorization or the SMS code
        /// flow.
        /// </summary>
        private async Task RequestMobileOtp()
        {
            IsDisabledSendOtpBtn = true;
            StateHasChanged();
            if (string.IsNullOrEmpty(GetUserPhoneNumber()))
            {
                if (Code != "SAU")
                {
                    _displayRequestOtpErrorMessage = _localizer["EnterMobileNumber"];
                    _displayRequestOtpError = true;
                    IsDisabledSendOtpBtn = false;
                    StateHasChanged();
                }

            }
            else
            {
                // Stores an empty code, the number with dial code, the current time and an
                // incremented count before any request is made.
                await SetOtpContainer("");
                if (Code == "SAU")
                {
                    await RequestSaudiOtpAsync();
                }
                else
                {
                    // The token sent with the request is made in the browser by the "encryptText"
                    // script function from a fresh random key and the configured OtpTokenKey.
                    string otpRandomKey = GenerateRandomOtpKey();
                    var otpTokenKey = Config["OtpTokenKey"];
                    var otpToken = await JSRuntime.InvokeAsync<string>("encryptText", otpRandomKey, otpTokenKey);
                    var response = await Http.PostAsJsonAsync("Register/SendOtpAsync", new OtpModel
                    {
                        CountryIsoCode = Code,
                        MobileWithCountryCode = _phoneNumberWithCode,
                        OtpToken = otpToken
                    });

                    // Any status other than 200 returns to request mode with an error. A 400 shows
                    // the exceeded-limit message and leaves the request button disabled; other
                    // statuses show a generic error and re-enable it.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        _displayRequestOtpError = true;
                        _displayRequestOtp = true;
                        if (response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            _displayRequestOtpErrorMessage = _localizer["ExceededLimitError"];

                        }
                        else
                        {
                            _displayRequestOtpErrorMessage = _localizer["SomethingWrong"];
                            IsDisabledSendOtpBtn = false;
                        }


                    }
                    else
                    {
                        _displayRequestOtpError = false;
                        _displayRequestOtp = false;
                        _displayTimer = true;
                        // The countdown shown for a freshly sent code starts at 4:59.
                        // StartTimer only returns after the countdown ends, so the lines below run
                        // when the timer expires, not when the code is sent.
                        await Task.Run(() => StartTimer(new TimeSpan(0, 4, 59)));
                        IsDisabledSendOtpBtn = false;
                        StateHasChanged();
                    }
                }
            }

            StateHasChanged();
        }
        /// <summary>
        /// Checks a four-character code against Register/ConfirmOtpSaudiAsync and, when the reply
        /// code is 600, marks the phone as verified in the containers just as VerifyMobileOtp does.
        /// Codes of one to three characters do nothing; longer ones show the invalid-code message.
        /// </summary>
        private async Task ConfirmOtpSaudiAsync()
        {
            if (!string.IsNullOrWhiteSpace(_otpCode) && _otpCode.Length == 4)
            {
                // Substring(1) drops the first character whatever it is, so "+12345" becomes
                // "12345".
                var mobileNo = _phoneNumberWithCode.Substring(1); // remove the first digit

                HttpContent messageContent = (await Http.PostAsJsonAsync("Register/ConfirmOtpSaudiAsync",
                    new ConfirmOtpData()
                    {
                        Tcn = StateContainer.Tcn,
                        Otp = _otpCode,
                        MobileNumber = mobileNo,
                        PersonId = Model.NationalId
                    })).Content;


                // Any reply code other than 600 shows the server's own message. A null body shows
                // the generic error.
                var apiResult = await messageContent.ReadFromJsonAsync<ConfirmOtpResponse>();

                if (apiResult is not null)
                {
                    if (apiResult.Code == 600)
                    {
                        StateContainer.SetOtpState(true);
                        _displayRequestOtpErrorMessage = "";
                        _displayRequestOtpError = false;
                        _isSuccessOtp = true;
                        _displayRequestOtpSuccess = true;
                        _otpRequired = false;
                        string phoneNumber = GetUserPhoneNumber();
                        StateContainer.SetPhoneCountryId(StateContainer.RegisterModel.PhoneCountryId);
                        StateContainer.SetPhoneNumber(StateContainer.RegisterModel.PhoneNumber);
                        StateContainer.SetPhoneNumberIsConfirmed(true);
                        StateContainer.SetPhoneNumberAfterConfirmed(phoneNumber);
                    }
                    else
                    {
                        _displayRequestOtpErrorMessage = apiResult.Message;
                        _displayRequestOtpError = true;
                    }
                    StateHasChanged();
                }
                else
                {
                    _displayRequestOtpErrorMessage = _localizer["SomethingWrong"];
                    _displayRequestOtpError = true;
                    StateHasChanged();
                }

            }
            else if (_otpCode.Length > 4)
            {
                _displayRequestOtpErrorMessage = _localizer["InvalidOTPCode"];
                _displayRequestOtpError = true;
                _isSuccessOtp = false;
                _displayRequestOtpSuccess = false;

            }
        }
        /// <summary>
        /// Called on every input event. Only a value of exactly six non-blank characters is sent,
        /// so a seventh keystroke does nothing.
        /// </summary>
        public async Task ValidateOtp()
        {
            if (!string.IsNullOrWhiteSpace(_otpCode) && _otpCode.Length == 6)
            {
                await VerifyMobileOtp();


            }

        }
        /// <summary>
        /// Posts the number and code to Register/ValidateOtp and expects a JSON boolean back. A
        /// failed request or a body that is not a boolean shows the generic error without counting
        /// an attempt.
        /// </summary>
        private async Task VerifyMobileOtp()
        {

            var isValidOTP = false;
            try
            {
                HttpContent messageContent = (await Http.PostAsJsonAsync(
               "Register/ValidateOtp",
               new OtpModel
               {
                   MobileWithCountryCode = _phoneNumberWithCode,
                   Otp = _otpCode
               })).Content;

                isValidOTP = await messageContent.ReadFromJsonAsync<bool>();
            }
            catch (Exception)
            {
                _displayRequestOtpErrorMessage = _localizer["SomethingWrong"];
                _displayRequestOtpError = true;
                StateHasChanged();
                return;
            }
            if (!isValidOTP)
            {
                _displayRequestOtpErrorMessage = _localizer["InvalidOTPCode"];
                _displayRequestOtpError = true;
                _isSuccessOtp = false;
                _displayRequestOtpSuccess = false;
                // A wrong code raises the shared count, which SetOtpContainer also raises on each
                // send and each expiry. Once it passes five, the request controls return so a new
                // code can be sent.
                OtpStateContainer.IncrementOtpCount();

                if (OtpStateContainer.Count > 5)
                {
                    _displayRequestOtp = true;
                    IsDisabledSendOtpBtn = false;
                }
                StateHasChanged();
            }
            else
            {
                // On success the phone number and country are copied into the container as
                // confirmed. RegisterSubmit later posts PhoneNumberAfterConfirmed for non-"SAU"
                // codes.
                StateContainer.SetOtpState(true);
                _displayRequestOtpErrorMessage = "";
                _displayRequestOtpError = false;
                _isSuccessOtp = true;
                _displayRequestOtpSuccess = true;
                _otpRequired = false;

                string phoneNumber = GetUserPhoneNumber();
                StateContainer.SetPhoneCountryId(StateContainer.RegisterModel.PhoneCountryId);

                StateContainer.SetPhoneNumber(StateContainer.RegisterModel.PhoneNumber);
                StateContainer.SetPhoneNumberIsConfirmed(true);
                StateContainer.SetPhoneNumberAfterConfirmed(phoneNumber);

                StateHasChanged();
            }
        }

        /// <summary>
        /// Builds a 46-character key: ten characters each drawn with RandomNumberGenerator from the
        /// 36 upper-case letters and digits, followed by a 36-character hyphenated GUID.
        /// </summary>
        private string GenerateRandomOtpKey()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";


            // Enumerable.Repeat yields the alphabet ten times, and each copy is turned into one
            // randomly indexed character.
            return new string(Enumerable.Repeat(chars, 10)
             .Select(s => s[RandomNumberGenerator.GetInt32(s.Length)]).ToArray()) + Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Marks the countdown as running and sets TimeLeft from the duration's hours, minutes and
        /// seconds only, dropping days and milliseconds. It then waits for the whole countdown.
        /// </summary>
        private async Task StartTimer(TimeSpan duration)
        {
            timerIsExpired = false;
            StateHasChanged();
            TimeLeft = new TimeSpan(duration.Hours, duration.Minutes, duration.Seconds);

            await Timer();

        }
        private async Task Timer()
        {
            // Counts down one second per delay until zero, or until the code is verified. The loop
            // is not cancelled on navigation or disposal.
            while (TimeLeft > TimeSpan.Zero && !_isSuccessOtp)
            {
                await Task.Delay(1000);
                TimeLeft = TimeLeft.Subtract(new TimeSpan(0, 0, 1));
                StateHasChanged();
            }
            // A successful check ends the loop early and skips the expiry handling.
            if (_isSuccessOtp) return;
            await AfterTime();
            StateHasChanged();
        }
        /// <summary>
        /// Ends a countdown that ran out: it switches back to request mode, shows the expired-code
        /// message, re-enables the request button and records an empty code in the OTP container.
        /// </summary>
        private async Task AfterTime()
        {
            timerIsExpired = true;
            _displayRequestOtp = true;
            _displayRequestOtpErrorMessage = _localizer["ExpiredOTPCode"];
            _displayRequestOtpError = true;
            _isSuccessOtp = false;
            _displayRequestOtpSuccess = false;
            IsDisabledSendOtpBtn = false;
            StateHasChanged();
            await SetOtpContainer("");
        }

        private async Task SetOtpContainer(string otpCode)
        {
            // The count is raised by one on each call, and the stored time is local time.
            OtpStateContainer.SetModel(otpCode, await GetUserMobileWithCode(), DateTime.Now, OtpStateContainer.Count + 1);
        }

        /// <summary>
        /// Returns the browser's selected dial code followed by the phone number, for example "+12"
        /// and "345" give "+12345". An empty number returns an empty string. With no dial code and
        /// an empty _countryList, code is null and only the number is returned.
        /// </summary>
        private async Task<string> GetUserMobileWithCode()
        {
            string phoneNumber = GetUserPhoneNumber();
            if (string.IsNullOrEmpty(phoneNumber)) return "";
            string code = await JSRuntime.InvokeAsync<string>("methods.getSelectedUserPhoneCountry");
            if (string.IsNullOrEmpty(code))
            {
                code = _countryList.FirstOrDefault()?.CountryCode;
            }

            return code + phoneNumber;

        }
        private string GetUserPhoneNumber()
        {
            return StateContainer.RegisterModel.PhoneNumber;
        }
        /// <summary>
        /// Runs on every register container change. When errors exist and the IBAN is blank, one
        /// "Iban" error is dropped. _serverErrors then shares the container's list, and
        /// _isServerErrors is only ever set to true here.
        /// </summary>
        private void RefreshServerSideValidation()
        {
            if (StateContainer.ServerErrors.Any())
            {
                if (string.IsNullOrWhiteSpace(StateContainer.RegisterModel.Iban))
                {
                    if (StateContainer.ServerErrors.FirstOrDefault(a => a.Name == "Iban") != null)
                    {
                        StateContainer.ServerErrors.Remove(StateContainer.ServerErrors.FirstOrDefault(a => a.Name == "Iban"));
                    }
                }
                _isServerErrors = true;
                _serverErrors = StateContainer.ServerErrors;
            }
            StateHasChanged();
        }
        /// <summary>
        /// Removes this page's handlers from the containers and stops the approval checks.
        /// </summary>
        public void Dispose()
        {
            StateContainer.OnChange -= StateHasChanged;
            StateContainer.OnChange -= RefreshServerSideValidation;
            OtpStateContainer.OnChange -= StateHasChanged;
            checkAccountTimer.Dispose();
        }
        /// <summary>
        /// Validates everything on a new EditContext, verifies the reCAPTCHA token on the server,
        /// then posts the model. On success it navigates to /done/{Code}; on validation errors it
        /// shows them; otherwise it goes to /notfound.
        /// </summary>
        private async Task RegisterSubmit()
        {

            IsDisabledFinishBtn = true;

            StateContainer.NotifyStateChanged();

            if (Type == "corporateBusiness")
            {
                Model.BusinessType = Enumeration.BusinessType.CorporateBusiness;
            }
            else
            {
                Model.BusinessType = Enumeration.BusinessType.Individual;

            }
            EditContext editContext = new EditContext(Model);
            // Data annotation validation for this context resolves services through the injected
            // ServiceProvider.
            editContext.EnableDataAnnotationsValidation(ServiceProvider);
            editContext.NotifyValidationStateChanged();

            // A missing OTP is flagged as required only for codes other than "SAU". For "SAU", the
            // authorization controls the Finish button instead.
            if (!StateContainer.IsValidOtp && otpIsEnabled)
            {
                if (Code == "SAU")
                {
                    _otpRequired = false;
                }
                else
                {
                    _otpRequired = true;
                }

            }

            if (!StateContainer.RegisterModel.IsAcceptTermsAndConditions)
            {
                uncheckedTerms = true;
            }
            else
            {
                uncheckedTerms = false;
            }

            if (!ReCaptchaContainer.ValidreCaptcha)
            {
                await JSRuntime.InvokeVoidAsync("methods.setReCaptchaValidationBorderError");
            }
            else
            {
                await JSRuntime.InvokeVoidAsync("methods.removeReCaptchaValidationBorderError");
            }

            // || stops at the first failing check, so Validate runs only when the terms are
            // accepted. For "SAU", a failure here does not return: named server errors are cleared
            // and the submit continues. Other codes re-enable Finish and stop.
            if (!StateContainer.RegisterModel.IsAcceptTermsAndConditions || !editContext.Validate() || !ReCaptchaContainer.ValidreCaptcha
                || (!StateContainer.IsValidOtp && otpIsEnabled)
                )
            {
                if (Code == "SAU")
                {
                    if (StateContainer != null && StateContainer.ServerErrors.Any())
                    {
                        StateContainer.ServerErrors.RemoveAll(a => !string.IsNullOrEmpty(a.Name));
                    }
                    StateHasChanged();
                    // The handler is taken off before it is added, so repeated submits keep one.
                    StateContainer.OnChange -= StateHasChanged;
                    StateContainer.OnChange += StateHasChanged;
                }
                else
                {
                    IsDisabledFinishBtn = false;
                    StateHasChanged();
                    return;
                }
            }
            else
            {
                if (StateContainer != null && StateContainer.ServerErrors.Any())
                {
                    StateContainer.ServerErrors.RemoveAll(a => !string.IsNullOrEmpty(a.Name));
                }
                StateHasChanged();
                StateContainer.OnChange -= StateHasChanged;
                StateContainer.OnChange += StateHasChanged;
            }
            // The token comes from the component reference captured in BuildFormContent and is
            // re-sent to the server for verification.
            var response = await ReCaptchaContainer.reCAPTCHAComponent.GetResponseAsync();

            try
            {
                ReCaptchaContainer.SetModel(ReCaptchaContainer.ValidreCaptcha, response, ReCaptchaContainer.ServerVerification);
                StateHasChanged();
                StateContainer.OnChange -= StateHasChanged;
                StateContainer.OnChange += StateHasChanged;
                var recaptchaResponse = await Http.PostAsJsonAsync("/ReCaptcha/Post", new ReCaptchaAPIArgs
                {
                    ReCaptchaResponse = response
                });
                StateHasChanged();
                StateContainer.OnChange -= StateHasChanged;
                StateContainer.OnChange += StateHasChanged;
                // A rejected token re-enables Finish, marks the widget with an error border and
                // stops before the registration post.
                if (recaptchaResponse.StatusCode != HttpStatusCode.OK)
                {
                    IsDisabledFinishBtn = false;

                    await JSRuntime.InvokeVoidAsync("methods.setReCaptchaValidationBorderError");
                    return;
                }
                else
                {
                    await JSRuntime.InvokeVoidAsync("methods.removeReCaptchaValidationBorderError");
                    StateHasChanged();
                    StateContainer.OnChange -= StateHasChanged;
                    StateContainer.OnChange += StateHasChanged;
                }

                // "SAU" posts the phone number stored in the container. Other codes post the
                // confirmed number when OTP is on, or the number typed into the form when it is
                // off.
                if (Code == "SAU")
                {
                    Model.PhoneNumber = StateContainer.PhoneNumber;
                }
                else
                {
                    Model.PhoneNumber = otpIsEnabled ? StateContainer.PhoneNumberAfterConfirmed : StateContainer.RegisterModel.PhoneNumber;
                }
                Model.PhoneCountryId = StateContainer.PhoneCountryId;

                // editContext.Model is the same object as Model, so the phone and business type
                // set above are included in the JSON.
                StringContent content = new StringContent(JsonConvert.SerializeObject(editContext.Model),
                    Encoding.UTF8, "application/json");

                var result = await Http.PostAsync("Register/PostAsync?countryCode=" + Code, content);
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    var resp = await result.Content.ReadFromJsonAsync<GenericResponse<SystemUser>>();
                    if (resp.IsSuccess)
                    {
                        Navigation.NavigateTo("/done/" + Code, forceLoad: false);
                        return;
                    }
                    else if (!resp.IsSuccess && resp.ValidationErrors is not null && resp.ValidationErrors.Any())
                    {
                        IsDisabledFinishBtn = false;

                        StateContainer.SetErrors(resp.ValidationErrors);
                        _isServerErrors = true;
                        _serverErrors = StateContainer.ServerErrors;
                        StateHasChanged();
                        StateContainer.OnChange -= StateHasChanged;
                        StateContainer.OnChange += StateHasChanged;
                        return;
                    }
                    Navigation.NavigateTo("/notfound", forceLoad: false);
                    return;
                }

                // A non-200 status re-enables Finish without any message.
                IsDisabledFinishBtn = false;
                StateHasChanged();
                editContext.NotifyValidationStateChanged();
            }
            catch (HttpRequestException e)
            {
                IsDisabledFinishBtn = false;
                await JSRuntime.InvokeAsync<object>("alert", e.Message);
                ReCaptchaContainer.SetModel(ReCaptchaContainer.ValidreCaptcha, response, ReCaptchaContainer.ServerVerification);
                StateHasChanged();

            }
        }
        /// <summary>
        /// Saves the countdown before leaving so OnInitializedAsync can resume it. Expired is
        /// stored as true unless timerIsExpired is explicitly false, which is the case only while a
        /// countdown runs. The finish time and remaining TimeLeft are stored along with it.
        /// </summary>
        public void NextBackAction(string action)
        {
            bool state = !timerIsExpired.HasValue || timerIsExpired.Value;
            StateContainer.SetTimerIsExpired(state);
            StateContainer.SetFinishTime();
            StateContainer.SetLastTimeLeft(TimeLeft);
            StateContainer.NotifyStateChanged();

            // "back" leads to loginInfo and any other action leads to bankDetails.
            if (action != "back")
            {
                Navigation.NavigateTo("/bankDetails/" + Code + "/" + Type, forceLoad: false);
            }
            if (action == "back")
            {
                Navigation.NavigateTo("/loginInfo/" + Code + "/" + Type, forceLoad: false);
            }
        }

        [Inject]
        private NavigationManager Navigation { get; set; }
        [Inject] private IStringLocalizer<App> _localizer { get; set; }
        [Inject] private HttpClient Http { get; set; }
        [Inject] private IConfiguration Config { get; set; }
        [Inject] private OtpStateContainer OtpStateContainer { get; set; }
        [Inject] private ReCaptchaContainer ReCaptchaContainer { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private RegisterStateContainer StateContainer { get; set; }
        [Inject] private IServiceProvider ServiceProvider { get; set; }
        /// <summary>
        /// Read from configuration in OnInitializedAsync and then forced false for excluded country
        /// codes.
        /// </summary>
        private bool otpIsEnabled { get; set; }

        private string personId = string.Empty;
        private string tcn = string.Empty;
        string ipAddress = "";
        /// <summary>
        /// Replaced with a new instance in OnInitializedAsync when the person id changes. The
        /// Elapsed handler is attached after that, and Dispose releases it.
        /// </summary>
        System.Timers.Timer checkAccountTimer = new System.Timers.Timer();
    }
}
