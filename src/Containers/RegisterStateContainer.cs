/*
 * Shared state for the registration wizard: the RegisterVm being filled in, validity flags, Nafath
 * authorization display and countdown, phone confirmation results and server validation errors.
 * Each Set method assigns one value and raises OnChange so subscribed components re-render, while
 * the public property setters change values without notifying. StartNafathAuthorizationTimer runs
 * a one-second countdown on TimeLeftForNafathAuthorization, raising OnChange on each tick, and
 * stops early once PersonId differs from OriginalPersonId. When the countdown ends, the timer
 * display flag is switched off and RandomNumber is cleared.
 */
using CALRIRO.Registration.Models.Dto;
using CALRIRO.Registration.Models.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CALRIRO.Registration.Web.Client.Containers
{
    public class RegisterStateContainer
    {
        public RegisterVm RegisterModel { get; private set; } = new RegisterVm();
        public bool IsValid { get; private set; } = false;
        public bool IsValidOtp { get; private set; } = false;
        public string TransactionId { get; set; }
        public bool IsAuthorziedAccount { get; set; } = false;
        public string Tcn { get; set; }
        public string PersonId { get; set; } = string.Empty;
        public string AuthorizedPersonId { get; set; } = string.Empty;
        public string OriginalPersonId { get; set; } = string.Empty;
        public bool DisplayNafathAuthorizationSection { get; set; } = true;
        public bool IscheckedTerms { get; set; } = false;
        public bool DisplayNafathAuthorizationTimer { get; set; } = false;
        public bool DisplayNafathThreeMintuesCheck { get; set; } = false;
        public TimeSpan TimeLeftForNafathAuthorization { get; set; } = TimeSpan.Zero;
        public string FinishTime { get; set; }
        public int RemainingSeconds { get; set; } = 0;
        public string CachedPhoneNumber { get; set; }
        public int PhoneCountryId { get; set; }
        /// <summary>
        /// Nullable, so null means not yet decided, apart from true or false; SetTimerIsExpired can
        /// only set true or false.
        /// </summary>
        public bool? TimerIsExpired { get; set; } = null;
        public TimeSpan LastTimeLeft { get; set; } = TimeSpan.Zero;
        /// <summary>
        /// Null until SetPhoneNumberIsConfirmed runs, which lets callers tell "not checked" apart
        /// from "checked and false".
        /// </summary>
        public bool? PhoneNumberIsConfirmed { get; set; } = null;
        public bool IsConfirmedSaudiVendor { get; set; } = false;
        public bool IsMatchedPhoneNumberSaudiVendor { get; set; } = false;
        public string PhoneNumberAfterConfirmed { get; set; }
        public string PhoneNumber { get; set; }
        public int CategoryId { get; set; } = 0;
        public string RandomNumber { get; set; }
        /// <summary>
        /// Starts as an empty list; SetErrors replaces the reference with whatever list is passed,
        /// including null.
        /// </summary>
        public List<ValidationError> ServerErrors { get; private set; } = new List<ValidationError>();

        public event Action OnChange;

        public void SetModel(RegisterVm model)
        {
            RegisterModel = model;

            NotifyStateChanged();
        }

        public void SetModelState(bool isValid)
        {
            IsValid = isValid;

            NotifyStateChanged();
        }

        public void SetDisplayNafathAuthorizationSection(bool displayNafathAuthorizationSection)
        {
            DisplayNafathAuthorizationSection = displayNafathAuthorizationSection;
            NotifyStateChanged();
        }

        public void SetDisplayNafathAuthorizationTimer(bool displayNafathAuthorizationTimer)
        {
            DisplayNafathAuthorizationTimer = displayNafathAuthorizationTimer;
            NotifyStateChanged();
        }

        public void SetOtpState(bool isValidOtp)
        {
            IsValidOtp = isValidOtp;
            NotifyStateChanged();
        }

        public void SetTransactionId(string transactionId)
        {
            TransactionId = transactionId;
            NotifyStateChanged();
        }

        public void SetErrors(List<ValidationError> serverErrors)
        {
            ServerErrors = serverErrors;
            NotifyStateChanged();
        }

        public void SetPersonId(string personId)
        {
            PersonId = personId;
            NotifyStateChanged();
        }

        public void SetTcn(string tcn)
        {
            Tcn = tcn;
            NotifyStateChanged();
        }

        public void SetIscheckedTerms(bool isChecked)
        {
            IscheckedTerms = isChecked;
            NotifyStateChanged();
        }

        public void SetRemainingSeconds(int remainingSeconds)
        {
            RemainingSeconds = remainingSeconds;
            NotifyStateChanged();
        }

        public void SetPhoneNumber(string cachedPhoneNumber)
        {
            CachedPhoneNumber = cachedPhoneNumber;
            NotifyStateChanged();
        }

        public void SetPhoneCountryId(int phoneCountryId)
        {
            PhoneCountryId = phoneCountryId;
            NotifyStateChanged();
        }

        public void SetTimerIsExpired(bool timerIsExpired)
        {
            TimerIsExpired = timerIsExpired;
            NotifyStateChanged();
        }

        public void SetFinishTime()
        {
            // "HH" is the 24-hour clock and "tt" appends the AM/PM designator of the current
            // culture, so 2:05:09 in the afternoon prints as 14:05:09 PM.
            FinishTime = DateTime.Now.ToString("HH:mm:ss tt");
            NotifyStateChanged();
        }

        public string GetCurrentTime()
        {
            return DateTime.Now.ToString("HH:mm:ss tt");
        }

        public void SetLastTimeLeft(TimeSpan lastTimeLeft)
        {
            LastTimeLeft = lastTimeLeft;
            NotifyStateChanged();
        }

        public void SetPhoneNumberIsConfirmed(bool isConfirmed)
        {
            PhoneNumberIsConfirmed = isConfirmed;
            NotifyStateChanged();
        }

        public void SetPhoneNumberAfterConfirmed(string confirmedPhoneNumber)
        {
            PhoneNumberAfterConfirmed = confirmedPhoneNumber;
            NotifyStateChanged();
        }

        public void SetIsConfirmedSaudiVendor(bool isConfirmed)
        {
            IsConfirmedSaudiVendor = isConfirmed;
            NotifyStateChanged();
        }

        public void SetIsMatchedPhoneNumberSaudiVendor(bool isMatched)
        {
            IsMatchedPhoneNumberSaudiVendor = isMatched;
            NotifyStateChanged();
        }

        public void SetCategoryId(int categoryId)
        {
            CategoryId = categoryId;
            NotifyStateChanged();
        }

        public async Task StartNafathAuthorizationTimer(TimeSpan duration)
        {
            // Rebuilt from Hours, Minutes and Seconds only, so days and fractions of a second are
            // dropped; e.g. 1.00:03:00.5 becomes 00:03:00.
            TimeLeftForNafathAuthorization = new TimeSpan(duration.Hours, duration.Minutes, duration.Seconds);
            SetDisplayNafathAuthorizationTimer(true);
            NotifyStateChanged();
            // One second passes here and another inside the loop before the first decrement, so
            // the first tick lands about two seconds after the start.
            await Task.Delay(1000);
            await NafathAuthorizationTimer();
        }

        private async Task NafathAuthorizationTimer()
        {
            // Counts down in whole seconds, so a three-minute duration takes 180 passes; the
            // caller's awaited Task finishes only when the countdown ends.
            while (TimeLeftForNafathAuthorization > TimeSpan.Zero)
            {
                // A change of PersonId away from OriginalPersonId ends the countdown early; the
                // check runs before each delay, so a change is noticed within about one second.
                if (PersonId != OriginalPersonId)
                {
                    break;
                }

                await Task.Delay(1000);
                TimeLeftForNafathAuthorization -= new TimeSpan(0, 0, 1);
                NotifyStateChanged();
            }

            // Reached both on expiry and on early exit, so either way the timer is hidden and
            // RandomNumber is cleared.
            await AfterTimeForNafathAuthorization();
            NotifyStateChanged();
        }

        private async Task AfterTimeForNafathAuthorization()
        {
            // This setter raises OnChange by itself, so subscribers get several notifications in a
            // row at the end of the countdown.
            SetDisplayNafathAuthorizationTimer(false);
            RandomNumber = "";
            NotifyStateChanged();
            await Task.CompletedTask;
        }
        public void NotifyStateChanged() => OnChange?.Invoke();
    }
}
