/*
 * Answer from Register/Authorize: the number to choose and the transaction id. When both are
 * empty, the finish page shows that a request is still pending.
 */
namespace CALRIRO.Registration.Models.Dto.Nafath
{
    public class AuthSuccessResponse
    {
        public string Random { get; set; }
        public string TransId { get; set; }
    }
}
