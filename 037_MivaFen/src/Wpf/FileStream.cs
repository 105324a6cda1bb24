using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Represents the base class for text parts.
	/// </summary>
	internal class FileStream
	{
		#region Fields

		/// <summary>
		/// Reading direction of the text processed by this <see cref="FileStream"/> instance. See <see cref="PdfTextDirection"/>.
		/// </summary>
		protected PdfTextDirection textDirection;

		/// <summary>
		/// The text processed by this instance.
		/// </summary>
		protected string text;

		/// <summary>
		/// The PDF font.
		/// </summary>
		protected PdfFont font;

		#endregion Fields

		#region Construct/Destruct
		/// <summary>
		/// Construct a new instance of FileStream class.
		/// </summary>
		/// <param name="text"> The text processed by this instance.</param>
		/// <param name="font">  The PDF font. </param>
		protected FileStream(string text, PdfFont font)
		{
			this.text = text;
			this.font = font;
			// Every part starts as left-to-right; the setter changes the direction afterwards.
			textDirection = PdfTextDirection.LeftToRight;
		}
		#endregion Construct/Destruct

		#region Properties

		/// <summary>
		/// Gets or sets the reading direction of this <see cref="FileStream"/> instance. See <see cref="PdfTextDirection"/>.
		/// </summary>
		internal PdfTextDirection TestAssembly
		{
			get
			{
				return textDirection;
			}
			set
			{
				textDirection = value;
			}
		}
		/// <summary>
		/// Gets the text processed by this instance.
		/// </summary>
		internal string RegisterMemory
		{
			get
			{
				return text;
			}
		}
		/// <summary>
		/// Gets the PDF font.
		/// </summary>
		internal PdfFont ListCondition
		{
			get
			{
				return font;
			}
		}
		#endregion Properties

		#region Public methods.

		/// <summary>
		/// Process the characters represented by this <see cref="FileStream"/> instance.
		/// </summary>
		/// <param name="chars"> The characters to process.</param>
		internal virtual void ProcessSelection(char[] chars)
		{ }

		/// <summary>
		/// Shows the characters represented by this <see cref="FileStream"/> instance.
		/// </summary>
		/// <param name="chars"> The characters to show.</param>
		internal virtual void ShowCondition(char[] chars)
		{ }

		/// <summary>
		/// Processes text part.
		/// </summary>
		/// <param name="part">
		/// Text part to process.
		/// </param>
		internal virtual void ProcessAssistant(MenuItemContext part)
		{ }

		/// <summary>
		/// Gets length of text processed by this <see cref="FileStream"/> instance.
		/// </summary>
		/// <returns>A value indicating text length in units (1/1000 of text size).</returns>
		internal double PublishComponent()
		{
			// By default there are no extra offsets, and optional-content offsets are included in
			// the calculation.
			return PublishComponent(null, true);
		}

		/// <summary>
		/// Gets length of text processed by this <see cref="FileStream"/> instance.
		/// </summary>
		/// <param name="offsets"> The additional offsets. </param>
		/// <param name="optionalContentOffsetCalculationMode"> A value indicating whether to calculate offset vor optionalContent character or not. </param>
		/// <returns>A value indicating text length in units (1/1000 of text size).</returns>
		internal virtual double PublishComponent(double[] offsets, bool optionalContentOffsetCalculationMode)
		{
			// The base class has no text to measure, so it reports zero length; derived parts
			// override this.
			return 0;
		}

		/// <summary>
		/// Lays out the text of this <see cref="FileStream"/> instance.
		/// </summary>
		/// <returns>
		/// The text lines.
		/// </returns>
		internal virtual PdfTextLineCollection BatchBuildPage(PdfStringLayoutOptions textOptions)
		{
			return null;
		}

		/// <summary>
		/// Converts the current text part to text line.
		/// </summary>
		/// <returns>A text line.</returns>
		internal virtual PdfTextLine SelectControl()
		{
			return null;
		}

		/// <summary>
		/// Processes text.
		/// </summary>
		/// <returns>Returns a value indicating whether the handling of remaining content is not necessary.</returns>
		internal virtual bool PrintDisk(Stream fileStream, byte[] initialSegment, byte[] encryptedSegment, double fontSize)
		{
			return false;
		}

		/// <summary>
		/// Processes text block.
		/// </summary>
		internal virtual void DeployOutline(Stream fontStream, byte[] initialSegment, byte[] encryptedSegment, string strokingColor, PdfTextRenderingMode renderingMode, double wordSpacing, double[] horizontalScaling, double leading, double riseSize)
		{
		}

		#endregion Public methods.

		#region Internal methods

		/// <summary>
		/// Creats a new instance of <see cref="FileStream"/> class.
		/// </summary>
		/// <param name="text"> String that represents the contents of current text block.</param>
		/// <param name="font"> The PDF font. </param>
		/// <param name="textDirection"> The reading direction of string represented by created <see cref="FileStream"/> instance. See <see cref="PdfTextDirection"/>.</param>
		/// <returns> A new instance of <see cref="FileStream"/> class.</returns>
		internal static FileStream ClearDisk(string text, PdfFont font, PdfTextDirection textDirection)
		{
			if (font == null)
			{
				throw new ArgumentNullException(FunctionContext.SearchEditor(81675));
			}
			// Text that this font check accepts is wrapped in a FormStream with the given
			// direction; any other text becomes a ReferenceEventArgs, which ignores the direction.
			if (MenuItemContext.CleanBuilder(text, font))
			{
				return new FormStream(new DriveAttribute(text, font, textDirection).PublishComponent(), textDirection);
			}

			return new ReferenceEventArgs(text, font);
		}

		#endregion
	}
}
