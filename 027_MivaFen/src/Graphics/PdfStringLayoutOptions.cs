using System.Diagnostics.Contracts;
using MivaFen.Graphics.Text;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents string layout options.
	/// </summary>
	/// <example>
	/// 	<code source="..\PdfView\PdfFixedDocumentExamples.cs" region="StringDrawEffects" lang="C#" title="Draw horizontal and vertical aligned string."/>
	/// </example>
	public class PdfStringLayoutOptions
	{
		#region Constructors

		/// <summary>
		/// Initialize a new instance of <see cref="PdfStringLayoutOptions" /> class.
		/// </summary>
		public PdfStringLayoutOptions()
		{
			// Defaults place an empty box at the origin with top-left alignment and no rotation; a
			// zero width or height here means no box size is set.
			HorizontalAlign = PdfStringHorizontalAlign.Left;
			VerticalAlign = PdfStringVerticalAlign.Top;
			X = 0;
			Y = 0;
			Width = 0;
			Height = 0;
			Rotation = 0;
			// LineSpacingAdjustment and TextDirection are not set here, so they keep their type
			// defaults; a zero spacing multiplier would give a zero line height.
			ForceLongWordsWrap = false;
		}

		/// <summary>
		/// Initialize a new instance of <see cref="PdfStringLayoutOptions" /> class.
		/// </summary>
		/// <param name="source">The <see cref="PdfStringLayoutOptions" /> to copy.</param>
		public PdfStringLayoutOptions(PdfStringLayoutOptions source)
		{
			// All settings are copied from the source; a null source throws NullReferenceException.
			HorizontalAlign = source.HorizontalAlign;
			VerticalAlign = source.VerticalAlign;
			X = source.X;
			Y = source.Y;
			Width = source.Width;
			Height = source.Height;
			Rotation = source.Rotation;
			ForceLongWordsWrap = source.ForceLongWordsWrap;
			CharacterSpacing = source.CharacterSpacing;
			LineSpacingAdjustment = source.LineSpacingAdjustment;
			TextDirection = source.TextDirection;
		}

		#endregion // Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the horizontal alignment.
		/// </summary>
		/// <value>The horizontal alignment.</value>
		public PdfStringHorizontalAlign HorizontalAlign { get; set; }

		/// <summary>
		/// Gets or sets the vertical alignment.
		/// </summary>
		/// <value>The vertical alignment.</value>
		public PdfStringVerticalAlign VerticalAlign { get; set; }

		/// <summary>
		/// Gets or sets the X.
		/// </summary>
		/// <value>The X.</value>
		public double X { get; set; }
		/// <summary>
		/// Gets or sets the character spacing.
		/// </summary>
		/// <value>The character spacing.</value>
		internal double[] CharacterSpacing { get; set; }

		/// <summary>
		/// Gets or sets the Y.
		/// </summary>
		/// <value>The Y.</value>
		public double Y { get; set; }

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>The width.</value>
		public double Width { get; set; }

		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		/// <value>The height.</value>
		public double Height { get; set; }

		/// <summary>
		/// Gets or sets the rotation.
		/// </summary>
		/// <value>The rotation.</value>
		public double Rotation { get; set; }

		/// <summary>
		/// Gets or sets the line spacing adjustment.
		/// </summary>
		/// <value>The line spacing adjustment.</value>
		/// <remarks>Calculated line height is multiplied by this value.</remarks>
		public double LineSpacingAdjustment { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether long words are forced to wrap.
		/// </summary>
		/// <value>True to force wrapping of long words.</value>
		public bool ForceLongWordsWrap { get; set; }

		/// <summary>
		/// Gets or sets the text direction.
		/// </summary>
		/// <value>The text direction.</value>
		public PdfTextDirection TextDirection { get; set; }

		#endregion // Properties
	}
}
