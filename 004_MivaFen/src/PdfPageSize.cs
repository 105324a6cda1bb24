using System;

namespace MivaFen
{
	/// <summary>
	/// Represents a page size, typically relative to global user space.
	/// </summary>
	public class PdfPageSize
	{
		private string name;
		private double width;
		private double height;

		/// <summary>
		/// Creates a new instance of PdfPageSize object.
		/// </summary>
		/// <param name="name">Name. Custom page size does not have names.</param>
		/// <param name="width">Page width.</param>
		/// <param name="height">Page height.</param>
		public PdfPageSize(string name, double width, double height)
		{
			this.name = name;
			this.width = width;
			this.height = height;
		}

		#region Predefined Page Sizes

		/// <summary>
		/// Sizes are in points. Each size in a series is the next larger one halved, so the height
		/// of An equals the width of A(n-1), e.g. A4 is 595.276 x 841.89 and A3 is 841.89 x
		/// 1190.551.
		/// </summary>
		public static readonly PdfPageSize A0 = new PdfPageSize("A0", 2383.937, 3370.394);
		public static readonly PdfPageSize A1 = new PdfPageSize("A1", 1683.78, 2383.937);
		public static readonly PdfPageSize A2 = new PdfPageSize("A2", 1190.551, 1683.78);
		public static readonly PdfPageSize A3 = new PdfPageSize("A3", 841.89, 1190.551);
		public static readonly PdfPageSize A4 = new PdfPageSize("A4", 595.276, 841.89);
		public static readonly PdfPageSize A5 = new PdfPageSize("A5", 419.528, 595.276);
		public static readonly PdfPageSize A6 = new PdfPageSize("A6", 297.638, 419.528);
		public static readonly PdfPageSize A7 = new PdfPageSize("A7", 209.764, 297.638);
		public static readonly PdfPageSize A8 = new PdfPageSize("A8", 147.402, 209.764);
		public static readonly PdfPageSize A9 = new PdfPageSize("A9", 104.882, 147.402);
		public static readonly PdfPageSize A10 = new PdfPageSize("A10", 73.701, 104.882);

		public static readonly PdfPageSize B0 = new PdfPageSize("B0", 2834.646, 4008.189);
		public static readonly PdfPageSize B1 = new PdfPageSize("B1", 2004.094, 2834.646);
		public static readonly PdfPageSize B2 = new PdfPageSize("B2", 1417.323, 2004.094);
		public static readonly PdfPageSize B3 = new PdfPageSize("B3", 1000.63, 1417.323);
		public static readonly PdfPageSize B4 = new PdfPageSize("B4", 708.661, 1000.63);
		public static readonly PdfPageSize B5 = new PdfPageSize("B5", 498.898, 708.661);
		public static readonly PdfPageSize B6 = new PdfPageSize("B6", 354.331, 498.898);
		public static readonly PdfPageSize B7 = new PdfPageSize("B7", 249.449, 354.331);
		public static readonly PdfPageSize B8 = new PdfPageSize("B8", 175.748, 249.449);
		public static readonly PdfPageSize B9 = new PdfPageSize("B9", 124.724, 175.748);
		public static readonly PdfPageSize B10 = new PdfPageSize("B10", 87.874, 124.724);

		public static readonly PdfPageSize C0 = new PdfPageSize("C0", 2599.37, 3676.535);
		public static readonly PdfPageSize C1 = new PdfPageSize("C1", 1836.85, 2599.37);
		public static readonly PdfPageSize C2 = new PdfPageSize("C2", 1298.268, 1836.85);
		public static readonly PdfPageSize C3 = new PdfPageSize("C3", 918.425, 1298.268);
		public static readonly PdfPageSize C4 = new PdfPageSize("C4", 649.134, 918.425);
		public static readonly PdfPageSize C5 = new PdfPageSize("C5", 459.213, 649.134);
		public static readonly PdfPageSize C6 = new PdfPageSize("C6", 323.15, 459.213);
		public static readonly PdfPageSize C7 = new PdfPageSize("C7", 229.606, 323.15);
		public static readonly PdfPageSize C8 = new PdfPageSize("C8", 161.575, 229.606);
		public static readonly PdfPageSize C9 = new PdfPageSize("C9", 113.386, 161.575);
		public static readonly PdfPageSize C10 = new PdfPageSize("C10", 79.37, 113.386);

		/// <summary>
		/// Only portrait sizes are matched as given. A landscape A4 (841.89 x 595.276) matches no
		/// entry and comes back as a custom size.
		/// </summary>
		public static readonly PdfPageSize Letter = new PdfPageSize("Letter", 612, 792);
		public static readonly PdfPageSize Legal = new PdfPageSize("Legal", 612, 1008);
		public static readonly PdfPageSize Tabloid = new PdfPageSize("Tabloid", 792, 1224);
		/// <summary>
		/// Ledger holds the dimensions of Tabloid turned to landscape, and Statement is 5.5 x 8.5
		/// inches in portrait.
		/// </summary>
		public static readonly PdfPageSize Ledger = new PdfPageSize("Ledger", 1224, 792);
		public static readonly PdfPageSize Statement = new PdfPageSize("Statement", 396, 612);
		public static readonly PdfPageSize Folio = new PdfPageSize("Folio", 612, 936);
		public static readonly PdfPageSize Executive = new PdfPageSize("Executive", 540, 720);
		public static readonly PdfPageSize Quarto = new PdfPageSize("Quarto", 610, 780);
		#endregion

		/// <summary>
		/// This is the tolerance in points on each side that GetPredefinedPageSize uses. It is a
		/// mutable static, so changing it affects every later lookup in the process.
		/// </summary>
		public static double Delta = .5;

		/// <summary>
		/// Page size name. Predefined page sizes have names. For example A4.
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}


		/// <summary>
		/// Gets page width in points.
		/// </summary>
		public double Width
		{
			get { return this.width; }
		}

		/// <summary>
		/// Gets page height in points.
		/// </summary>
		public double Height
		{
			get { return this.height; }
		}

		/// <summary>
		/// Returns the string representation of this object.
		/// </summary>
		/// <returns>String representation of the object.</returns>
		public override string ToString()
		{
			return string.Format("[{0},{1},{2}]", this.name, this.width, this.height);
		}

		/// <summary>
		/// Checks if this object is equal another object.
		/// </summary>
		/// <param name="obj">Other object.</param>
		/// <returns>True if objects are equal, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			// Equality compares only width and height with exact double equality. The name is
			// ignored, so a custom size built with A4's exact numbers equals A4.
			PdfPageSize other = obj as PdfPageSize;

			if (other == null)
			{
				return false;
			}

			return this.width == other.width && this.height == other.height;
		}

		/// <summary>
		/// Serves as a hash function for a page size.
		/// </summary>
		/// <returns>Hash code.</returns>
		public override int GetHashCode()
		{
			// The hash only uses the integer parts of width*1e6 and height*1e3. Sizes that are
			// equal by Equals therefore hash alike. Very large widths overflow the int cast, e.g.
			// 3000 * 1e6 exceeds int.MaxValue.
			return (int)(this.width * 1000000) + (int)(this.height * 1000);
		}

		/// <summary>
		/// Check if this page size matches other page size with delta tolerance.
		/// </summary>
		public bool IsMatch(PdfPageSize other, double delta)
		{
			if (other == null)
			{
				return false;
			}

			// Only the dimensions are compared, so the name of the other size plays no part in the
			// match.
			return IsMatch(other.width, other.height, delta);
		}

		/// <summary>
		/// Check if this page size matches other page size represented by height and width with delta tolerance.
		/// </summary>
		public bool IsMatch(double width, double height, double delta)
		{
			// The check is inclusive on both sides. With delta 0.5, a width of 595.776 still
			// matches A4 (595.276) and 595.777 does not.
			if (Math.Abs(this.width - width) <= delta && Math.Abs(this.height - height) <= delta)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Get the page size object that corresponds to specified width and height.
		/// Returns predefined page size if width and height matches one, custom page size otherwise.
		/// </summary>
		public static PdfPageSize GetPredefinedPageSize(double width, double height)
		{
			// The first match in this fixed order wins. Reordering the checks changes the result
			// wherever two entries lie within Delta of each other.
			if (PdfPageSize.A0.IsMatch(width, height, Delta))
			{
				return PdfPageSize.A0;
			}
			else if (PdfPageSize.A1.IsMatch(width, height, Delta))
			{
				return PdfPageSize.A1;
			}
			else if (PdfPageSize.A2.IsMatch(width, height, Delta))
			{
				return PdfPageSize.A2;
			}
			else if (PdfPageSize.A3.IsMatch(width, height, Delta))
			{
				return PdfPageSize.A3;
			}
			else if (PdfPageSize.A4.IsMatch(width, height, Delta))
			{
				return PdfPageSize.A4;
			}
			else if (PdfPageSize.A5.IsMatch(width, height, Delta))
			{
				return PdfPageSize.A5;
			}
			else if (PdfPageSize.A6.IsMatch(width, height, Delta))
			{
				return PdfPageSize.A6;
			}
			else if (PdfPageSize.A7.IsMatch(width, height, Delta))
			{
				return PdfPageSize.A7;
			}
			else if (PdfPageSize.A8.IsMatch(width, height, Delta))
			{
				return PdfPageSize.A8;
			}
			else if (PdfPageSize.A9.IsMatch(width, height, Delta))
			{
				return PdfPageSize.A9;
			}
			else if (PdfPageSize.A10.IsMatch(width, height, Delta))
			{
				return PdfPageSize.A10;
			}
			else if (PdfPageSize.B0.IsMatch(width, height, Delta))
			{
				return PdfPageSize.B0;
			}
			else if (PdfPageSize.B1.IsMatch(width, height, Delta))
			{
				return PdfPageSize.B1;
			}
			else if (PdfPageSize.B2.IsMatch(width, height, Delta))
			{
				return PdfPageSize.B2;
			}
			else if (PdfPageSize.B3.IsMatch(width, height, Delta))
			{
				return PdfPageSize.B3;
			}
			else if (PdfPageSize.B4.IsMatch(width, height, Delta))
			{
				return PdfPageSize.B4;
			}
			else if (PdfPageSize.B5.IsMatch(width, height, Delta))
			{
				return PdfPageSize.B5;
			}
			else if (PdfPageSize.B6.IsMatch(width, height, Delta))
			{
				return PdfPageSize.B6;
			}
			else if (PdfPageSize.B7.IsMatch(width, height, Delta))
			{
				return PdfPageSize.B7;
			}
			else if (PdfPageSize.B8.IsMatch(width, height, Delta))
			{
				return PdfPageSize.B8;
			}
			else if (PdfPageSize.B9.IsMatch(width, height, Delta))
			{
				return PdfPageSize.B9;
			}
			else if (PdfPageSize.B10.IsMatch(width, height, Delta))
			{
				return PdfPageSize.B10;
			}
			else if (PdfPageSize.C0.IsMatch(width, height, Delta))
			{
				return PdfPageSize.C0;
			}
			else if (PdfPageSize.C1.IsMatch(width, height, Delta))
			{
				return PdfPageSize.C1;
			}
			else if (PdfPageSize.C2.IsMatch(width, height, Delta))
			{
				return PdfPageSize.C2;
			}
			else if (PdfPageSize.C3.IsMatch(width, height, Delta))
			{
				return PdfPageSize.C3;
			}
			else if (PdfPageSize.C4.IsMatch(width, height, Delta))
			{
				return PdfPageSize.C4;
			}
			else if (PdfPageSize.C5.IsMatch(width, height, Delta))
			{
				return PdfPageSize.C5;
			}
			else if (PdfPageSize.C6.IsMatch(width, height, Delta))
			{
				return PdfPageSize.C6;
			}
			else if (PdfPageSize.C7.IsMatch(width, height, Delta))
			{
				return PdfPageSize.C7;
			}
			else if (PdfPageSize.C8.IsMatch(width, height, Delta))
			{
				return PdfPageSize.C8;
			}
			else if (PdfPageSize.C9.IsMatch(width, height, Delta))
			{
				return PdfPageSize.C9;
			}
			else if (PdfPageSize.C10.IsMatch(width, height, Delta))
			{
				return PdfPageSize.C10;
			}
			else if (PdfPageSize.Letter.IsMatch(width, height, Delta))
			{
				return PdfPageSize.Letter;
			}
			else if (PdfPageSize.Legal.IsMatch(width, height, Delta))
			{
				return PdfPageSize.Legal;
			}
			else if (PdfPageSize.Tabloid.IsMatch(width, height, Delta))
			{
				return PdfPageSize.Tabloid;
			}
			else if (PdfPageSize.Ledger.IsMatch(width, height, Delta))
			{
				return PdfPageSize.Ledger;
			}
			else if (PdfPageSize.Statement.IsMatch(width, height, Delta))
			{
				return PdfPageSize.Statement;
			}
			else if (PdfPageSize.Folio.IsMatch(width, height, Delta))
			{
				return PdfPageSize.Folio;
			}
			else if (PdfPageSize.Executive.IsMatch(width, height, Delta))
			{
				return PdfPageSize.Executive;
			}
			else if (PdfPageSize.Quarto.IsMatch(width, height, Delta))
			{
				return PdfPageSize.Quarto;
			}
			else
			{
				// A new object is returned on every call, and it is named "Custom" rather than
				// given a null name.
				return new PdfPageSize("Custom", width, height);
			}
		}
	}
}
