using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.NetCore;

namespace MivaFen.Core
{
	/// <summary>
	/// Represents an object carrying information about a Pdf document page. It corresponds to <b>Page</b> object of PDF Reference 1.7 document.
	/// </summary>
	public class PdfPageInfo
	{
		#region Private fields
		PdfStandardRectangle mediaBox;
		PdfStandardRectangle cropBox;
		PdfStandardRectangle artBox;
		PdfStandardRectangle trimBox;
		PdfStandardRectangle bleedBox;
		int rotation;
		PdfSeparationInfo separationInfo;
		#endregion //Private fields

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPageInfo"/> class.
		/// </summary>
		/// <param name="pageDictionary">PDF page dictionary.</param>
		internal PdfPageInfo(PdfCosDictionary pageDictionary)
		{
			// Each box is optional; a missing or non-array entry leaves the field null rather than
			// failing.
			var rectangleCos = PageHelper.GetInheritedValue(pageDictionary, PdfNames.MediaBox) as PdfCosArray;
			if (rectangleCos != null)
				this.mediaBox = new PdfStandardRectangle(rectangleCos);

			
			rectangleCos = PageHelper.GetInheritedValue(pageDictionary, PdfNames.CropBox) as PdfCosArray;
			if (rectangleCos != null)
				this.cropBox = new PdfStandardRectangle(rectangleCos);

			rectangleCos = PageHelper.GetInheritedValue(pageDictionary, PdfNames.ArtBox) as PdfCosArray;
			if (rectangleCos != null)
				this.artBox = new PdfStandardRectangle(rectangleCos);

			rectangleCos = PageHelper.GetInheritedValue(pageDictionary, PdfNames.TrimBox) as PdfCosArray;
			if (rectangleCos != null)
				this.trimBox = new PdfStandardRectangle(rectangleCos);

			rectangleCos = PageHelper.GetInheritedValue(pageDictionary, PdfNames.BleedBox) as PdfCosArray;
			if (rectangleCos != null)
				this.bleedBox = new PdfStandardRectangle(rectangleCos);
			
			// Rotate is truncated to int and goes through the Rotation setter, which folds it
			// into 0..359.
			var numberCos = PageHelper.GetInheritedValue(pageDictionary, PdfNames.Rotate) as PdfCosNumber;
			if (numberCos != null)
				this.Rotation = (int)numberCos.Value;
		}
		#endregion //Constructors

		#region Public properties
		/// <summary>
		/// Gets media box rectangle.
		/// </summary>
		public PdfStandardRectangle MediaBox
		{
			get
			{
				return this.mediaBox;
			}
		}

		/// <summary>
		/// Gets crop box rectangle.
		/// </summary>
		public PdfStandardRectangle CropBox
		{
			get
			{
				return this.cropBox;
			}
		}

		/// <summary>
		/// Gets art box rectangle
		/// </summary>
		public PdfStandardRectangle ArtBox
		{
			get
			{
				return this.artBox;
			}
		}

		/// <summary>
		/// Gets trim box rectangle.
		/// </summary>
		public PdfStandardRectangle TrimBox
		{
			get
			{
				return this.trimBox;
			}
		}

		/// <summary>
		/// Gets bleed box rectangle.
		/// </summary>
		public PdfStandardRectangle BleedBox
		{
			get 
			{
				return this.bleedBox;
			}
		}

		/// <summary>
		/// Gets the width of the page.
		/// </summary>
		public double Width
		{
			get
			{
				// Any rotation other than 0 or 180 (for example 90 or 270) swaps width and height.
				// A non-multiple of 90 is treated as a swap as well.
				var rotAbs = System.Math.Abs(this.Rotation);
				// CropBox takes precedence over MediaBox. When neither box is present, the size is
				// 0.
				var rect = this.CropBox ?? this.MediaBox;
				if (rect != null)
					return (rotAbs == 0 || rotAbs == 180) ? rect.Width : rect.Height;
				
				return 0;
			}
		}

		/// <summary>
		/// Gets the height of the page.
		/// </summary>
		public double Height
		{
			get
			{
				var rotAbs = System.Math.Abs(this.Rotation);
				var rect = this.CropBox ?? this.MediaBox;
				if (rect != null)
					return (rotAbs == 0 || rotAbs == 180) ? rect.Height : rect.Width;
				
				return 0;
			}
		}

		/// <summary>
		/// Gets the number of degrees by which the page should be rotated clockwise when displayed or printed.
		/// </summary>
		public int Rotation
		{
			get 
			{
				return this.rotation;
			}
			internal set
			{
				this.rotation = value;
				// This normalizes the value into 0..359. For example, -90 becomes 270 and 450
				// becomes 90.
				while (this.rotation < 0)
					this.rotation += 360;
				while (this.rotation >= 360)
					this.rotation -= 360;
			}
		}

		public PdfSeparationInfo SeparationInfo
		{
			get { return this.separationInfo; }
			internal set { this.separationInfo = value; }
		}
		#endregion //Public properties
	}
}
