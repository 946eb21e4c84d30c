namespace CALRIRO.Registration.Models.Models
{
    /// <summary>
    /// The user that Register/PostAsync creates; the client reads none of its members.
    /// </summary>
    public class SystemUser
    {
    }
}
