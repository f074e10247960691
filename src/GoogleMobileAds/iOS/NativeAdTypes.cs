/*
 * Three flags, one per native format: custom template, app install and content.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using GoogleMobileAds.iOS;

namespace GoogleMobileAds.iOS
{
    public struct NativeAdTypes
    {
        public bool customTemplateAd;
        public bool appInstallAd;
        public bool contentAd;
    }
}
