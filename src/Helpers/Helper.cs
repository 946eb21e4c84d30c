/*
 * Static validation helpers for the registration client: a check that a business type is one of
 * two allowed values, an IBAN checksum test, and a password rule check that reports each rule
 * separately through ValidationMessageFlag so the UI can show which rules are met.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace CALRIRO.Registration.Web.Client.Helpers
{
    internal static class Helper
    {
        internal static bool IsBusineesTypeValid(string busineesType)
        {
            // Only the exact, case-sensitive values "homeBusiness" and "corporateBusiness" pass;
            // null or any other string gives false.
            return busineesType switch
            {
                "homeBusiness" => true,
                "corporateBusiness" => true,
                _ => false,
            };
        }

        public static bool IsIbanValid(string iban)
        {
            if (string.IsNullOrEmpty(iban))
            {
                return false;
            }
            // Spaces are removed before the length check, so "GB 8" counts as three characters and
            // fails.
            iban = iban.Replace(" ", string.Empty);
            if (iban.Length < 4)
            {
                return false;
            }
            iban = iban.ToUpper();
            if (Regex.IsMatch(iban, "^[a-zA-Z0-9]*$"))
            {
                // Follows the standard mod-97 IBAN check: the first four characters (country code
                // and check digits) move to the end before the numeric conversion.
                string rearrangedIban = iban.Substring(4, iban.Length - 4) + iban.Substring(0, 4);

                // Convert Char to numeric
                var sb = new StringBuilder();
                foreach (var x in rearrangedIban)
                {
                    int value;
                    if (Char.IsLetter(x))
                    {
                        // 'A' is code 65, so A becomes 10, B becomes 11 and Z becomes 35; each
                        // letter turns into two digits in the numeric string.
                        value = x - 55;
                    }
                    else
                    {
                        value = int.Parse(x.ToString());
                    }
                    sb.Append(value);
                }

                var numericIban = sb.ToString();
                // The remainder is folded one digit at a time and kept below 97, so a numeric
                // string of 30 or more digits never overflows an int; e.g. digits 1, 2, 3 give 1,
                // then 12, then 123 % 97 = 26.
                var remainder = int.Parse(numericIban.Substring(0, 1));
                // Fold in the remaining digits
                for (var i = 1; i < numericIban.Length; i++)
                {
                    var digit = int.Parse(numericIban.Substring(i, 1));
                    remainder *= 10;
                    remainder = remainder + digit;
                    remainder %= 97;
                }
                // A correct IBAN always leaves a remainder of exactly 1 under this check.
                return remainder == 1;
            }

            return false;
        }

        public static ValidationMessageFlag ValidatePassword(string password)
        {
            // Empty or whitespace input throws instead of returning all-false flags, so callers
            // must check for it first or catch the exception.
            if (string.IsNullOrWhiteSpace(password))
                throw new Exception("Password should not be empty");

            var hasNumber = new Regex(@"[0-9]+");
            var hasUpperChar = new Regex(@"[A-Z]+");
            // The pattern is unanchored, so any password of at least 8 characters matches, even
            // one longer than 100.
            var hasMinimum8Chars = new Regex(@".{8,100}");
            var hasLowerChar = new Regex(@"[a-z]+");
            // The hyphen sits last in the brackets, so it counts as a literal character; the
            // allowed special characters are @ # $ % ^ & * _ and -.
            var hasSpecialChar = new Regex(@"[@#$%^&*_-]");

            ValidationMessageFlag messageFlag = new ValidationMessageFlag();

            if (hasMinimum8Chars.IsMatch(password))
                messageFlag.MeetsLengthRequirements = true;

            if (hasUpperChar.IsMatch(password))
                messageFlag.HasUpperCaseLetter = true;

            if (hasLowerChar.IsMatch(password))
                messageFlag.HasLowerCaseLetter = true;

            if (hasNumber.IsMatch(password))
                messageFlag.HasDecimalDigit = true;

            if (hasSpecialChar.IsMatch(password))
                messageFlag.HasSpecialLetter = true;

            return messageFlag;
        }
    }

    /// <summary>
    /// All flags default to false and are set to true only when the matching rule passes.
    /// </summary>
    public class ValidationMessageFlag
    {
        public bool HasUpperCaseLetter { get; set; }
        public bool HasLowerCaseLetter { get; set; }
        public bool HasDecimalDigit { get; set; }
        public bool HasSpecialLetter { get; set; }
        public bool MeetsLengthRequirements { get; set; }
    }
}
