/*
 * Kinds of ad unit, with implicit values zero through three in declared order.
 */
namespace CyraTo.Common
{
	public enum AdUnitType
	{
		banner,
		interstitial,
		reward,
		native
	}
}
