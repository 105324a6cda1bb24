/*
 * Delegate taking a pattern dictionary, a graphics state and a stroke flag, returning nothing.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void BitmapCollection(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
