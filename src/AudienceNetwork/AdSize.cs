/*
 * Audience Network banner and rectangle sizes, of which Ads uses BANNER_HEIGHT_50.
 */
namespace AudienceNetwork {
    public enum AdSize {
        BANNER_HEIGHT_50 = 0,
        BANNER_HEIGHT_90 = 1,
        RECTANGLE_HEIGHT_250 = 2,
    }
}
