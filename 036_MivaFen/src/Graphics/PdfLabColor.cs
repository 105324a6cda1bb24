/*
 * Holds one Lab color as L, a and b values. L must lie in 0..100, and a and b must lie within the
 * space's Range when the space defines one. Each value is checked when it is assigned. Equality is
 * exact on all three values in the same space, and SetParams writes them in L, a, b order.
 */
using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Lab color.
	/// </summary>
	public class PdfLabColor : PdfColor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfLabColor"/> class.
		/// </summary>
		/// <param name="colorSpace">The colorSpace.</param>
		public PdfLabColor(PdfLabColorSpace colorSpace)
			: base(colorSpace)
		{
		}

		/// <summary>
		/// All three values start at 0. L = 0 is always valid, but a and b are not checked against
		/// the Range until they are assigned.
		/// </summary>
		private double l;

		/// <summary>
		/// Gets or sets the L.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if value is out of range (0..100).</exception>
		public double L
		{
			get
			{
				return l;
			}
			set
			{
				// Both bounds are inclusive.
				if (value < 0 || value > 100)
					throw new ArgumentOutOfRangeException("L");

				l = value;
			}
		}

		private double a;

		/// <summary>
		/// Gets or sets the A.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if value is out of lab color space range.</exception>
		public double A
		{
			get
			{
				return a;
			}
			set
			{
				PdfLabColorSpace colorSpace = ColorSpace as PdfLabColorSpace;
				// Range is read as [amin amax bmin bmax], so a uses elements 0 and 1. With Range
				// {-100, 100, -100, 100}, a = 120 throws. With no Range, any a is accepted.
				if (colorSpace.Range != null)
				{
					if (value < colorSpace.Range[0] || value > colorSpace.Range[1])
						throw new ArgumentOutOfRangeException("A");
				}

				a = value;
			}
		}

		private double b;

		/// <summary>
		/// Gets or sets the B.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if value is out of lab color space range.</exception>
		public double B
		{
			get
			{
				return b;
			}
			set
			{
				PdfLabColorSpace colorSpace = ColorSpace as PdfLabColorSpace;
				if (colorSpace.Range != null)
				{
					// b uses elements 2 and 3 of Range.
					if (value < colorSpace.Range[2] || value > colorSpace.Range[3])
						throw new ArgumentOutOfRangeException("B");
				}

				b = value;
			}
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			PdfLabColor color = obj as PdfLabColor;
			if (color == null) return false;

			if (!this.ColorSpace.Equals(color.ColorSpace))
				return false;

			// The values are compared with exact double equality.
			if (color.L == this.l)
				if (color.A == this.a)
					if (color.B == this.b)
						return true;

			return false;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// 	<see cref="Int32"/> hash code value for this instance.
		/// </returns>
		public override int GetHashCode()
		{
			// Combines the values as a weighted sum; for example, L = 50, a = 2, b = 3 gives 5000
			// + 20 + 3 = 5023, which is then hashed as a double.
			return (l * 100 + a * 10 + b).GetHashCode();
		}

		/// <summary>
		/// Creates a copy of the current <see cref="PdfLabColor"/> object.
		/// </summary>
		/// <returns>A copy of the current object.</returns>
		public override PdfColor Copy()
		{
			// The copy goes through the setters, so a and b are checked against the same space's
			// Range again.
			return new PdfLabColor(ColorSpace as PdfLabColorSpace) { L = l, A = a, B = b };
		}

		internal override int SetParams(double[] components, int offset)
		{
			// Writes L, a and b in that order and returns 3, the number of slots used.
			components[offset] = l;
			components[offset + 1] = a;
			components[offset + 2] = b;
			return 3;
		}

	}

}
