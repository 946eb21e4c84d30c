/*
 * Body of Register/SendOtpAsync and Register/ValidateOtp. It holds the full mobile number such as
 * "+96566612345", the country such as "KWT", the token from encryptText and the typed code.
 */
namespace CALRIRO.Registration.Web.Shared.Models
{
    public class OtpModel
    {
        public string CountryIsoCode { get; set; }
        public string MobileWithCountryCode { get; set; }
        public string OtpToken { get; set; }
        public string Otp { get; set; }
    }
}
