/*
 * Body of Register/CheckAccount, which asks whether the person with PersonalId approved the
 * transaction.
 */
namespace CALRIRO.Registration.Models.Dto.Nafath
{
    public class CheckAccountRequest
    {
        public string TransactionId { get; set; }
        public string PersonalId { get; set; }
    }
}
