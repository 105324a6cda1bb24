using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a CIE-based color with the following additive color components: Red, Green, Blue.
	/// <para>This is an advanced feature to engage when device color spaces are not suitable.</para>
	/// <para>PDF supports the device-independent and device-dependent color spaces.</para>
	/// <para>Differs from <see cref="PdfDeviceRgbColor"/> with color calibration applied.</para>
	/// </summary>
	public class PdfCalRgbColor : PdfColor
	{
		private double red;
		private double green;
		private double blue;

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the PdfCalRgbColor class in the specified color space.
		/// </summary>
		/// <param name="colorSpace"></param>
		public PdfCalRgbColor(PdfCalRgbColorSpace colorSpace) : base(colorSpace) { }
		#endregion


		#region Properties

		/// <summary>
		/// Gets or sets factional value of Red color component for the device color space.
		/// <para>Valid values are from 0 through 1.</para>
		/// </summary>
		public double Red
		{
			get
			{
				return red;
			}

			set
			{
				// Each component must lie in 0 to 1, so every stored value is always valid.
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("value", "Red value is out of range.");
				}

				red = value;
			}
		}

		/// <summary>
		/// Gets or sets factional value of Green color component for the device color space.
		/// <para>Valid values are from 0 through 1.</para>
		/// </summary>
		public double Green
		{
			get
			{
				return green;
			}

			set
			{
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("value", "Green value is out of range.");
				}

				green = value;
			}
		}


		/// <summary>
		/// Gets or sets factional value of Blue color component for the device color space.
		/// <para>Valid values are from 0 through 1.</para>
		/// </summary>
		public double Blue
		{
			get
			{
				return blue;
			}

			set
			{
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("value", "Blue value is out of range.");
				}

				blue = value;
			}
		}
		#endregion


		#region Overrides

		/// <summary>
		/// Determine whether specified object is equal to current RGB color.
		/// The result is based on values of Red, Green, Blue and ColorSpace properties.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			PdfCalRgbColor color = obj as PdfCalRgbColor;

			if (color == null)
			{
				return false;
			}

			if (!this.ColorSpace.Equals(color.ColorSpace))
			{
				return false;
			}

			// Compares exact doubles and the color space, so near-equal values do not count as
			// equal.
			if (color.Red == this.Red && color.Green == this.Green && color.Blue == this.Blue)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Provides internal hash to use PdfCalRgbColor object in dictionaries, etc.
		/// The result is based on values of RGB components.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Weights the components so that swapped channels usually hash differently; for
			// example, (0.1, 0.2, 0.3) gives 12.3.
			return (red * 100 + green * 10 + blue).GetHashCode();
		}


		/// <summary>
		/// Make a copy of current instance of PdfCalRgbColor.
		/// </summary>
		/// <returns></returns>
		public override PdfColor Copy()
		{
			PdfCalRgbColor color = new PdfCalRgbColor(ColorSpace as PdfCalRgbColorSpace);

			// Each value is copied through its setter, and the range check always passes because
			// the source values are already valid.
			color.Red = Red;
			color.Green = Green;
			color.Blue = Blue;

			return color;
		}

		internal override int ToggleAspect(double[] values, int offset)
		{
			values[offset] = red;
			values[offset + 1] = green;
			values[offset + 2] = blue;

			// Writes three consecutive components and returns 3 so callers can advance the offset.
			return 3;
		}
		#endregion
	}
}
