/*
 * Five enum members whose values run from 0 to 4 in declaration order.
 */
namespace MivaFen.Render.Win
{
	internal enum DeviceDesigner
	{
		userDataCollection,
		urlDisposed,
		valuesAvailable,
		captionSet,
		parentWrapper,
	}
}
