/*
 * Static holder of integer constants, some equal, some negative, and two derived at compile time.
 */
using System;

namespace MivaFen.Win
{
    internal static class DeviceHelper
    {
		internal const Int32 lastFont = 15;
		internal const Int32 lastPath = 15;
		internal const Int32 wrapperCount = 0;
		internal const Int32 propStoreHeader = 1;
		internal const Int32 handlerHandle = 2;
		internal const Int32 wrapperMap = -2;
		internal const Int32 rootUrl = -3;
		internal const Int32 urlHandle = -5;
		/// <summary>
		/// Int16.MaxValue is 32767; integer division by 2 gives 16383, plus 1 is 16384.
		/// </summary>
		internal const Int32 previousNode = Int16.MaxValue / 2 + 1;
		/// <summary>
		/// Shifting 1 left by 10 bits gives 1024.
		/// </summary>
		internal const Int32 handlerInstance = 1 << 10;
    }
}
