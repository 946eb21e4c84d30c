/*
 * A numeric result code and its message for an OTP confirmation.
 */
namespace CALRIRO.Registration.Models.Dto.TCC
{
    public class ConfirmOtpResponse
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
