/*
 * Text block that also carries one character, read and written through ViewTreeNode. The copy
 * constructor keeps the character. The ConnectDeployment override returns such a copy with a
 * substring of Text, so a split piece keeps the base settings and the character.
 */
using MivaFen;
using MivaFen.LogicalStructure;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.iOS;


namespace MivaFen.Xamarin.iOS
{
	internal class GroupInvoker : PdfFormattedTextBlock
	{
		private char character;

		internal GroupInvoker()
			: base("")
		{
		}

		internal GroupInvoker(string text)
			: base(text)
		{
		}

		internal GroupInvoker(string text, PdfFont font)
			: base(text, font)
		{
		}

		internal GroupInvoker(GroupInvoker source)
			: base((PdfFormattedTextBlock)source)
		{
			this.character = source.character;
		}

		internal char ViewTreeNode
		{
			get
			{
				return this.character;
			}
			set
			{
				this.character = value;
			}
		}

		/// <summary>
		/// Example: Text "abcdef" with (2, 3) gives "cde". A range reaching past Text makes
		/// Substring throw ArgumentOutOfRangeException.
		/// </summary>
		internal override PdfFormattedTextBlock ConnectDeployment(int startIndex, int length)
		{
			return new GroupInvoker(this)
			{
				Text = this.Text.Substring(startIndex, length)
			};
		}
	}
}
