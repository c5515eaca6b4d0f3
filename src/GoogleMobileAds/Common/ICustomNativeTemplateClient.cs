/*
 * Access to a loaded custom native template ad: keyed asset lookups, plus click and impression
 * reporting.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
