/*
 * Defines named paper dimensions as fixed width and height pairs, and maps arbitrary dimensions
 * back to one of them. GetPredefinedPageSize scans the static instances in a fixed order: the A
 * series, then B, then C, then the North American sizes. Each check uses IsMatch with the shared
 * Delta tolerance. The first hit is returned, and if nothing matches a new instance named "custom"
 * is built. Equals compares dimensions exactly while IsMatch allows a tolerance, so two sizes can
 * match without being equal.
 */
using System;

namespace MivaFen
{
	public class PdfPageSize
	{
		/// <summary>
		/// Assigned only by the constructor, so no instance, including the shared static ones,
		/// changes after creation.
		/// </summary>
		private string pageName;
		private double pageWidth;
		private double pageHeight;

		/// <summary>
		/// Stores the values as given: negative, zero or NaN dimensions are not rejected, and width
		/// is not required to be below height.
		/// </summary>
		public PdfPageSize(string name, double width, double height)
		{
			pageName = name;
			pageWidth = width;
			pageHeight = height;
		}

		/// <summary>
		/// In each series a size's width is the next smaller size's height. For example, A4 is
		/// 595.276 by 841.89 and A5 is 419.528 by 595.276. Every ISO entry is portrait, with width
		/// below height.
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
		/// Unlike the ISO series these are whole numbers. Ledger is the only catalogued size whose
		/// width exceeds its height.
		/// </summary>
		public static readonly PdfPageSize Letter = new PdfPageSize("Letter", 612D, 792D);
		public static readonly PdfPageSize Legal = new PdfPageSize("Legal", 612D, 1008D);
		public static readonly PdfPageSize Tabloid = new PdfPageSize("Tabloid", 792D, 1224D);
		/// <summary>
		/// Ledger holds the Tabloid dimensions in landscape; Statement is half of Letter.
		/// </summary>
		public static readonly PdfPageSize Ledger = new PdfPageSize("Ledger", 1224D, 792D);
		public static readonly PdfPageSize Statement = new PdfPageSize("Statement", 396D, 612D);
		public static readonly PdfPageSize Folio = new PdfPageSize("Folio", 612D, 936D);
		public static readonly PdfPageSize Executive = new PdfPageSize("Executive", 540D, 720D);
		public static readonly PdfPageSize Quarto = new PdfPageSize("Quarto", 610D, 780D);

		/// <summary>
		/// This tolerance applies to both width and height in GetPredefinedPageSize. It is a
		/// mutable static, so changing it alters every later lookup in the process. With 0.5, a
		/// page of 595.7 by 842.2 still resolves to A4, since its differences are 0.424 and 0.31.
		/// </summary>
		public static double Delta = 0.5D;

		public string Name
		{
			get
			{
				return pageName;
			}
		}

		public double Width
		{
			get
			{
				return pageWidth;
			}
		}

		public double Height
		{
			get
			{
				return pageHeight;
			}
		}

		public override string ToString()
		{
			// string.Format uses the current culture, so the decimal separator in text such as "A4
			// - 595.276x841.89" can differ between machines.
			return string.Format("{0} - {1}x{2}", pageName, pageWidth, pageHeight);
		}

		/// <summary>
		/// Equality ignores the name, so a "custom" size equals a predefined one of the same
		/// dimensions.
		/// </summary>
		public override bool Equals(object obj)
		{
			var comparable = obj as PdfPageSize;
			if (comparable == null)
				return false;

			// This is an exact double comparison: 595.276 and 595.2761 are unequal, although
			// IsMatch with Delta accepts them.
			return (pageWidth == comparable.pageWidth) && (pageHeight == comparable.pageHeight);
		}

		public override int GetHashCode()
		{
			// Width and height are scaled by different factors and truncated. Because Equals
			// requires exact equality, equal sizes always hash alike. For A4 the result is roughly
			// 595276000 + 841890.
			return (int)(pageWidth * 1000000) + (int)(pageHeight * 1000);
		}

		public bool IsMatch(PdfPageSize other, double delta)
		{
			// A null size yields false rather than an exception.
			if (other == null)
				return false;

			return IsMatch(other.Width, other.Height, delta);
		}

		/// <summary>
		/// Each difference is tested inclusively, so a difference exactly equal to delta still
		/// matches. Orientation counts: 841.89 by 595.276 does not match A4.
		/// </summary>
		public bool IsMatch(double width, double height, double delta)
		{
			if (Math.Abs(pageWidth - width) > delta)
				return false;

			if (Math.Abs(pageHeight - height) > delta)
				return false;

			return true;
		}

		/// <summary>
		/// The checks return on the first hit, so an earlier entry would win if a larger Delta made
		/// two entries overlap. At 0.5 no two catalogued entries lie that close in both dimensions.
		/// A landscape A4 falls through to "custom", because only Ledger covers a landscape shape.
		/// </summary>
		public static PdfPageSize GetPredefinedPageSize(double width, double height)
		{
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

			// A new instance is built on every unmatched call, so callers cannot rely on reference
			// identity for custom sizes.
			return new PdfPageSize("custom", width, height);
		}
	}
}
