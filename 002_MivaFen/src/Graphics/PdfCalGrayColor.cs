/*
 * Holds one calibrated gray value, always between 0 and 1, tied to a PdfCalGrayColorSpace. Two
 * colors are equal only when their color spaces are equal and their gray values match exactly.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	public class PdfCalGrayColor : PdfColor
	{
		private double _gray;

		public PdfCalGrayColor(PdfCalGrayColorSpace colorSpace)
			: base(colorSpace)
		{

		}

		public double Gray
		{
			get
			{
				return _gray;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new System.ArgumentOutOfRangeException("Gray", "Gray cannot be less than 0 or greater than 1");
				}

				_gray = value;
			}
		}

		public override bool Equals(object obj)
		{
			var other = obj as PdfCalGrayColor;

			if (other == null)
			{
				return false;
			}

			if (!ColorSpace.Equals(other.ColorSpace))
			{
				return false;
			}

			return other.Gray == Gray;
		}

		public override int GetHashCode()
		{
			return Gray.GetHashCode();
		}

		public override PdfColor Copy()
		{
			// The copy refers to the same color space object, and the stored Gray passes the
			// setter's range check again without error.
			return new PdfCalGrayColor(ColorSpace as PdfCalGrayColorSpace) { Gray = Gray };
		}

		internal override int GetComponents(double[] values, int offset)
		{
			values[offset] = Gray;

			return 1;
		}
	}
}
