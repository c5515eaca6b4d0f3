/*
 * Ad networks an ad unit can belong to, numbered zero to six in declared order.
 */
namespace CyraTo.Common
{
	public enum AdUnitNetwork
	{
		admob,
		yovoads,
		mobvista,
		unity,
		facebook,
		chartboost,
		vungle
	}
}
