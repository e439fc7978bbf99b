namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender value to be used with the <see cref="GoogleMobileAds.Api.AdRequest"/> class.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown comes first, so an unset Gender defaults to it.
        /// </summary>
        Unknown,

        Male,

        Female
    }
}
