/*
 * The two kinds a registration can take: an individual or a corporate business.
 */
namespace CALRIRO.Registration.Models.Enums
{
    public static class Enumeration
    {
        public enum BusinessType
        {
            Individual,
            CorporateBusiness
        }
    }
}
