/*
 * Body of ReCaptcha/Post: the token the reCAPTCHA widget returned, which is checked before
 * Register/PostAsync.
 */
namespace CALRIRO.Registration.Web.Shared.Models
{
    public class ReCaptchaAPIArgs
    {
        public string ReCaptchaResponse { get; set; }
    }
}
