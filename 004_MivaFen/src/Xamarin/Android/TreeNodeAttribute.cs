/*
 * Bare data holder with four public fields, none initialized: two integers, a PdfTextDirection and
 * an integer array.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
    internal class TreeNodeAttribute
    {
        internal int versionCache;
        internal int currentHandler;
		internal PdfTextDirection activeTimer;
		internal int[] optionsCount;
    }
}
