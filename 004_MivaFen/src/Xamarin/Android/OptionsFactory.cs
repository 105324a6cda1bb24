/*
 * Holds two integers, a PdfTextDirection and an int array as assembly-visible fields with no
 * logic; the array starts null.
 */
namespace MivaFen.Xamarin.Android
{
    #pragma warning disable 1591
    internal class OptionsFactory
    {
        internal int versionCache;

        internal int rootContainer;

        internal MivaFen.Graphics.Text.PdfTextDirection containerCache;

        internal int[] cancelEnabled;
    }
}
