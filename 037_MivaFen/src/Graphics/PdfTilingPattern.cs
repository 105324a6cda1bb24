using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Defines a base Pdf tiling pattern that uses the form Pdf xobject to define repeating Pdf graphics object stream.
	/// </summary>
	public abstract class PdfTilingPattern : PdfPattern
	{
		/// <summary>
		/// The pattern form xobject.
		/// </summary>
		protected PdfFormXObject patternContainer;		

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfTilingPattern"/> class.
		/// </summary>
		/// <param name="width">
		/// The width.
		/// </param>
		/// <param name="height">
		/// The height.
		/// </param>
		public PdfTilingPattern(double width, double height)
		{
			patternContainer = new PdfFormXObject(width, height);
            // The form xobject is turned into a pattern: Type becomes Pattern and the form's
            // Subtype entry is set to null.
            patternContainer.ContentStreamContainer[PdfNames.Type] = PdfNames.Pattern;
			patternContainer.ContentStreamContainer[PdfNames.Subtype] = null;
			patternContainer.ContentStreamContainer[PdfNames.PatternType] = new PdfCosNumber(1);
			// TilingType 1 is constant spacing; the step defaults to the cell size so tiles abut
			// with no gap.
			patternContainer.ContentStreamContainer[PdfNames.TilingType] = new PdfCosNumber(1);
			patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(width);
			patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(height);
		}

		/// <summary>
		/// Gets or sets the pattern container.
		/// </summary>
		/// <returns>
		/// The pattern container.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfFormXObject PatternContainer
		{
			get
			{
				return patternContainer;
			}

			// Replacing the container swaps the whole dictionary, including its PaintType and
			// steps, so earlier settings on the old one are lost.
			set
			{
				patternContainer = value;
			}
		}

		/// <summary>
		/// Gets the container.
		/// </summary>
		/// <returns>
		/// The container.
		/// </returns>
		internal override PdfCosDictionaryContainer Container
		{
			get
			{
				return patternContainer.ContentStreamContainer;
			}
		}

		/// <summary>
		/// Gets the Pdf graphics that can be used to draw on the surface of the pattern.
		/// </summary>
		/// <returns>
		/// The Pdf graphics that can be used to draw on the surface of the pattern.
		/// </returns>
		public PdfGraphics Graphics
		{
			get
			{
				return patternContainer.Graphics;
			}
		}

		/// <summary>
		/// Gets the width.
		/// </summary>
		/// <returns>
		/// the width.
		/// </returns>
		public double Width
		{
			get
			{
                return patternContainer.Width;
			}
		}

		/// <summary>
		/// Gets the height.
		/// </summary>
		/// <returns>
		/// the height.
		/// </returns>
		public double Height
		{
			get
			{
                return patternContainer.Height;
			}
		}

		/// <summary>
		/// Gets or sets the width of the X step.
		/// </summary>
		/// <returns>
		/// The width of the x step.
		/// </returns>
		public double XStep
		{
			get
			{
				// A missing step entry reads as 0.
				return patternContainer.ContentStreamContainer.OrderView(MemoryInfo.BatchBuildMethod(76331), 0d);
			}

			set
			{
				patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the height of Y step.
		/// </summary>
		/// <returns>
		/// The height of y step.
		/// </returns>
		public double YStep
		{
			get
			{
				return patternContainer.ContentStreamContainer.OrderView(MemoryInfo.BatchBuildMethod(76344), 0d);
			}

			set
			{
				patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the matrix.
		/// </summary>
		/// <returns>
		/// The matrix.
		/// </returns>
		public PdfMatrix Matrix
		{
			get
			{
				PdfMatrix matrix = null;

				var matrixArray = patternContainer.ContentStreamContainer[PdfNames.Matrix] as PdfCosArray;
				if (matrixArray != null)
				{
					matrix = new PdfMatrix(matrixArray.CloneView());
				}
				return matrix;
			}

			set
			{
				PdfCosArray matrixArray = null;
				if (value != null)
				{
					matrixArray = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
				}
				patternContainer.ContentStreamContainer[PdfNames.Matrix] = matrixArray;
			}
		}		
	}
}
