/*
 * A formatted text block that carries one extra character and can make copies of itself holding a
 * slice of its text.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
    internal class ConfigSet : PdfFormattedTextBlock
    {
        private char character;
        internal ConfigSet() : base("")
        {
        }

        internal ConfigSet(string text) : base(text)
        {
        }

        internal ConfigSet(string text, PdfFont font) : base(text, font)
        {
        }

        internal ConfigSet(ConfigSet source) : base(source)
        {
            // Copy the extra character too, so slices made by OrderImage keep it.
            character = source.character;
        }

        internal char DisconnectOutline
        {
            get => character;
            set => character = value;
        }

        internal override PdfFormattedTextBlock OrderImage(int startIndex, int length)
        {
            // Copies this block and then swaps in the sliced text. For example, "Hello" with
            // startIndex 1 and length 3 gives "ell". Substring throws if the range runs past the
            // text.
            var pdfText = new ConfigSet(this) {Text = Text.Substring(startIndex, length)};
            return pdfText;
        }
    }
}
