using System;

namespace MivaFen
{
	/// @~English
	/// <summary>
	/// Represents a size of a page in a PDF document.
	/// </summary>
	public class PdfPageSize
	{
		//fields
		private string name;
		/// <summary>
		/// Dimensions are stored in points (1/72 inch). Equality, hashing and matching all compare
		/// these raw values, so the name never affects whether two sizes are considered equal.
		/// </summary>
		private double width;
		private double height;

		/// @~English
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPageSize"/> class.
		/// </summary>
		/// <param name="name">The name of the page size.</param>
		/// <param name="width">The width of the page, in points.</param>
		/// <param name="height">The height of the page, in points.</param>
		public PdfPageSize(string name, double width, double height)
		{
			// The name is kept as given, null included; ToString formats it without checking.
			this.name = name;
			this.width = width;
			this.height = height;
		}

		/// @~English
		///<summary>A0 page size.</summary>
		public static readonly PdfPageSize A0 = new PdfPageSize("A0", 2383.937, 3370.394);

		/// @~English
		///<summary>A1 page size.</summary>
		public static readonly PdfPageSize A1 = new PdfPageSize("A1", 1683.78, 2383.937);

		/// @~English
		///<summary>A2 page size.</summary>
		public static readonly PdfPageSize A2 = new PdfPageSize("A2", 1190.551, 1683.780);

		/// @~English
		///<summary>A3 page size.</summary>
		public static readonly PdfPageSize A3 = new PdfPageSize("A3", 841.89, 1190.551);

		/// @~English
		///<summary>A4 page size.</summary>
		public static readonly PdfPageSize A4 = new PdfPageSize("A4", 595.276, 841.89);

		/// @~English
		///<summary>A5 page size.</summary>
		public static readonly PdfPageSize A5 = new PdfPageSize("A5", 419.528, 595.276);

		/// @~English
		///<summary>A6 page size.</summary>
		public static readonly PdfPageSize A6 = new PdfPageSize("A6", 297.638, 419.528);

		/// @~English
		///<summary>A7 page size.</summary>
		public static readonly PdfPageSize A7 = new PdfPageSize("A7", 209.764, 297.638);

		/// @~English
		///<summary>A8 page size.</summary>
		public static readonly PdfPageSize A8 = new PdfPageSize("A8", 147.402, 209.764);

		///@~English
		///<summary>A9 page size.</summary>
		public static readonly PdfPageSize A9 = new PdfPageSize("A9", 104.882, 147.402);

		/// @~English
		///<summary>A10 page size.</summary>
		public static readonly PdfPageSize A10 = new PdfPageSize("A10", 73.701, 104.882);

		/// @~English
		///<summary>B0 page size.</summary>
		public static readonly PdfPageSize B0 = new PdfPageSize("B0", 2834.646, 4008.189);

		/// @~English
		///<summary>B1 page size.</summary>
		public static readonly PdfPageSize B1 = new PdfPageSize("B1", 2004.094, 2834.646);

		/// @~English
		///<summary>B2 page size.</summary>
		public static readonly PdfPageSize B2 = new PdfPageSize("B2", 1417.323, 2004.094);

		/// @~English
		///<summary>B3 page size.</summary>
		public static readonly PdfPageSize B3 = new PdfPageSize("B3", 1000.63, 1417.323);

		/// @~English
		///<summary>B4 page size.</summary>
		public static readonly PdfPageSize B4 = new PdfPageSize("B4", 708.661, 1000.63);

		/// @~English
		///<summary>B5 page size.</summary>
		public static readonly PdfPageSize B5 = new PdfPageSize("B5", 498.898, 708.661);

		/// @~English
		///<summary>B6 page size.</summary>
		public static readonly PdfPageSize B6 = new PdfPageSize("B6", 354.331, 498.898);

		/// @~English
		///<summary>B7 page size.</summary>
		public static readonly PdfPageSize B7 = new PdfPageSize("B7", 249.449, 354.331);

		/// @~English
		///<summary>B8 page size.</summary>
		public static readonly PdfPageSize B8 = new PdfPageSize("B8", 175.748, 249.449);

		/// @~English
		///<summary>B9 page size.</summary>
		public static readonly PdfPageSize B9 = new PdfPageSize("B9", 124.724, 175.748);

		/// @~English
		///<summary>B10 page size.</summary>
		public static readonly PdfPageSize B10 = new PdfPageSize("B10", 87.874, 124.724);

		/// @~English
		///<summary>C0 page size.</summary>
		public static readonly PdfPageSize C0 = new PdfPageSize("C0", 2599.370, 3676.535);

		/// @~English
		///<summary>C1 page size.</summary>
		public static readonly PdfPageSize C1 = new PdfPageSize("C1", 1836.85, 2599.370);

		/// @~English
		///<summary>C2 page size.</summary>
		public static readonly PdfPageSize C2 = new PdfPageSize("C2", 1298.268, 1836.85);

		/// @~English
		///<summary>C3 page size.</summary>
		public static readonly PdfPageSize C3 = new PdfPageSize("C3", 918.425, 1298.268);

		/// @~English
		///<summary>C4 page size.</summary>
		public static readonly PdfPageSize C4 = new PdfPageSize("C4", 649.134, 918.425);

		/// @~English
		///<summary>C5 page size.</summary>
		public static readonly PdfPageSize C5 = new PdfPageSize("C5", 459.213, 649.134);

		/// @~English
		///<summary>C6 page size.</summary>
		public static readonly PdfPageSize C6 = new PdfPageSize("C6", 323.150, 459.213);

		/// @~English
		///<summary>C7 page size.</summary>
		public static readonly PdfPageSize C7 = new PdfPageSize("C7", 229.606, 323.150);

		/// @~English
		///<summary>C8 page size.</summary>
		public static readonly PdfPageSize C8 = new PdfPageSize("C8", 161.575, 229.606);

		/// @~English
		///<summary>C9 page size.</summary>
		public static readonly PdfPageSize C9 = new PdfPageSize("C9", 113.386, 161.575);
		
		/// @~English
		///<summary>C10 page size.</summary>
		public static readonly PdfPageSize C10 = new PdfPageSize("C10", 79.370, 113.386);

		/// @~English
		///<summary>US Letter page size.</summary>
		public static readonly PdfPageSize Letter = new PdfPageSize("Letter", 612, 792);

		/// @~English
		///<summary>US Legal paper size.</summary>
		public static readonly PdfPageSize Legal = new PdfPageSize("Legal", 612, 1008);

		/// @~English
		///<summary>Tabloid paper size.</summary>
		public static readonly PdfPageSize Tabloid = new PdfPageSize("Tabloid", 792, 1224);

		/// @~English
		///<summary>Ledger paper size.</summary>
		public static readonly PdfPageSize Ledger = new PdfPageSize("Ledger", 1224, 792);

		/// @~English
		///<summary>Statement paper size.</summary>
		public static readonly PdfPageSize Statement = new PdfPageSize("Statement", 396, 612);

		/// @~English
		///<summary>Folio paper size.</summary>
		public static readonly PdfPageSize Folio = new PdfPageSize("Folio", 612, 936);

		///@~English
		///<summary>Executive paper size.</summary>
		public static readonly PdfPageSize Executive = new PdfPageSize("Executive", 540, 720);

		///@~English
		///<summary>Quarto paper size.</summary>
		public static readonly PdfPageSize Quarto = new PdfPageSize("Quarto", 610, 780);

		///@~English
		///<summary>Predefined page size comparison delta. Default value is 0.5.</summary>
		public static double Delta = 0.5;

		/// @~English
		/// <summary>
		/// Gets the name of the page size.
		/// </summary>
		/// <value>
		/// A <see cref="String"/> that represents the name of the page size.
		/// </value>
		public string Name { get { return name; } }

		/// @~English
		/// <summary>
		/// Gets the width of the page size, in points.
		/// </summary>
		/// <value>
		/// A <see cref="System.Double"/> that represents the width of the page size, in points.
		/// </value>
		public double Width { get { return width; } }

		///@~English
		///<summary>Gets the height of the page size, in points. </summary>
		public double Height { get { return height; } }

		///@~English
		///<summary>Returns a string that represents the current object.</summary>
		///<returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// Width and height use the current culture's number format, so the decimal separator
			// in this text can differ between machines.
			return String.Format("{0} ({1}x{2})", name, width, height);
		}

		///@~English
		///<summary>Determines whether the specified object is equal to the current object.</summary>
		///<param name="obj">The object to compare with the current object.</param>
		///<returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			PdfPageSize other = obj as PdfPageSize;
			if (other == null)
				return false;
			// Exact floating-point comparison of both dimensions, ignoring the name. Sizes with
			// different names but the same dimensions are equal here. Use IsMatch when
			// values come from parsing or arithmetic.
			return this.width == other.width && this.height == other.height;
		}

		///@~English
		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current Object.</returns>
		public override int GetHashCode()
		{
			// Width is scaled by a million and height by a thousand, and each is truncated
			// separately. For A4 this gives 595276000 + 841890. Sizes that are equal under Equals
			// always produce the same hash. The int conversions overflow for widths above about
			// 2147 points, and the result is then unspecified.
			return (int)(width * 1000000) + (int)(height * 1000);
		}

		///@~English
		///<summary>Returns true if the page size is equal to the specified page size.</summary>
		///<param name="other">Page size to compare with.</param>
		///<param name="delta">Maximum allowed difference of the dimensions.</param>
		///<returns>True if the page sizes are equal.</returns>
		public bool IsMatch(PdfPageSize other, double delta)
		{
			// A null size never matches. Unlike the overload below, this does not throw.
			if (other == null)
				return false;
			return IsMatch(other.width, other.height, delta);
		}

		///@~English
		///<summary>Returns true if the page size is equal to the specified page size.</summary>
		///<param name="width">Width of the page size to compare with.</param>
		///<param name="height">Height of the page size to compare with.</param>
		///<param name="delta">Maximum allowed difference of the dimensions.</param>
		///<returns>True if the page sizes are equal.</returns>
		public bool IsMatch(double width, double height, double delta)
		{
			// Both dimensions must be within delta, with the boundaries inclusive. Orientation
			// matters: a landscape A4 (841.89 x 595.276) does not match A4, because width is
			// compared only with width.
			if ((Math.Abs(this.width - width) <= delta) && (Math.Abs(this.height - height) <= delta))
				return true;
			else
				return false;
		}

		///@~English 
		///<summary>Returns predefined page size for a specified width and height.</summary>
		///<param name="width">Width of the page size.</param>
		///<param name="height">Height of the page size.</param>
		///<returns>Predefined page size.</returns>
		public static PdfPageSize GetPredefinedPageSize(double width, double height)
		{
			// The order of these checks decides which size wins when more than one is within
			// Delta. The first match is returned. Delta is a shared static field, so
			// changing it affects every caller.
			if (A0.IsMatch(width, height, Delta))
				return A0;
			if (A1.IsMatch(width, height, Delta))
				return A1;
			if (A2.IsMatch(width, height, Delta))
				return A2;
			if (A3.IsMatch(width, height, Delta))
				return A3;
			if (A4.IsMatch(width, height, Delta))
				return A4;
			if (A5.IsMatch(width, height, Delta))
				return A5;
			if (A6.IsMatch(width, height, Delta))
				return A6;
			if (A7.IsMatch(width, height, Delta))
				return A7;
			if (A8.IsMatch(width, height, Delta))
				return A8;
			if (A9.IsMatch(width, height, Delta))
				return A9;
			if (A10.IsMatch(width, height, Delta))
				return A10;
			if (B0.IsMatch(width, height, Delta))
				return B0;
			if (B1.IsMatch(width, height, Delta))
				return B1;
			if (B2.IsMatch(width, height, Delta))
				return B2;
			if (B3.IsMatch(width, height, Delta))
				return B3;
			if (B4.IsMatch(width, height, Delta))
				return B4;
			if (B5.IsMatch(width, height, Delta))
				return B5;
			if (B6.IsMatch(width, height, Delta))
				return B6;
			if (B7.IsMatch(width, height, Delta))
				return B7;
			if (B8.IsMatch(width, height, Delta))
				return B8;
			if (B9.IsMatch(width, height, Delta))
				return B9;
			if (B10.IsMatch(width, height, Delta))
				return B10;
			if (C0.IsMatch(width, height, Delta))
				return C0;
			if (C1.IsMatch(width, height, Delta))
				return C1;
			if (C2.IsMatch(width, height, Delta))
				return C2;
			if (C3.IsMatch(width, height, Delta))
				return C3;
			if (C4.IsMatch(width, height, Delta))
				return C4;
			if (C5.IsMatch(width, height, Delta))
				return C5;
			if (C6.IsMatch(width, height, Delta))
				return C6;
			if (C7.IsMatch(width, height, Delta))
				return C7;
			if (C8.IsMatch(width, height, Delta))
				return C8;
			if (C9.IsMatch(width, height, Delta))
				return C9;
			if (C10.IsMatch(width, height, Delta))
				return C10;
			if (Letter.IsMatch(width, height, Delta))
				return Letter;
			if (Legal.IsMatch(width, height, Delta))
				return Legal;
			if (Tabloid.IsMatch(width, height, Delta))
				return Tabloid;
			if (Ledger.IsMatch(width, height, Delta))
				return Ledger;
			if (Statement.IsMatch(width, height, Delta))
				return Statement;
			if (Folio.IsMatch(width, height, Delta))
				return Folio;
			if (Executive.IsMatch(width, height, Delta))
				return Executive;
			if (Quarto.IsMatch(width, height, Delta))
				return Quarto;
			// When nothing matches, a new instance named "Custom" is returned rather than null.
			// Callers can therefore always read Name, but they cannot tell a custom size by
			// reference equality alone.
			return new PdfPageSize("Custom", width, height);
		}
	}
}
