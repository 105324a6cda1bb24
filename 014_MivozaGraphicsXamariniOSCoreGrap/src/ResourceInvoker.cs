/*
 * One mesh vertex: a transformed position and RGB components scaled to 0..1.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using CoreGraphics;
using UIKit;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics {
	internal class ResourceInvoker {
		internal double X;
		internal double Y;
		internal double R;
		internal double G;
		internal double B;
	}
}
