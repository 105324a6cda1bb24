using MivaFen.Graphics.FormattedContent;

namespace MivaFen.NetCore
{
    internal class SymbolTextBlock : PdfFormattedTextBlock
    {
        private char extractedChar;

        internal SymbolTextBlock() : base("") { }

        internal SymbolTextBlock(string text) : base(text) { }

        internal SymbolTextBlock(string text, MivaFen.Graphics.PdfFont font) : base(text, font) { }

        internal SymbolTextBlock(SymbolTextBlock block) : base(block) 
        { 
            extractedChar = block.extractedChar;
        }

        internal char ExtractedChar 
        { 
            get { return extractedChar; }
            set { extractedChar = value; }
        }

        /// <summary>
        /// The copy keeps ExtractedChar, so each cut part still carries the character.
        /// </summary>
        internal override PdfFormattedTextBlock ConnectQueue(int start, int length)
        {
            SymbolTextBlock result = new SymbolTextBlock(this);
            result.Text = result.Text.Substring(start, length);
            return result;
        }

    }
}
