/*
 * Answer from Register/CheckAccount. True once the transaction is approved, which enables the
 * finish button.
 */
namespace CALRIRO.Registration.Models.Dto.Nafath
{
    public class CheckAccountResponse
    {
        public bool IsSuccess { get; set; }
    }
}
