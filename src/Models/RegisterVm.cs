/*
 * Data annotations mark the rules each field must meet, and each wizard step checks its own group
 * of fields. The finish page posts nothing while a [Required] field such as Iban is empty.
 */
using System.ComponentModel.DataAnnotations;
using CALRIRO.Registration.Models.Enums;

namespace CALRIRO.Registration.Models.ViewModels
{
    /// <summary>
    /// The registration filled in across the wizard steps and posted to Register/PostAsync.
    /// </summary>
    public class RegisterVm
    {
        public Enumeration.BusinessType BusinessType { get; set; }
        public string CompanyName { get; set; }
        [Required]
        public string BrandNameEn { get; set; }
        [Required]
        public string BrandNameAr { get; set; }
        public int WorkPhoneCountryId { get; set; }
        [Required]
        public string WorkPhoneNumber { get; set; }
        /// <summary>
        /// [EmailAddress] without [Required] accepts a null work email but rejects a malformed one.
        /// </summary>
        [EmailAddress]
        public string WorkEmail { get; set; }
        public int CategoryId { get; set; }
        [Required]
        public string AccountHolderName { get; set; }
        [Required]
        public string AccountNumber { get; set; }
        [Required]
        public string Iban { get; set; }
        [Required]
        public string FullName { get; set; }
        [Required]
        [EmailAddress]
        public string Email { get; set; }
        [Required]
        public string Password { get; set; }
        /// <summary>
        /// ConfirmPassword must equal Password; a mismatch is reported on ConfirmPassword.
        /// </summary>
        [Compare(nameof(Password))]
        public string ConfirmPassword { get; set; }
        public int PhoneCountryId { get; set; }
        [Required]
        public string PhoneNumber { get; set; }
        /// <summary>
        /// NationalId is not [Required] because LoginInfo demands it only when Code is "SAU".
        /// </summary>
        public string NationalId { get; set; }
        /// <summary>
        /// Finish requires this to be true before it posts anything, and the posted body carries it
        /// as "IsAcceptTermsAndConditions":true.
        /// </summary>
        public bool IsAcceptTermsAndConditions { get; set; }
    }
}
