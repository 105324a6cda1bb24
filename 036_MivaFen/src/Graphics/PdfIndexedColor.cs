/*
 * Holds a color in an indexed color space as a single integer index into that space's color table.
 * The setter checks the index against the space's ColorCount at the time of assignment. SetParams
 * writes the index as the one operand, and the color space later maps it to RGB.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a PDF indexed color.
	/// </summary>
	public class PdfIndexedColor : PdfColor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfIndexedColor"/> class.
		/// </summary>
		/// <param name="colorSpace">The color space.</param>
		/// <exception cref="System.ArgumentNullException">Thrown if color space is null.</exception>
		public PdfIndexedColor(PdfIndexedColorSpace colorSpace)
			: base(colorSpace)
		{
			// The check runs only after the base constructor has already received colorSpace.
			if (colorSpace == null)
				throw new ArgumentNullException("colorSpace");
		}

		/// <summary>
		/// Defaults to 0, which is valid for every space, because ColorCount is at least 1.
		/// </summary>
		private int colorIndex;

		/// <summary>
		/// Gets or sets the color index.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if index is invalid.</exception>
		public int ColorIndex
		{
			get
			{
				return colorIndex;
			}
			set
			{
				PdfIndexedColorSpace colorSpace = ColorSpace as PdfIndexedColorSpace;
				// With ColorCount 256, only 0 through 255 are accepted. A later change to the
				// space's ColorCount does not check this value again.
				if (value < 0 || value >= colorSpace.ColorCount)
					throw new ArgumentOutOfRangeException("value");

				colorIndex = value;
			}
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			PdfIndexedColor color = obj as PdfIndexedColor;
			if (color == null) return false;

			// Colors from different indexed spaces are never equal, even when their indices match.
			if (!color.ColorSpace.Equals(ColorSpace))
				return false;

			if (color.ColorIndex == colorIndex)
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
			// Only the index is hashed, so equal indices in different spaces share a hash while
			// Equals still tells them apart.
			return colorIndex.GetHashCode();
		}

		/// <summary>
		/// Creates a copy of the current <see cref="PdfIndexedColor"/> object.
		/// </summary>
		/// <returns>A copy of the current object.</returns>
		public override PdfColor Copy()
		{
			// The copy goes through the setter, so the index is checked against the same space
			// again.
			return new PdfIndexedColor(ColorSpace as PdfIndexedColorSpace) { ColorIndex = ColorIndex };
		}

		internal override int SetParams(double[] components, int offset)
		{
			// The index is written as a double, taking exactly one slot.
			components[offset] = colorIndex;
			return 1;
		}
	}
}
