/*
 * Holds three version-number strings as constants, one private and two internal, with no methods
 * or state.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.ColorSpace;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class StoreAttribute
	{
		private const string productVersion = "15.3.0";

		internal const string lockList = "15.3.0.0";

		internal const string optionsHandle = "15.3.0";
	}
}
