/*
 * Result of Register/PostAsync: either success, or the server's field errors, which the finish
 * page lists.
 */
using System.Collections.Generic;

namespace CALRIRO.Registration.Models.Dto
{
    public class GenericResponse<T>
    {
        public bool IsSuccess { get; set; }
        public List<ValidationError> ValidationErrors { get; set; }
    }
}
