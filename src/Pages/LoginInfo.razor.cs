using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Containers;
using CALRIRO.Registration.Web.Client.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.Linq;

namespace CALRIRO.Registration.Web.Client.Pages
{
    /// <summary>
    /// Sign-up step for the user who logs in: name, email, password, mobile and, for "SAU", the
    /// national id that the national identity app approves on the finish page.
    /// </summary>
    public partial class LoginInfo : ComponentBase
    {
        [Parameter] public string Code { get; set; }
        [Parameter] public string Type { get; set; }
        [Inject] private IStringLocalizer<App> Localizer { get; set; }
        [Inject] private NavigationManager Navigation { get; set; }
        [Inject] private RegisterStateContainer StateContainer { get; set; }
        public RegisterVm Model { get; set; }
        private EditContext _editContext;
        private bool _isCorporate => Type == "corporateBusiness";
        private bool _nationalIdRequired;

        protected override void OnInitialized()
        {
            if (!Helper.IsBusineesTypeValid(Type))
            {
                Navigation.NavigateTo("/notfound", true);
            }
            Model = StateContainer.RegisterModel;
            _editContext = new EditContext(Model);
        }

        /// <summary>
        /// The five rules of Helper.ValidatePassword with the resource key that names each; a blank
        /// password meets none.
        /// </summary>
        private IEnumerable<(bool Holds, string Key)> PasswordRules()
        {
            var flag = string.IsNullOrWhiteSpace(Model.Password) ? new ValidationMessageFlag() : Helper.ValidatePassword(Model.Password);
            return new[]
            {
                (flag.MeetsLengthRequirements, "PasswordIsContain8Letter"),
                (flag.HasUpperCaseLetter, "PasswordIsContainUpperLetter"),
                (flag.HasLowerCaseLetter, "PasswordIsContainLowerLetter"),
                (flag.HasDecimalDigit, "PasswordIsContainNumbers"),
                (flag.HasSpecialLetter, "PasswordIsContainSpecialCharacter")
            };
        }

        public void NextBackAction(string action)
        {
            if (action == "back")
            {
                Navigation.NavigateTo("/bankDetails/" + Code + "/" + Type, false);
                return;
            }
            _nationalIdRequired = Code == "SAU" && string.IsNullOrWhiteSpace(Model.NationalId);
            if (!_editContext.IsValid("loginInfo") || !PasswordRules().All(r => r.Holds) || _nationalIdRequired)
            {
                return;
            }
            if (Code == "SAU")
            {
                StateContainer.SetPersonId(Model.NationalId);
            }
            // Finish sends this number for "SAU", where no OTP confirms the mobile.
            StateContainer.PhoneNumber = Model.PhoneNumber;
            Navigation.NavigateTo("/finish/" + Code + "/" + Type, false);
        }
    }
}
