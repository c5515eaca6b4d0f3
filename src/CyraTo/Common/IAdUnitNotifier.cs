/*
 * Two-way ad callback contract: each On method takes the network and ad unit index as ints, and
 * each event carries EventParamsAd with a matching name. The reward callback also passes a key and
 * value pair.
 */
using System;

namespace CyraTo.Common
{
	public interface IAdUnitNotifier
	{
		event EventHandler<EventParamsAd> AdLoaded;

		event EventHandler<EventParamsAd> AdFailedToLoad;

		event EventHandler<EventParamsAd> AdShowing;

		event EventHandler<EventParamsAd> AdShowError;

		event EventHandler<EventParamsAd> AdClosed;

		event EventHandler<EventParamsAd> AdLeavingApp;

		event EventHandler<EventParamsAd> AdStarted;

		event EventHandler<EventParamsAd> AdRewarded;

		void OnAdLoaded(int _network, int _adUnitIndex);

		void OnAdFailedToLoad(int _network, int _adUnitIndex);

		void OnAdShowing(int _network, int _adUnitIndex);

		void OnAdShowError(int _network, int _adUnitIndex);

		void OnAdClosed(int _network, int _adUnitIndex);

		void OnAdLeavingApp(int _network, int _adUnitIndex);

		void OnAdStarted(int _network, int _adUnitIndex);

		void OnAdRewarded(int _network, int _adUnitIndex, string _keyAdmob, string _valueAdmob);

		/// <summary>
		/// Unlike the other On methods, this one has no matching event declared in this interface.
		/// </summary>
		void OnBannerHeight(int _height);
	}
}
