using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// PdfShadingPattern.
	/// </summary>
	public class PdfShadingPattern : PdfPattern
	{
		private PdfCosDictionaryContainer container;
		private PdfShading shading;

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfShadingPattern"/> class.
		/// </summary>
		public PdfShadingPattern()
		{
			// PatternType 2 marks a shading pattern.
			container = new PdfCosDictionaryContainer();
			container[PdfNames.Type] = PdfNames.Pattern;
			container[PdfNames.PatternType] = new PdfCosNumber(2);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfShadingPattern"/> class.
		/// </summary>
		/// <param name="shading">
		/// The shading.
		/// </param>
		public PdfShadingPattern(PdfShading shading) : this()
		{		
			Shading = shading; 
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
				return container;
			}
		}

		/// <summary>
		/// Gets or sets the shading.
		/// </summary>
		/// <returns>
		/// The shading.
		/// </returns>
		public PdfShading Shading
		{
			get
			{
				return shading;
			}

			set
			{
				shading = value;
				if (shading != null)
				{
					// The pattern dictionary holds the shading's own object, so the field and the
					// Shading entry stay in step; null removes the entry.
					container[PdfNames.Shading] = shading.SelectActivator;
				}                    
				else
				{
					container[PdfNames.Shading] = null;
				}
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

				// The getter builds a new matrix from the array each time, so changing the
				// returned matrix does not change the pattern.
				var matrixArray = container[PdfNames.Matrix] as PdfCosArray;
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
					// Stored in the PDF order a, b, c, d, e, f; null stores null under Matrix.
					matrixArray = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
				}
				container[PdfNames.Matrix] = matrixArray;
			}
		}
	}
}
