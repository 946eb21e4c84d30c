/*
 * Holds an OTP code with its mobile number and a timestamp, plus a counter, and raises OnChange
 * after each update so listening components can refresh.
 */
using System;

namespace CALRIRO.Registration.Web.Client.Containers
{
    public class OtpStateContainer
    {
        public string OTPCode { get; private set; } = "";
        public string MobileWithCountryCode { get; private set; } = "";
        public DateTime LastTime { get; private set; } = DateTime.Now;
        public int Count { get; private set; }

        public event Action OnChange;

        public void SetModel(string otpCode, string mobileWithCountryCode, DateTime lastTime, int count)
        {
            OTPCode = otpCode;
            MobileWithCountryCode = mobileWithCountryCode;
            LastTime = lastTime;
            NotifyStateChanged();
        }

        public void IncrementOtpCount()
        {
            // Count starts at 0 and grows by one per call; SetModel leaves it untouched.
            Count++;
            NotifyStateChanged();
        }

        public void NotifyStateChanged() => OnChange?.Invoke();
    }
}
