/*
 * Holds the product, assembly and file version strings as compile-time constants.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using CoreGraphics;
using UIKit;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics {
	internal class CommandList {
private const string ProductVersion = "15.3.0";
internal const string AssemblyVersion = "15.3.0.0";
internal const string FileVersion = "15.3.0";
	}
}
