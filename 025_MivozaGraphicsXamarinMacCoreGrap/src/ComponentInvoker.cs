/*
 * Holds version strings as constants: a three-part version, a four-part form ending in zero and a
 * second three-part copy.
 */
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class ComponentInvoker
	{
		const string productVersion = "14.0.1";

		internal const string logCache = "14.0.1.0";

		internal const string optionsSet = "14.0.1";

		public ComponentInvoker ()
		{
		}
	}
}
