/*
 * A portal, named in English and in Arabic, for the country given by CountryIsoCode.
 */
namespace CALRIRO.Registration.Models.ViewModels
{
    public class PortalVm
    {
        public string CountryIsoCode { get; set; }
        public string NameEn { get; set; }
        public string NameAr { get; set; }
    }
}
