/*
 * A single server error: Name is the field, and Error is the message the finish page lists.
 */
namespace CALRIRO.Registration.Models.Dto
{
    public class ValidationError
    {
        public string Name { get; set; }
        public string Error { get; set; }
    }
}
