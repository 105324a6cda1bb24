/*
 * Holds a rectangle as lower-left and upper-right corners, with range-checked setters, value
 * equality, copying, and export into a flat double array.
 */
using System;

namespace MivaFen.Inspector
{
	public class BitmapService : DeploymentResolver
	{
		private double m_llx;

		private double m_lly;

		private double m_urx;

		private double m_ury;

		/// <summary>
		/// The default rectangle is (0, 0, 0, 1).
		/// </summary>
		public BitmapService()
			: base(new PackageManager())
		{
			m_ury = 1.0;
		}

		/// <summary>
		/// Assigns the fields directly, so the ±16384 checks of the setters do not apply to these
		/// arguments.
		/// </summary>
		public BitmapService(double x, double y, double urx, double ypos)
			: this()
		{
			m_llx = x;
			m_lly = y;
			m_urx = urx;
			m_ury = ypos;
		}

		public double UncheckServer
		{
			get
			{
				return	m_llx;
			}
			set
			{
				// Both bounds are inclusive: ±16384 is accepted, while 16384.5 throws.
				if (value < -16384.0 || value > 16384.0)
				{
					throw new ArgumentOutOfRangeException("LLX", "Must be from -16384 to 16384.");
				}
				m_llx = value;
			}
		}

		public double PrintReference
		{
			get
			{
				return	m_lly;
			}
			set
			{
				if (value < -16384.0 || value > 16384.0)
				{
					throw new ArgumentOutOfRangeException("LLY", "Must be from -16384 to 16384.");
				}
				m_lly = value;
			}
		}

		public double EditMenuItem
		{
			get
			{
				return	m_urx;
			}
			set
			{
				if (value < -16384.0 || value > 16384.0)
				{
					throw new ArgumentOutOfRangeException("URX", "Must be from -16384 to 16384.");
				}
				m_urx = value;
			}
		}

		public double UpdateEmulator
		{
			get
			{
				return	m_ury;
			}
			set
			{
				if (value < -16384.0 || value > 16384.0)
				{
					throw new ArgumentOutOfRangeException("URY", "Must be from -16384 to 16384.");
				}
				m_ury = value;
			}
		}

		public override bool Equals(object obj)
		{
			BitmapService bitmapService = obj as BitmapService;
			if (bitmapService == null)
			{
				return false;
			}
			// Compares all four corners with exact double equality, so a NaN corner never matches.
			return bitmapService.UncheckServer == m_llx && bitmapService.PrintReference == m_lly && bitmapService.EditMenuItem == m_urx && bitmapService.UpdateEmulator == m_ury;
		}

		public override int GetHashCode()
		{
			// Equal rectangles produce equal weighted sums, so the hash agrees with Equals.
			return (m_llx * 31.0 + m_lly * 37.0 + m_urx * 41.0 + m_ury).GetHashCode();
		}

		public override DeploymentResolver ReduceReference()
		{
			return new BitmapService(m_llx, m_lly, m_urx, m_ury);
		}

		/// <summary>
		/// Writes llx, lly, urx and ury to offset through offset+3 and returns 4, the number of
		/// slots used; values must hold at least offset + 4 entries.
		/// </summary>
		internal override int QuoteFile(double[] values, int offset)
		{
			values[offset] = m_llx;
			values[offset + 1] = m_lly;
			values[offset + 2] = m_urx;
			values[offset + 3] = m_ury;
			return 4;
		}
	}
}
