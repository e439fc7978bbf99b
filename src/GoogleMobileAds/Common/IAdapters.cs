/*
 * Defines the interfaces the ads code works through. An ad loader client starts a load and raises
 * an event when the load fails or when a custom native template ad arrives. A custom template
 * client exposes that ad's template id and its assets, and reports clicks and impressions.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{

    public interface IAdLoaderClient
    {
#pragma warning disable 0067
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
#pragma warning restore 0067

        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }

    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        /// <summary>
        /// Image and text assets are looked up by name; GetAvailableAssetNames lists the names this
        /// ad has.
        /// </summary>
        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
