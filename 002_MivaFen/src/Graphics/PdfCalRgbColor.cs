/*
 * Holds calibrated red, green and blue components, each between 0 and 1, tied to a
 * PdfCalRgbColorSpace. Every setter rejects values outside that range. Equality needs equal color
 * spaces and exactly matching components. GetComponents writes the three values in order for the
 * color space code that consumes them.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	public class PdfCalRgbColor : PdfColor
	{
		private double _red;
		private double _green;
		private double _blue;

		public PdfCalRgbColor(PdfCalRgbColorSpace colorSpace)
			: base(colorSpace)
		{

		}

		public double Red
		{
			get
			{
				return _red;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new System.ArgumentOutOfRangeException("Red", "Red cannot be less than 0 or greater than 1");
				}

				_red = value;
			}
		}

		public double Green
		{
			get
			{
				return _green;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new System.ArgumentOutOfRangeException("Green", "Green cannot be less than 0 or greater than 1");
				}

				_green = value;
			}
		}

		public double Blue
		{
			get
			{
				return _blue;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new System.ArgumentOutOfRangeException("Blue", "Blue cannot be less than 0 or greater than 1");
				}

				_blue = value;
			}
		}

		public override bool Equals(object obj)
		{
			var other = obj as PdfCalRgbColor;

			if (other == null)
			{
				return false;
			}

			if (!ColorSpace.Equals(other.ColorSpace))
			{
				return false;
			}

			return other.Red == Red && other.Green == Green && other.Blue == Blue;
		}

		public override int GetHashCode()
		{
			// Weights the components so that colors equal under Equals give equal hashes; for
			// example (0.1, 0.2, 0.3) hashes the value 0.1*100 + 0.2*10 + 0.3 = 12.3. The color
			// space is not included.
			return (_red * 100 + _green * 10 + _blue).GetHashCode();
		}

		public override PdfColor Copy()
		{
			// The copy shares the same color space object, and each stored component passes its
			// setter's range check again.
			return new PdfCalRgbColor(ColorSpace as PdfCalRgbColorSpace) { Red = Red, Green = Green, Blue = Blue };
		}

		internal override int GetComponents(double[] values, int offset)
		{
			// Writes red, green and blue at offset, offset+1 and offset+2, so the array needs
			// three free slots from offset on.
			values[offset] = Red;
			values[offset + 1] = Green;
			values[offset + 2] = Blue;

			// The returned count lets the caller move past the three values just written.
			return 3;
		}
	}
}
