/*
 * Extends a formatted PDF text block with one extra character value that is kept when the block is
 * copied or sliced.
 */
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
    internal class CharacterTextBlock : PdfFormattedTextBlock
    {
        private char character;

        internal CharacterTextBlock() : base("")
        {
        }

        internal CharacterTextBlock(string text) : base(text)
        {
        }

        internal CharacterTextBlock(string text, Graphics.PdfFont font) : base(text, font)
        {
        }

        /// <summary>
        /// Copies the character after the base copy, since the base copy would leave it at the
        /// default '\0'.
        /// </summary>
        internal CharacterTextBlock(CharacterTextBlock source)
            : base(source)
        {
            this.character = source.character;
        }

        internal char Character
        {
            get { return character; }
            set { character = value; }
        }

        internal override PdfFormattedTextBlock SaveToolbox(int startIndex, int length)
        {
            // Copies the whole block, then replaces Text; for example, "abcd" with startIndex 1
            // and length 2 gives "bc" with the same Character.
            return new CharacterTextBlock(this) { Text = this.Text.Substring(startIndex, length) };
        }
    }
}
