/*
 * Tests of the finish page. For "KWT" the mobile is confirmed by an SMS code, for "SAU" by
 * approval in the national identity app, and for "EGY" no confirmation is needed. They then test
 * submitting, which checks the terms, the whole model and the captcha before posting. The
 * constructor fills a complete registration and sets up the JS calls the page makes, so each test
 * changes only what it is about. Assertions wait with WaitForAssertion because the page updates
 * after HTTP calls and timers.
 */
using System.Net;
using System.Reflection;
using System.Text.Json;
using Bunit;
using Bunit.Rendering;
using CALRIRO.Registration.Models.Dto;
using CALRIRO.Registration.Models.Dto.Nafath;
using CALRIRO.Registration.Web.Client.Components;
using CALRIRO.Registration.Web.Client.Pages;
using CALRIRO.Registration.Web.Shared.Models;
using Microsoft.AspNetCore.Components;
using Xunit;

namespace CALRIRO.Registration.Web.Client.Tests
{
    public class FinishTests : ClientTest
    {
        public FinishTests()
        {
            // WebAssembly renders on its one thread, and Finish calls StateHasChanged from its
            // timers and Task.Run callbacks; the renderer here lets those calls through as the
            // WebAssembly dispatcher does.
            typeof(BunitRenderer).GetField("<Dispatcher>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(Renderer, new SingleThreadDispatcher());
            // The NafathService settings fix how often and how many times Register/CheckAccount is
            // asked. They are set here, before the first render builds the configuration.
            Settings["NafathService:CheckAccountInterval"] = "300";
            Settings["NafathService:CheckAccountMaxNumbers"] = "40";
            // This is the dial code of the selected country. With PhoneNumber 66612345, the page
            // sends "+96566612345".
            JSInterop.Setup<string>("methods.getSelectedUserPhoneCountry").SetResult("+965");
            // This setup matches any arguments, so every OTP token the page builds is
            // "sealed-token".
            JSInterop.Setup<string>("encryptText", _ => true).SetResult("sealed-token");
            JSInterop.Setup<string>("My.reCAPTCHA.getResponse", _ => true).SetResult("captcha-token");
            // Every [Required] field is filled, so a submit test fails only on what it changes
            // itself, such as setting Iban to null.
            var model = State.RegisterModel;
            model.BrandNameEn = "Shop";
            model.BrandNameAr = "متجر";
            model.WorkPhoneNumber = "55512345";
            model.AccountHolderName = "Shop Co";
            model.AccountNumber = "123456789";
            model.Iban = "KW81CBKU0000000000001234560101";
            model.FullName = "Sara Ali";
            model.Email = "sara@shop.test";
            // "Strong#Pass1" meets all five rules: 12 characters, upper and lower case letters, a
            // digit and "#". The confirmation is equal, which satisfies the Compare rule.
            model.Password = model.ConfirmPassword = "Strong#Pass1";
            model.PhoneNumber = "66612345";
        }

        /// <summary>
        /// Type is always corporate; Code alone chooses the verification path.
        /// </summary>
        private IRenderedComponent<Finish> RenderFinish(string code) =>
            Render<Finish>(p => p.Add(c => c.Code, code).Add(c => c.Type, "corporateBusiness"));

        /// <summary>
        /// The Web options read property names case-insensitively, so the PascalCase bodies the
        /// client sends still bind.
        /// </summary>
        private static T Body<T>(string json) => JsonSerializer.Deserialize<T>(json, JsonSerializerOptions.Web);

        [Fact]
        public void Otp_SendPostsTheNumberWithItsTokenAndShowsTheCodeBoxAndTimer()
        {
            // A 200 answer with a JSON string body is enough for the page to count the SMS as
            // sent.
            Server.On("POST Register/SendOtpAsync", "");
            var cut = RenderFinish("KWT");

            cut.Find("button.otp-btn").Click();

            // On the SMS path the code box's placeholder is "Code"; on the national-app path it
            // shows the number to choose instead.
            cut.WaitForAssertion(() => Assert.Equal("Code", cut.Find("input.otp-text").GetAttribute("placeholder")));
            Assert.NotEmpty(cut.FindAll(".timerSpan"));
            // Single also asserts that exactly one SMS was requested.
            var sent = Body<OtpModel>(Server.Requests.Single(r => r.Route == "POST Register/SendOtpAsync").Body);
            Assert.Equal("+96566612345", sent.MobileWithCountryCode);
            Assert.Equal("KWT", sent.CountryIsoCode);
            Assert.Equal("sealed-token", sent.OtpToken);
        }

        [Fact]
        public void Otp_BadRequestShowsTheLimitError()
        {
            // A 400 answer stands for the send limit, and no countdown starts.
            Server.On("POST Register/SendOtpAsync", "", HttpStatusCode.BadRequest);
            var cut = RenderFinish("KWT");

            cut.Find("button.otp-btn").Click();

            cut.WaitForAssertion(() => Assert.Contains("You have exceeded the number of codes that can be sent", cut.Markup));
            Assert.Empty(cut.FindAll(".timerSpan"));
        }

        [Fact]
        public void Otp_TheSentCodeVerifiesTheMobileAndAWrongOneDoesNot()
        {
            Server.On("POST Register/SendOtpAsync", "");
            // The route answers true only for "123456", so one route covers both the wrong code
            // and the right one.
            Server.On("POST Register/ValidateOtp", body => Body<OtpModel>(body).Otp == "123456");
            var cut = RenderFinish("KWT");
            cut.Find("button.otp-btn").Click();
            cut.WaitForAssertion(() => cut.Find("input.otp-text[placeholder='Code']"));

            // Typing alone triggers the check, with no button click. The wrong code leaves the
            // state unconfirmed.
            cut.Find("input.otp-text").Input("000000");
            cut.WaitForAssertion(() => Assert.Contains("The code is not valid", cut.Markup));
            Assert.False(State.IsValidOtp);

            cut.Find("input.otp-text").Input("123456");
            cut.WaitForAssertion(() => Assert.Contains("Mobile number verified", cut.Markup));
            Assert.True(State.IsValidOtp);
            // The confirmed number is kept in the state for the submit step.
            Assert.Equal("66612345", State.PhoneNumberAfterConfirmed);
        }

        [Fact]
        public async Task Otp_AVerifiedCodeStopsTheCountdown()
        {
            // Back on the page with 2 s left of a code sent before.
            State.SetPhoneNumber("66612345");
            State.SetTimerIsExpired(false);
            State.SetFinishTime();
            // Only 2 s are left, so the 4 s delay below outlasts the countdown if it keeps
            // running.
            State.SetLastTimeLeft(TimeSpan.FromSeconds(2));
            Server.On("POST Register/ValidateOtp", true);
            var cut = RenderFinish("KWT");

            cut.Find("input.otp-text").Input("123456");
            cut.WaitForAssertion(() => Assert.Contains("Mobile number verified", cut.Markup));
            // This is a real wait. A countdown that did not stop would have shown the expired
            // message and the send button by now.
            await Task.Delay(TimeSpan.FromSeconds(4));
            Assert.Contains("Mobile number verified", cut.Markup);
            Assert.DoesNotContain("The code has expired", cut.Markup);
            Assert.Empty(cut.FindAll("button.otp-btn"));
        }

        [Fact]
        public void NationalApp_ShowsTheNumberThenApprovalEnablesFinish()
        {
            // The same person id that LoginInfo stores for "SAU".
            State.SetPersonId("1012345678");
            Server.On("POST Register/Authorize", new AuthSuccessResponse { Random = "42", TransId = "t-1" });
            // Only transaction "t-1", the id Authorize returned, is approved; any other id gets
            // false.
            Server.On("POST Register/CheckAccount", body => new CheckAccountResponse { IsSuccess = Body<CheckAccountRequest>(body).TransactionId == "t-1" });
            var cut = RenderFinish("SAU");
            // Finish stays disabled until the national identity app approves.
            Assert.True(cut.Find("#neb").HasAttribute("disabled"));

            cut.Find("button.otp-btn").Click();

            // The number the person must choose appears as the code box's placeholder.
            cut.WaitForAssertion(() => Assert.Equal("42", cut.Find("input.otp-text").GetAttribute("placeholder")));
            // A longer wait covers the polling of CheckAccount before approval arrives.
            cut.WaitForAssertion(() => Assert.Contains("Approved in the national identity app", cut.Markup), TimeSpan.FromSeconds(5));
            Assert.False(cut.Find("#neb").HasAttribute("disabled"));
            // personId is posted as a bare JSON string, hence the quotes around it.
            Assert.Equal("\"1012345678\"", Server.Requests.Single(r => r.Route == "POST Register/Authorize").Body);
            // First is used because polling may send more than one CheckAccount request.
            Assert.Equal("1012345678", Body<CheckAccountRequest>(Server.Requests.First(r => r.Route == "POST Register/CheckAccount").Body).PersonalId);
        }

        [Fact]
        public void NationalApp_EmptyRandomShowsThePendingHint()
        {
            State.SetPersonId("1012345678");
            // Empty Random and TransId are the pending answer.
            Server.On("POST Register/Authorize", new AuthSuccessResponse { Random = "", TransId = "" });
            var cut = RenderFinish("SAU");

            cut.Find("button.otp-btn").Click();

            cut.WaitForAssertion(() => Assert.Contains("A request is still pending", cut.Markup));
            // Without a transaction id there is nothing to ask about, so no polling starts.
            Assert.DoesNotContain(Server.Called, r => r == "POST Register/CheckAccount");
        }

        /// <summary>
        /// Sets up the state just before submitting: mobile already confirmed, captcha and register
        /// routes answering success, and the captcha solved. The terms box is left unticked for
        /// each test to set.
        /// </summary>
        private IRenderedComponent<Finish> ReadyToSubmit(string code)
        {
            State.SetOtpState(true);
            State.SetPhoneNumberAfterConfirmed("66612345");
            Server.On("POST ReCaptcha/Post", "");
            Server.On("POST Register/PostAsync", new GenericResponse<object> { IsSuccess = true });
            var cut = RenderFinish(code);
            var captcha = cut.FindComponent<ReCAPTCHA>();
            // The success callback runs on the renderer's dispatcher, as the widget's JS callback
            // would.
            cut.InvokeAsync(() => captcha.Instance.CallbackOnSuccess("captcha-token"));
            return cut;
        }

        [Fact]
        public void Submit_WithoutTheTermsShowsTheirMessageAndPostsNothing()
        {
            var cut = ReadyToSubmit("KWT");

            cut.Find("#neb").Click();

            // The terms are checked before anything is posted, so not even the captcha check is
            // sent.
            Assert.Contains("Please accept the terms and conditions", cut.Markup);
            Assert.DoesNotContain(Server.Called, r => r.StartsWith("POST"));
        }

        [Fact]
        public void Submit_AnIncompleteRegistrationPostsNothing()
        {
            // A null Iban fails [Required], so the page must stop before any POST.
            State.RegisterModel.Iban = null;
            var cut = ReadyToSubmit("KWT");
            cut.Find("#terms-chkBox").Change(true);

            cut.Find("#neb").Click();

            Assert.DoesNotContain(Server.Called, r => r.StartsWith("POST"));
            // The button is not left disabled after a failed check.
            Assert.False(cut.Find("#neb").HasAttribute("disabled"));
        }

        [Fact]
        public void Submit_ChecksTheCaptchaThenRegistersAndGoesToDone()
        {
            var cut = ReadyToSubmit("KWT");
            cut.Find("#terms-chkBox").Change(true);

            cut.Find("#neb").Click();

            cut.WaitForAssertion(() => Assert.Equal("http://localhost/done/KWT", Navigation.Uri));
            // The captcha check comes strictly before registration.
            Assert.Equal(new[] { "POST ReCaptcha/Post", "POST Register/PostAsync" }, Server.Called.Where(r => r.StartsWith("POST")));
            // Requests[^2] is the captcha check and Requests[^1] is the registration.
            Assert.Equal("captcha-token", Body<ReCaptchaAPIArgs>(Server.Requests[^2].Body).ReCaptchaResponse);
            // The country travels in the query string, not in the body.
            Assert.Equal("?countryCode=KWT", Server.Requests[^1].Query);
            Assert.Contains("\"IsAcceptTermsAndConditions\":true", Server.Requests[^1].Body);
        }

        [Fact]
        public void Submit_RejectedCaptchaStopsBeforeRegistering()
        {
            var cut = ReadyToSubmit("KWT");
            // The route is replaced after rendering, which works because FakeServer looks routes
            // up on each request.
            Server.On("POST ReCaptcha/Post", "", HttpStatusCode.BadRequest);
            cut.Find("#terms-chkBox").Change(true);

            cut.Find("#neb").Click();

            // A rejected captcha is shown by marking the widget's border through JS.
            cut.WaitForAssertion(() => JSInterop.VerifyInvoke("methods.setReCaptchaValidationBorderError"));
            Assert.DoesNotContain(Server.Called, r => r == "POST Register/PostAsync");
            // The page stays at the start URI and does not go to done.
            Assert.Equal("http://localhost/", Navigation.Uri);
        }

        [Fact]
        public void Submit_ListsTheServersValidationErrors()
        {
            var cut = ReadyToSubmit("KWT");
            Server.On("POST Register/PostAsync", new GenericResponse<object>
            {
                IsSuccess = false,
                ValidationErrors = new List<ValidationError> { new ValidationError { Name = "Email", Error = "This email is already registered." } }
            });
            cut.Find("#terms-chkBox").Change(true);

            cut.Find("#neb").Click();

            // Each server error is listed in .summery, and the page does not navigate.
            cut.WaitForAssertion(() => Assert.Equal("This email is already registered.", cut.Find(".summery li").TextContent));
            Assert.Equal("http://localhost/", Navigation.Uri);
        }

        [Fact]
        public void Submit_ExcludedCountryRegistersWithoutAnOtp()
        {
            // The terms are accepted on the model directly, so no checkbox is changed in this
            // test.
            State.RegisterModel.IsAcceptTermsAndConditions = true;
            Server.On("POST ReCaptcha/Post", "");
            Server.On("POST Register/PostAsync", new GenericResponse<object> { IsSuccess = true });
            var cut = RenderFinish("EGY");
            // For "EGY" there is no send button and no OTP state is set.
            Assert.Empty(cut.FindAll("button.otp-btn"));
            cut.InvokeAsync(() => cut.FindComponent<ReCAPTCHA>().Instance.CallbackOnSuccess("captcha-token"));

            cut.Find("#neb").Click();

            cut.WaitForAssertion(() => Assert.Equal("http://localhost/done/EGY", Navigation.Uri));
            // The model's PhoneNumber is posted even though no OTP confirmed it.
            Assert.Contains("\"PhoneNumber\":\"66612345\"", Server.Requests[^1].Body);
        }

        /// <summary>
        /// Runs every call on the caller's thread, as WebAssembly's single-threaded dispatcher does.
        /// </summary>
        private sealed class SingleThreadDispatcher : Dispatcher
        {
            /// <summary>
            /// This always returns true, so calls from timer and Task.Run threads run directly and
            /// are never rejected.
            /// </summary>
            public override bool CheckAccess() => true;

            /// <summary>
            /// The action is wrapped so every overload shares the catch below.
            /// </summary>
            public override Task InvokeAsync(Action workItem) => InvokeAsync(() => { workItem(); return Task.CompletedTask; });

            public override Task InvokeAsync(Func<Task> workItem)
            {
                // The work item runs synchronously, and a throw becomes a faulted Task instead of
                // escaping to the caller.
                try { return workItem(); }
                catch (Exception e) { return Task.FromException(e); }
            }

            /// <summary>
            /// workItem runs inside the lambda, so its exceptions reach the catch of the overload
            /// it calls.
            /// </summary>
            public override Task<TResult> InvokeAsync<TResult>(Func<TResult> workItem) => InvokeAsync(() => Task.FromResult(workItem()));

            public override Task<TResult> InvokeAsync<TResult>(Func<Task<TResult>> workItem)
            {
                try { return workItem(); }
                catch (Exception e) { return Task.FromException<TResult>(e); }
            }
        }
    }
}
