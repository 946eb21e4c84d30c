namespace CALRIRO.Registration.Models.ViewModels
{
    /// <summary>
    /// A phone country; CountryCode is the dial code, such as "+965".
    /// </summary>
    public class CountryVm
    {
        public int CountryId { get; set; }
        public string CountryCode { get; set; }
        public string IsoCode { get; set; }
        public string CountryEn { get; set; }
        public string CountryAr { get; set; }
    }
}
