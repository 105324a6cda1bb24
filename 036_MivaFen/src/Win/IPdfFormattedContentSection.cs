/*
 * Holds the wrapped sections that PdfFormattedContent builds and splits, and a text block subclass
 * that carries an extra character through copying. CreateSubBlock goes through the copy
 * constructor, so each sub-block keeps that character and gets only its own slice of text.
 */
using System.Collections.ObjectModel;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Win;

namespace MivaFen.Win
{
	internal class PdfFormattedContentSectionCollection : Collection<PdfFormattedContentSection>
	{
		#region Constructors			
		internal PdfFormattedContentSectionCollection()
		{			
		}
		#endregion
		
		#region Internal properties
		/// <summary>
		/// Adds the raw section heights only; unlike PdfFormattedContent.Height, it ignores
		/// paragraph spacing and line spacing modes, and it is 0 for an empty collection.
		/// </summary>
		internal double Height
		{
			get
			{
				double height = 0;
				
				for (int sectionIndex = 0; sectionIndex < this.Count; sectionIndex++)
				{
					height += this[sectionIndex].Height;
				}
				
				return height;
			}
		}
		#endregion
	}

	internal class PdfFormattedContentTextBlock : PdfFormattedTextBlock
	{
		char _lastTypeChar;
						
		#region Constructors			
		internal PdfFormattedContentTextBlock() : base("")
		{			
		}
		
		internal PdfFormattedContentTextBlock(string text) : base (text)
		{
		}
		
		internal PdfFormattedContentTextBlock(string text, PdfFont font) : base (text, font)
		{
		}
		
		/// <summary>
		/// Copying _lastTypeChar here is what lets sub-blocks keep the source's value.
		/// </summary>
		internal PdfFormattedContentTextBlock(PdfFormattedContentTextBlock source) : base(source)
		{
			_lastTypeChar = source._lastTypeChar;
		}
		#endregion
		
		#region Internal properties
		internal char LastTypeChar
		{
			set
			{
				_lastTypeChar = value;
			}
			get
			{
				return _lastTypeChar;
			}
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Creates a copy of this block that holds the given range of its text.
		/// </summary>
		/// <param name="startIndex">The index of the first character.</param>
		/// <param name="length">The number of characters.</param>
		/// <returns>The new block.</returns>
        internal override PdfFormattedTextBlock CreateSubBlock(int startIndex, int length)
		{
			PdfFormattedContentTextBlock nodeData = new PdfFormattedContentTextBlock(this);

            // For text "Hello", CreateSubBlock(1, 3) gives "ell"; a range past the end makes
            // Substring throw.
            nodeData.Text = Text.Substring(startIndex, length);
            
            return nodeData;
		}
		#endregion
	}
}
