/*
 * Defines four named constants whose implicit integer values run from zero to three in declaration
 * order.
 */
namespace SeldaZo
{
	internal enum DockingPaneLoader
	{
		firstFont,
		categoryMap,
		fontInstance,
		childNode
	}
}
