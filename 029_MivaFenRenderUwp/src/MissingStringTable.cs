// Stand-in: the renderer files taken from another copy of this part (PdfArgb/Bgra/Rgba/BlackWhite
// RenderingSurface) read three argument-error messages through a hidden string table by number.
// That table and its reader are not shipped with this part; the call throws instead.
using System;

namespace MivaFen.Render.Uwp
{
	internal static class MissingStringTable
	{
		internal static string NavigateProcess(int id)
		{
			throw new NotSupportedException("The string table " + id + " reads from is not shipped with this part.");
		}
	}
}
