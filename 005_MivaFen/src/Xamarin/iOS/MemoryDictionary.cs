namespace MivaFen.Xamarin.iOS 
{
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Graphics.Text;

    /// <summary>
    /// Ligature set result.
    /// </summary>
    internal class MemoryDictionary
    {
        /// <summary>
        /// The beginning index in ligature glyph IDs.
        /// </summary>
        internal int keywordsAvailable;

        /// <summary>
        /// The final index in ligature glyph IDs.
        /// </summary>
        internal int lastUserData;

        /// <summary>
        /// The text direction.
        /// </summary>
        internal PdfTextDirection namesCount;

        /// <summary>
        /// Ligature glyph list.
        /// </summary>
        internal int[] handlerCollection;
    }
}
