/*
 * Extends the formatted text block with one extra character, ProcessMenu, that is carried into
 * every copy and into each substring piece the block is cut into.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Xamarin.Mac
{
	internal class ActivatorStack : PdfFormattedTextBlock
	{
		private char marker;

		internal ActivatorStack()
			: base("")
		{
		}

		internal ActivatorStack(string text)
			: base(text)
		{
		}

		internal ActivatorStack(string text, PdfFont font)
			: base(text, font)
		{
		}

		internal ActivatorStack(ActivatorStack source)
			: base(source)
		{
			marker = source.marker;
		}

		internal char ProcessMenu
		{
			get
			{
				return marker;
			}
			set
			{
				marker = value;
			}
		}

		internal override PdfFormattedTextBlock BatchBuildTemplate(int startIndex, int length)
		{
			// The copy constructor runs first, so the marker and base settings carry over before
			// Text is replaced; for example, text "abcdef" with (2, 3) gives "cde", and an
			// out-of-range span makes Substring throw.
			return new ActivatorStack(this) { Text = this.Text.Substring(startIndex, length) };
		}
	}
}
