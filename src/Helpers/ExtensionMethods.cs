/*
 * Adds an IsValid extension on a Blazor EditContext. It validates the whole model but judges
 * success only by the messages on the fields that belong to one named wizard page, so errors on
 * fields of other pages do not block the current page.
 */
using Microsoft.AspNetCore.Components.Forms;
using System.Collections.Generic;
using System.Linq;

namespace CALRIRO.Registration.Web.Client.Helpers
{
    internal static class ExtensionMethods
    {
        public static bool IsValid(this EditContext editContext, string page)
        {
            // A null or empty page returns false before validation runs, so no messages are
            // produced for it.
            if (string.IsNullOrEmpty(page))
                return false;

            // Validate refreshes messages for every field; fields are then looked up by string
            // name, so these names must match the model's property names exactly or their errors
            // are silently missed.
            editContext.Validate();

            List<string> messages = new List<string>();

            // Page names are compared case-sensitively; any unknown page still runs validation and
            // then falls through to false.
            if (page == "businessinfo")
            {
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "BrandNameEn")));
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "BrandNameAr")));
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "WorkPhoneNumber")));
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "WorkEmail")));
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "CompanyName")));

                if (!messages.Any())
                    return true;
            }
            else if (page == "bankDetails")
            {
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "AccountHolderName")));
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "AccountNumber")));
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "Iban")));

                // Passes only when none of the three bank fields has a message.
                if (!messages.Any())
                    return true;
            }
            else if (page == "loginInfo")
            {
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "FullName")));
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "Email")));
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "Password")));
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "ConfirmPassword")));
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "PhoneNumber")));
                messages.AddRange(editContext.GetValidationMessages(new FieldIdentifier(editContext.Model, "NationalId")));

                // Login info has the most fields; a mismatch on ConfirmPassword or PhoneNumber
                // blocks this page like any other field error.
                if (!messages.Any())
                    return true;
            }

            return false;
        }
    }
}
