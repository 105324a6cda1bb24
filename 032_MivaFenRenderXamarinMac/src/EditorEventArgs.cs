/*
 * Shared numeric constants for the renderer.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class EditorEventArgs
	{
		internal const Int32 nodePosition = -1048576;

		internal const Int32 childLog = 1048576;

		internal const Double childMessage = 2.220446049250313E-16;

		internal const Double versionDisposed = 1.4142135623730951;

		/// <summary>
		/// Other files divide this by 8 to get 4 bytes per pixel for the alpha-first surface, and
		/// by 16 to get 2 bytes per pixel for the grey-and-alpha surface.
		/// </summary>
		internal const Int32 urlCount = 32;

		internal const Single currentSyncObject = 3.1415927f;

		internal const Int32 handlerDisposed = 17;

		internal const Int32 timerCache = 15;

		internal const Int32 sessionAvailable = 256;

		internal const Int32 timerMap = 8;

		internal const Int32 rootQuery = 256;

		internal const Int32 activeTimer = 255;

		internal const Int32 managerList = 12;

		internal const Int32 dataCache = 4096;

		internal const Int32 captionCount = 4095;

		public EditorEventArgs()
		{
		}
	}
}
