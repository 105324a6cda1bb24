using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Represents context of formatted text block.
    /// </summary>
    internal class BuilderContext : PdfFormattedTextBlock
    {
        /// <summary>
        /// Creates new context.
        /// </summary>
		internal BuilderContext()
			: base("")
        {

        }

        /// <summary>
        /// Creates new context.
        /// </summary>
        /// <param name="text">Context text.</param>
        internal BuilderContext(string text)
            : base(text)
        {

        }

        /// <summary>
        /// Creates new context.
        /// </summary>
        /// <param name="text">Context text.</param>
        /// <param name="font">Context font.</param>
		internal BuilderContext(string text, Graphics.PdfFont font)
			: base(text, font)
        {

        }

		/// <summary>
		/// Creates new text block from formatted text block.
		/// </summary>
		/// <param name="block">Formatted text block.</param>
		internal BuilderContext(BuilderContext block)
			: base(block)
		{
			// The base copy cannot see this field, so without this line copies would lose the
			// character.
			character = block.character;
		}
        /// <summary>
        /// Stays '\0' unless set through ReplaceRegistry or copied.
        /// </summary>
        char character;
		/// <summary>
		/// Gets or sets the character carried by the context.
		/// </summary>
		internal char ReplaceRegistry
		{
			get { return character; }
			set { character = value; }
		}
		/// <summary>
		/// Creates a copy of the context holding part of its text.
		/// </summary>
		/// <param name="startIndex">Start of the text part.</param>
		/// <param name="length">Length of the text part.</param>
		/// <returns>The new context.</returns>
		internal override PdfFormattedTextBlock TestView(int startIndex, int length)
		{
			// Copies formatting and the carried character first, then swaps in the text part.
			// Substring throws if startIndex or length falls outside Text; for "Hello",
			// TestView(1, 3) holds "ell".
			return new BuilderContext(this) { Text = Text.Substring(startIndex, length) };
		}

    }
}
