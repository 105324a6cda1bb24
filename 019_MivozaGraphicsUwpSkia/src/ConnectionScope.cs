/*
 * Holds version strings as constants: currentHandler has four parts and the other two have three.
 */
using Mivoza.Graphics.Uwp.Skia;
using SkiaSharp;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class ConnectionScope
	{
		internal const string currentHandler = "15.3.0.0";
		private const string productVersion = "15.3.0";
		internal const string containerInstance = "15.3.0";
	}
}
