using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an abstraction of color that uses the indexed colorspace.
	/// </summary>
	public class PdfIndexedColor : PdfColor
	{
		#region Fields

		int index;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the PdfIndexedColor class with specified indexed colorspace.
		/// </summary>
		public PdfIndexedColor(PdfIndexedColorSpace colorSpace) : base(colorSpace)
		{
			if (colorSpace == null)
			{
				throw new ArgumentNullException("colorSpace", "colorSpace cannot be null");
			}
		}

		#endregion

		#region Properties


		/// <summary>
		/// Gets or sets color index expressed as an integer between 0 and the maximum defined by the colorspace.
		/// </summary>
		public int ColorIndex
		{
			get
			{
				return this.index;
			}

			set
			{
				PdfIndexedColorSpace colorSpace = this.ColorSpace as PdfIndexedColorSpace;

				// The bound is the colour count of the indexed space; valid indices run from 0 to
				// ColorCount - 1.
				if (value < 0 || value >= colorSpace.ColorCount)
				{
					throw new ArgumentOutOfRangeException("ColorIndex", "ColorIndex cannot be less than 0 or greater than number of colors defined in the colorspace.");
				}

				this.index = value;
			}
		}

		#endregion

		#region Methods

		public override bool Equals(object obj)
		{
			PdfIndexedColor color = obj as PdfIndexedColor;

			if (color == null)
			{
				return false;
			}

			if (!color.ColorSpace.Equals(this.ColorSpace))
			{	
				return false;
			}

			return color.ColorIndex == this.index;
		}

		/// <summary>
		/// Only the index is hashed; colours from different spaces with the same index share a hash
		/// but are unequal.
		/// </summary>
		public override int GetHashCode()
		{
			return index.GetHashCode();
		}

		public override PdfColor Copy()
		{
			return new PdfIndexedColor(this.ColorSpace as PdfIndexedColorSpace) { ColorIndex = this.ColorIndex };
		}

		internal override int UncheckAssembly(double[] data, int startIndex)
		{
			// The index is written as a single component for the indexed space to look up.
			data[startIndex] = this.index;
			return 1;
		}

		#endregion
	}
}
