/*
 * Plain mutable record of two integers, a text direction and an integer array.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
	internal class LineLayout
	{
		internal int previousMessage;

		internal int wrapperInitialized;

		internal PdfTextDirection fontCollection;

		internal int[] handlerDisposed;
	}
}
