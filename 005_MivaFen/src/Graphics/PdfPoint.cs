using System;
using System.Globalization;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// A mutable reference type. Transform methods such as UpdateOptions change instances in place,
	/// so shared points change for every holder.
	/// </summary>
	public class PdfPoint
	{
		internal double x, y;

		public PdfPoint()
		{
			x = 0;
			y = 0;
		}

		public PdfPoint(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		public PdfPoint(PdfPoint point)
		{
			if (point == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(76958));
			}

			x = point.x;
			y = point.y;
		}
		/// <summary>
		/// Gets or sets the x-coordinate of a point
		/// </summary>
		public double X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		/// <summary>
		/// Gets or sets the y-coordinate of the point.
		/// </summary>
		public double Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		public override string ToString()
		{
			// Invariant culture keeps the decimal separator as '.' whatever the device locale.
			return String.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(76885), x, y);
		}
	}
}
