/*
 * A text block that also carries one extra character, ExtractedChar. Its copy constructor keeps
 * that character, so every part cut out by CreatePart carries the same value.
 */
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.NetCore
{
    internal class CharacterTextBlock : PdfFormattedTextBlock
    {
        private char extractedChar;

        internal CharacterTextBlock() : base("") { }

        internal CharacterTextBlock(string text) : base(text) { }

        internal CharacterTextBlock(string text, MivaFen.Graphics.PdfFont font) : base(text, font) { }

        internal CharacterTextBlock(CharacterTextBlock block) : base(block) 
        { 
            extractedChar = block.extractedChar;
        }

        internal char ExtractedChar 
        { 
            get { return extractedChar; }
            set { extractedChar = value; }
        }

        /// <summary>
        /// Copies this block, then keeps length characters of its text from start; Substring throws
        /// if that range falls outside the text.
        /// </summary>
        internal override PdfFormattedTextBlock CreatePart(int start, int length)
        {
            CharacterTextBlock result = new CharacterTextBlock(this);
            result.Text = result.Text.Substring(start, length);
            return result;
        }

    }
}
