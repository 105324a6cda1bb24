/*
 * Holds one color in an ICC-based color space as an array of doubles whose length must equal the
 * space's component count N. Equality compares the color space first and then each component
 * exactly. SetParams copies the components into a shared buffer and reports how many it wrote, and
 * Copy builds an independent array. Equals, GetHashCode, SetParams and Copy all read
 * colorComponents, so ColorComponents must be assigned before any of them is used.
 */
using System;
using MivaFen;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents PDF Icc color.
	/// </summary>
	public class PdfIccColor : PdfColor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfIccColor"/> class.
		/// </summary>
		/// <param name="colorSpace">The color space.</param>
		/// <exception cref="System.ArgumentNullException">Thrown if color space is null.</exception>
		public PdfIccColor(PdfIccColorSpace colorSpace)
			: base(colorSpace)
		{
			// The check runs only after the base constructor has already received colorSpace.
			if (colorSpace == null)
				throw new ArgumentNullException("colorSpace");
		}

		/// <summary>
		/// Stays null until ColorComponents is assigned.
		/// </summary>
		private double[] colorComponents;

		/// <summary>
		/// Gets or sets the color components.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">Thrown if value is null.</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Thrown if value length is not equal to color space component count.
		/// </exception>
		public double[] ColorComponents
		{
			get
			{
				return colorComponents;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				PdfIccColorSpace iccColorSpace = ColorSpace as PdfIccColorSpace;
				// N is read from the space's stream dictionary at the moment of assignment, so for
				// an RGB profile with N = 3, passing four values throws.
				if (value.Length != iccColorSpace.ColorComponents)
					throw new ArgumentOutOfRangeException("value");

				// The caller's array is stored by reference, so later writes to that array change
				// this color.
				colorComponents = value;
			}
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			PdfIccColor color = obj as PdfIccColor;
			if (color == null) return false;

			if (!ColorSpace.Equals(color.ColorSpace))
				return false;

			if (colorComponents.Length != color.ColorComponents.Length)
				return false;
			
			bool isEqual = true;
			for (int i = 0; i < colorComponents.Length; i++)
			{
				// Components are compared with exact double equality, with no tolerance.
				if (colorComponents[i] != color.ColorComponents[i])
				{
					isEqual = false;
					break;
				}
			}
			
			return isEqual;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// 	<see cref="Int32"/> hash code value for this instance.
		/// </returns>
		public override int GetHashCode()
		{
			// Builds a positional weighted sum with powers of ten, so that component order affects
			// the hash; for example, {0.1, 0.2, 0.3} gives 0.1 + 2 + 30 = 32.1, which is then
			// hashed as a double.
			int mul = 1;
			double total = 0;
			for (int i = 0; i < colorComponents.Length; i++)
			{
				total += (colorComponents[i] * mul);
				mul *= 10;
			}
			return total.GetHashCode();
		}

		/// <summary>
		/// Writes all components starting at offset and returns their count, so the caller can
		/// advance its offset by that amount.
		/// </summary>
		internal override int SetParams(double[] components, int offset)
		{
			int len = colorComponents.Length;
			Array.Copy(colorComponents, 0, components, offset, len);
			return len;
		}

		/// <summary>
		/// Creates a copy of the current <see cref="PdfIccColor"/> object.
		/// </summary>
		/// <returns>A copy of the current object.</returns>
		public override PdfColor Copy()
		{
			// The copy shares the same color space object but gets its own component array, filled
			// after the setter has validated its length.
			PdfIccColor clone = new PdfIccColor(ColorSpace as PdfIccColorSpace);
			clone.ColorComponents = new double[colorComponents.Length];
			Array.Copy(colorComponents, clone.ColorComponents, colorComponents.Length);
			return clone;
		}
	}
}
