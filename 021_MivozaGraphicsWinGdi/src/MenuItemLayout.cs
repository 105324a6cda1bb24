/*
 * Holds one mesh vertex as ConfigStream fills it: nextWrapper and lockList get the transformed x
 * and y, and the other three fields get red, green and blue as fractions from 0 to 1.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.ContentParser;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.ColorSpace;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class MenuItemLayout
	{
		#region fields

		internal double nextWrapper;
		internal double lockList;
		internal double optionsHandle;
		internal double wrapperDisposed;
		internal double currentAddress;

		#endregion
	}
}
