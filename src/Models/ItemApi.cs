/*
 * A numeric value paired with the text that displays it.
 */
namespace CALRIRO.Registration.Models.Dto
{
    public class ItemApi
    {
        public int Value { get; set; }
        public string Text { get; set; }
    }
}
