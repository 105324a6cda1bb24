/*
 * Holds one decoded mesh vertex: its x and y position and its red, green and blue colour.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	class DeploymentAttribute
	{
		internal double x;
		internal double y;
		internal double red;
		internal double green;
		internal double blue;
	}
}
