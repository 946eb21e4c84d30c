/*
 * Carries a one-time code together with Tcn and the mobile number and person id it belongs to.
 */
namespace CALRIRO.Registration.Models.Dto.TCC
{
    public class ConfirmOtpData
    {
        public string Tcn { get; set; }
        public string Otp { get; set; }
        public string MobileNumber { get; set; }
        public string PersonId { get; set; }
    }
}
