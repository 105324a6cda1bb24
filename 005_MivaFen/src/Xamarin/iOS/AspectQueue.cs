/*
 * Six-bit flag set in which sessionCount is zero, so it can mean none.
 */
namespace MivaFen.Xamarin.iOS
{
	using System;

	[Flags]
	internal enum AspectQueue
	{
		sessionCount = 0x0000,
		activePath = 0x0001,
		filterInitialized = 0x0002,
		parentQuery = 0x0004,
		optionsCollection = 0x0008,
		parentFilter = 0x0010,
		logToken = 0x0020,
		/// <summary>
		/// Unions every other nonzero member: 0x01|0x02|0x04|0x08|0x10|0x20 gives 0x3F.
		/// </summary>
		urlSet = filterInitialized | optionsCollection | logToken | parentQuery | parentFilter | activePath,
	}
}
