/*
 * Holds only three string constants carrying the same version number, one with four parts.
 */
using CoreAnimation;
using CoreGraphics;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PathEventArgs
	{
		private const string version = "13.2.0";
		internal const string lineCollection = "13.2.0.0";
		internal const string messageList = "13.2.0";
	}
}
