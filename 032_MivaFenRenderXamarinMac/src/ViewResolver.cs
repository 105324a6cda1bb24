using CoreGraphics;
using AppKit;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds five mutable doubles with no behavior; each stays zero until assembly code assigns it.
	/// </summary>
	internal class ViewResolver
	{
		internal double lineMap;
		internal double nextSession;
		internal double nextAddress;
		internal double rootOutput;
		internal double querySet;
	}
}
