/*
 * Checks the client's static validation helpers and the page-scoped EditContext check directly,
 * without rendering any component. The IBAN and password cases fix the helper's result for each
 * single input. The IsValid cases wrap a RegisterVm in an EditContext with data-annotation
 * validation and ask whether the fields of one named registration page pass.
 */
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Helpers;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace CALRIRO.Registration.Web.Client.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Changing only the final digit turns the valid IBAN invalid. The lowercase and
        /// space-separated forms must still pass, so the helper has to ignore case and spaces
        /// before the mod-97 check. A three-character input must fail.
        /// </summary>
        [Theory]
        [InlineData("GB82WEST12345698765432", true)]
        [InlineData("GB82WEST12345698765433", false)]
        [InlineData("gb82west12345698765432", true)]
        [InlineData("GB8", false)]
        [InlineData("GB82 WEST 1234 5698 7654 32", true)]
        public void IsIbanValid_ChecksTheMod97Rule(string iban, bool valid)
        {
            Assert.Equal(valid, Helper.IsIbanValid(iban));
        }

        [Theory]
        [InlineData("abcdef1@", "upper")]
        [InlineData("ABCDEF1@", "lower")]
        [InlineData("Abcdefg@", "digit")]
        [InlineData("Abcdefg1", "special")]
        [InlineData("Abcd1@", "length")]
        public void ValidatePassword_FlagsTheOneRuleThatFails(string password, string failing)
        {
            var flag = Helper.ValidatePassword(password);

            Assert.Equal(failing != "upper", flag.HasUpperCaseLetter);
            Assert.Equal(failing != "lower", flag.HasLowerCaseLetter);
            Assert.Equal(failing != "digit", flag.HasDecimalDigit);
            Assert.Equal(failing != "special", flag.HasSpecialLetter);
            Assert.Equal(failing != "length", flag.MeetsLengthRequirements);
        }

        [Fact]
        public void ValidatePassword_ThrowsOnBlank()
        {
            // A whitespace-only password has to throw instead of returning flags; ThrowsAny
            // accepts any exception type.
            Assert.ThrowsAny<Exception>(() => Helper.ValidatePassword(" "));
        }

        /// <summary>
        /// The empty service provider means any validator that asks for a service gets nothing
        /// back.
        /// </summary>
        private static EditContext Validated(RegisterVm model)
        {
            var context = new EditContext(model);
            context.EnableDataAnnotationsValidation(new ServiceCollection().BuildServiceProvider());
            return context;
        }

        [Fact]
        public void IsValid_JudgesOnlyTheFieldsOfTheNamedPage()
        {
            // Only the business-info fields are filled, so that page passes while the bank and
            // login pages, whose required fields are empty, fail.
            var context = Validated(new RegisterVm { BrandNameEn = "Shop", BrandNameAr = "متجر", WorkPhoneNumber = "55512345" });

            Assert.True(context.IsValid("businessinfo"));
            Assert.False(context.IsValid("bankDetails"));
            Assert.False(context.IsValid("loginInfo"));
            // Page names are matched case-sensitively: "BusinessInfo" fails although
            // "businessinfo" passes.
            Assert.False(context.IsValid("BusinessInfo"));
        }

        [Fact]
        public void IsValid_FailsOnABadEmailOfThePage()
        {
            // An email that fails format validation fails the page even when every required field
            // is present.
            var context = Validated(new RegisterVm { BrandNameEn = "Shop", BrandNameAr = "متجر", WorkPhoneNumber = "55512345", WorkEmail = "not-an-email" });

            Assert.False(context.IsValid("businessinfo"));
        }
    }
}
