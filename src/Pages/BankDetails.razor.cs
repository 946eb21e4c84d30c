/*
 * Binds the registration model held by the singleton RegisterStateContainer, so values typed here
 * survive moving between steps. Back goes to business info without checking anything. Next checks
 * the "bankDetails" group and the IBAN, and only moves on to login info when both pass.
 */
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Containers;
using CALRIRO.Registration.Web.Client.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;

namespace CALRIRO.Registration.Web.Client.Pages
{
    /// <summary>
    /// Sign-up step for the bank account that receives the payments.
    /// </summary>
    public partial class BankDetails : ComponentBase
    {
        [Parameter] public string Code { get; set; }
        [Parameter] public string Type { get; set; }
        [Inject] private IStringLocalizer<App> Localizer { get; set; }
        [Inject] private NavigationManager Navigation { get; set; }
        [Inject] private RegisterStateContainer StateContainer { get; set; }
        public RegisterVm Model { get; set; }
        private EditContext _editContext;
        private bool _invalidIban;

        protected override void OnInitialized()
        {
            // An unknown Type reloads the whole app at /notfound, because forceLoad is true.
            if (!Helper.IsBusineesTypeValid(Type))
            {
                Navigation.NavigateTo("/notfound", true);
            }
            Model = StateContainer.RegisterModel;
            // The validation messages on the page and IsValid both read this context, so it must
            // wrap the same Model instance the form edits.
            _editContext = new EditContext(Model);
        }

        public void NextBackAction(string action)
        {
            if (action == "back")
            {
                Navigation.NavigateTo("/businessinfo/" + Code + "/" + Type, false);
                return;
            }
            // This is computed before the group check so that both the IBAN message and the field
            // messages appear after a single click.
            _invalidIban = !Helper.IsIbanValid(Model.Iban);
            if (!_editContext.IsValid("bankDetails") || _invalidIban)
            {
                return;
            }
            // Code and Type are carried in the URL so the next step can check them again.
            Navigation.NavigateTo("/loginInfo/" + Code + "/" + Type, false);
        }
    }
}
