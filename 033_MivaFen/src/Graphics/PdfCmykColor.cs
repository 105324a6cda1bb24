/*
 * Holds one CMYK colour in the shared CMYK space as four doubles. The property setters reject
 * values outside 0..1, and the values can be written out in C, M, Y, K order for conversion.
 */
namespace MivaFen.Graphics
{
	using System;

	public class PdfCmykColor : PdfColor
	{
		private double _c;
		private double _m;
		private double _y;
		private double _k;

		public PdfCmykColor() : base(PdfCmykColorSpace.Instance)
		{
			// The default colour is 0,0,0,1, which is full black ink.
			_k = 1.0;
		}

		/// <summary>
		/// Assigns the fields directly, so these arguments skip the 0..1 checks that the property
		/// setters apply.
		/// </summary>
		public PdfCmykColor(double c, double m, double y, double k) : this()
		{
			_c = c;
			_m = m;
			_y = y;
			_k = k;
		}

		public double C
		{
			get { return _c; }
			set
			{
				if (value < 0.0 || value > 1.0)
				{
					throw new ArgumentOutOfRangeException("C", @"Value must be between 0 and 1");
				}

				_c = value;
			}
		}

		public double M
		{
			get { return _m; }
			set
			{
				if (value < 0.0 || value > 1.0)
				{
					throw new ArgumentOutOfRangeException("M", @"Value must be between 0 and 1");
				}

				_m = value;
			}
		}

		public double Y
		{
			get { return _y; }
			set
			{
				if (value < 0.0 || value > 1.0)
				{
					throw new ArgumentOutOfRangeException("Y", @"Value must be between 0 and 1");
				}

				_y = value;
			}
		}

		public double K
		{
			get { return _k; }
			set
			{
				if (value < 0.0 || value > 1.0)
				{
					throw new ArgumentOutOfRangeException("K", @"Value must be between 0 and 1");
				}

				_k = value;
			}
		}

		public override bool Equals(object obj)
		{
			var color = obj as PdfCmykColor;
			if (color == null)
				return false;

			// Uses exact double equality on all four inks.
			if ((color.C == _c && color.M == _m) && (color.Y == _y && color.K == _k))
				return true;

			return false;
		}

		public override int GetHashCode()
		{
			// Weights the inks 1000, 100, 10 and 1 so that equal colours give equal hashes.
			return (_c*1000 + _m*100 + _y*10 + _k).GetHashCode();
		}

		public override PdfColor Copy()
		{
			return new PdfCmykColor(_c, _m, _y, _k);
		}

		/// <summary>
		/// Writes C, M, Y, K at lastData and returns 4, the number of slots it used.
		/// </summary>
		internal override int UncheckAssembly(double[] versionID, int lastData)
		{
			versionID[lastData] = _c;
			versionID[lastData + 1] = _m;
			versionID[lastData + 2] = _y;
			versionID[lastData + 3] = _k;
			return 4;
		}
	}
}
