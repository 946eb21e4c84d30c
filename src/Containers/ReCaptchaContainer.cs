/*
 * Shared reCAPTCHA state: whether the check passed, a response value, a server-verification flag
 * and whether the post button is disabled. Every update raises OnChange so subscribed components
 * re-render. DisablePostButton is recomputed by SetModel, OnSuccess and OnExpired, but
 * SetValidreCaptcha changes only the validity flag and leaves the button as it was.
 */
using CALRIRO.Registration.Web.Client.Components;
using System;

namespace CALRIRO.Registration.Web.Client.Containers
{
    public class ReCaptchaContainer
    {
        public bool ValidreCaptcha { get; private set; }
        public string Response { get; private set; }
        public bool ServerVerification { get; private set; }
        public bool DisablePostButton { get; set; }
        public ReCAPTCHA reCAPTCHAComponent { get; set; }

        public event Action OnChange;

        public void SetModel(bool validreCaptcha, string response, bool serverVerification)
        {
            ValidreCaptcha = validreCaptcha;
            Response = response;
            ServerVerification = serverVerification;
            // The button stays disabled when the captcha is invalid or server verification is set;
            // e.g. valid=true, server=false enables it, and valid=true, server=true keeps it
            // disabled.
            DisablePostButton = !ValidreCaptcha || ServerVerification;

            NotifyStateChanged();
        }

        public void SetValidreCaptcha(bool validreCaptcha)
        {
            ValidreCaptcha = validreCaptcha;

            NotifyStateChanged();
        }

        public void NotifyStateChanged() => OnChange?.Invoke();

        public void OnSuccess()
        {
            ValidreCaptcha = true;
            // Response is emptied on both success and expiry, so it holds a value only after
            // SetModel.
            Response = "";
            DisablePostButton = !ValidreCaptcha;
            NotifyStateChanged();
        }

        public void OnExpired()
        {
            ValidreCaptcha = false;
            Response = "";
            DisablePostButton = !ValidreCaptcha;
            NotifyStateChanged();
        }
    }
}
