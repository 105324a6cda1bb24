/*
 * Plain data holder of two ints, a PdfTextDirection and an int array, with every field directly
 * writable.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	internal class NetworkDesigner
	{
		public NetworkDesigner()
		{
		}

		internal int generator;

		internal int currentManager;

		internal PdfTextDirection parentAddress;

		internal int[] syncObjectLength;
	}
}
