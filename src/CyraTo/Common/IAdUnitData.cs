/*
 * Source of ad unit settings per network and format; array getters allow several units per format,
 * and the others return one string.
 */
namespace CyraTo.Common
{
	public interface IAdUnitData
	{
		string[] GetAdmobBanner();

		string[] GetAdmobInterstitial();

		string[] GetAdmobReward();

		string[] GetAdmobNative();

		string[] GetFacebookBanner();

		string[] GetFacebookInterstitial();

		string GetUnityAdsStore();

		string GetChartboostIdApp();

		string GetChartboostSignature();

		string GetStoreIdentifier();
	}
}
