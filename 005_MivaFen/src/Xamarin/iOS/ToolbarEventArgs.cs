/*
 * Defines five int codes, 0 to 4, named after character classes.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ToolbarEventArgs
    {
        internal const int UPPER_LOWER = 0;
        internal const int LOWERCASE = 1;
        internal const int HIRAGANA = 2;
        internal const int THAI = 3;
        internal const int KATAKANA = 4;
    }
}
