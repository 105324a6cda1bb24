using System;
using MivaFen.Graphics;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the PDF cmyk color.
	/// </summary>
	public class PdfCmykColor : PdfColor
	{
		#region Construction.

		/// <summary>
		/// Initializes new instance of <see cref="PdfCmykColor"/> class.
		/// </summary>
		public PdfCmykColor()
			: base(PdfCmykColorSpace.Instance)
		{
			// Default colour is 0,0,0,1, full black with no colour inks; the four-value
			// constructor runs this first and then overwrites all four fields.
			this.k = 1.0;
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfCmykColor"/> class.
		/// </summary>
		/// <param name="c">Applied cyan.</param>
		/// <param name="m">Applied magenta.</param>
		/// <param name="y">Applied yellow.</param>
		/// <param name="k">Applied black.</param>
		public PdfCmykColor(double c, double m, double y, double k)
			: this()
		{
			// Assigns the fields directly, so the 0 to 1 range check in the properties does not
			// apply here.
			this.c = c;
			this.m = m;
			this.y = y;
			this.k = k;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets cyan component.
		/// </summary>
		public double C
		{
			get
			{
				return this.c;
			}
			set
			{
				if (value < 0 || 1 < value) throw new ArgumentOutOfRangeException("value", Messages.CmykComponentOutOfRange);
				this.c = value;
			}
		}

		/// <summary>
		/// Gets or sets magenta component.
		/// </summary>
		public double M
		{
			get
			{
				return this.m;
			}
			set
			{
				if (value < 0 || 1 < value) throw new ArgumentOutOfRangeException("value", Messages.CmykComponentOutOfRange);
				this.m = value;
			}
		}

		/// <summary>
		/// Gets or sets yellow component.
		/// </summary>
		public double Y
		{
			get
			{
				return this.y;
			}
			set
			{
				if (value < 0 || 1 < value) throw new ArgumentOutOfRangeException("value", Messages.CmykComponentOutOfRange);
				this.y = value;
			}
		}

		/// <summary>
		/// Gets or sets black component.
		/// </summary>
		public double K
		{
			get
			{
				return this.k;
			}
			set
			{
				if (value < 0 || 1 < value) throw new ArgumentOutOfRangeException("value", Messages.CmykComponentOutOfRange);
				this.k = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object.
		/// </summary>
		/// <param name="obj">An object to compare to this instance.</param>
		/// <returns>True if the specified object is equal to this cmyk color.</returns>
		public override bool Equals(object obj)
		{
			PdfCmykColor color = obj as PdfCmykColor;

			if (color == null) return false;

			// Exact double comparison: values differing only by rounding are treated as different
			// colours.
			return (color.C == this.c && color.M == this.m && color.Y == this.y && color.K == this.k);
		}

		/// <summary>
		/// Returns the hash code for this cmyk color.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			// Weights the parts before hashing; equal colours always give the same code. Example:
			// 0.5,0,0,1 gives 500+1 = 501.
			return (this.c * 1000 + this.m * 100 + this.y * 10 + this.k).GetHashCode();
		}

		/// <summary>
		/// Creates copy of this <see cref="PdfCmykColor"/> instance.
		/// </summary>
		/// <returns>Copy of this <see cref="PdfCmykColor"/> instance.</returns>
		public override PdfColor Copy()
		{
			// A new instance, so changing the copy's components leaves this colour untouched.
			return new PdfCmykColor(this.c, this.m, this.y, this.k);
		}

		/// <summary>
		/// Writes the color components to the specified array.
		/// </summary>
		/// <param name="array">The color array.</param>
		/// <param name="offset">The start color array offset.</param>
		/// <returns>The number of written color components.</returns>
		internal override int WriteColors(double[] array, int offset)
		{
			// Order is cyan, magenta, yellow, black; the array must hold at least offset + 4
			// elements.
			array[offset] = this.c;
			array[offset + 1] = this.m;
			array[offset + 2] = this.y;
			array[offset + 3] = this.k;

			// Callers advance their offset by this count, which matches the space's
			// ColorComponentCount.
			return 4;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Represents the cyan component.
		/// </summary>
		private double c;

		/// <summary>
		/// Represents the magenta component.
		/// </summary>
		private double m;

		/// <summary>
		/// Represents the yellow component.
		/// </summary>
		private double y;

		/// <summary>
		/// Represents the black component.
		/// </summary>
		private double k;

		#endregion
	}
}
