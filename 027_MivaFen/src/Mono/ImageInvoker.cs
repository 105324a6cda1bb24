/*
 * Five values numbered 0 through 4 by declaration order.
 */
using MivaFen;

namespace MivaFen.Mono
{
	internal enum ImageInvoker
	{
		rootPath,
        captionCollection,
		addressHeader,
		lockHandle,
		nextWrapper
	}
}
