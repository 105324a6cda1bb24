/*
 * Declares an internal enum with four members numbered 0 through 3 in order.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac
{
	internal enum StoreOptions {
		nextData = 0,
		pathCache = 1,
		managerAvailable = 2,
		namesAvailable = 3,
	}
}
