/*
 * Four values, rootPath through lockHandle, numbered 0 to 3 by declaration order.
 */
using MivaFen;

namespace MivaFen.Mono
{
	internal enum DeviceFactory
	{
		rootPath,
		captionCollection,
		addressHeader,
		lockHandle
	}
}
