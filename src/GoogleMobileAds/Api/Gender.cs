/*
 * Gender values; Unknown comes first, so it is the enum's default.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }
}
