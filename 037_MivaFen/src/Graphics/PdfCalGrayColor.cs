using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a CIE-based color with a single component: gray.
	/// <para>This is an advanced feature to engage when device color spaces are not suitable.</para>
	/// <para>PDF supports the device-independent and device-dependent color spaces.</para>
	/// <para>Differs from <see cref="PdfDeviceGrayColor"/> with color calibration applied.</para>
	/// </summary>
	public class PdfCalGrayColor : PdfColor
	{
		private double gray;

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the PdfCalGrayColor class in the specified color space.
		/// </summary>
		/// <param name="colorSpace"></param>
		public PdfCalGrayColor(PdfCalGrayColorSpace colorSpace) : base(colorSpace) { }
		#endregion


		#region Properties

		/// <summary>
		/// Gets or sets factional value of one color component for the device color space.
		/// <para>Valid values are from 0 through 1.</para>
		/// </summary>
		public double Gray
		{
			get
			{
				return gray;
			}

			set
			{
				// Rejects values outside 0 to 1 before storing, so gray always stays in range.
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("value", "Gray value is out of range.");
				}

				gray = value;
			}
		}
		#endregion


		#region Overrides
		/// <summary>
		/// Determine whether specified object is equal to current Gray color.
		/// <para>The result is based on values of Gray and ColorSpace properties.</para>
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			PdfCalGrayColor color = obj as PdfCalGrayColor;

			if (color == null)
			{
				return false;
			}

			if (!this.ColorSpace.Equals(color.ColorSpace))
			{
				return false;
			}

			// Compares the exact doubles, so values that differ only by rounding are not equal.
			return color.Gray == this.Gray;
		}

		/// <summary>
		/// Provides internal hash to use PdfCalGrayColor object in dictionaries, etc.
		/// <para>The result is based on the value of the Gray property.</para>
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Hashes only gray, so equal colors in different spaces share a hash, which still
			// agrees with Equals.
			return gray.GetHashCode();
		}

		/// <summary>
		/// Make a copy of current instance of PdfCalGrayColor.
		/// </summary>
		/// <returns></returns>
		public override PdfColor Copy()
		{
			PdfCalGrayColor color = new PdfCalGrayColor(ColorSpace as PdfCalGrayColorSpace);

			// Assigns through the property, which checks the range again; the stored value is
			// always valid.
			color.Gray = Gray;

			return color;
		}

		internal override int ToggleAspect(double[] values, int offset)
		{
			// Writes one component and returns the count so callers can advance the offset.
			values[offset] = this.gray;

			return 1;
		}
		#endregion
	}
}
