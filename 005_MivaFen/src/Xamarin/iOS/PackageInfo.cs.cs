/*
 * Plain mutable record of two integers, a PdfTextDirection and an integer array.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class PackageInfo
	{
		internal int sessionCount;

		internal int activePath;

		internal PdfTextDirection filterInitialized;

		internal int[] parentQuery;
	}
}
