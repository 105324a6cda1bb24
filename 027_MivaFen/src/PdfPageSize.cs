using System;

namespace MivaFen
{
	/// <summary>
	/// Represents page size. 
	/// </summary>
	public class PdfPageSize
	{
		#region os版字段

		string m_name;
		double m_width;
		double m_height;
				
		#endregion

		#region os版方法

		/// <summary>
		/// Initializes new instance of <see cref="PdfPageSize"/> class.
		/// </summary>
		/// <param name="name">Page size name.</param>
		/// <param name="width">Page width.</param>
		/// <param name="height">Page height.</param>
		public PdfPageSize(string name, double width, double height)
		{
			m_name = name;
			m_width = width;
			m_height = height;
		}

		/// <summary>
		/// Represents predefined A0 page size. 
		/// </summary>		
		public static readonly PdfPageSize A0 = new PdfPageSize("A0", 2383.937, 3370.394);

		/// <summary>
		/// Represents predefined A1 page size. 
		/// </summary>		
		public static readonly PdfPageSize A1 = new PdfPageSize("A1", 1683.780, 2383.937);

		/// <summary>
		/// Represents predefined A2 page size. 
		/// </summary>
		public static readonly PdfPageSize A2 = new PdfPageSize("A2", 1190.551, 1683.780);

		/// <summary>
		/// Represents predefined А3 page size. 
		/// </summary>
		public static readonly PdfPageSize A3 = new PdfPageSize("A3", 841.890, 1190.551);

		/// <summary>
		/// Represents predefined A4 page size. 
		/// </summary>
		public static readonly PdfPageSize A4 = new PdfPageSize("A4", 595.276, 841.890);

		/// <summary>
		/// Represents predefined A5 page size. 
		/// </summary>
		public static readonly PdfPageSize A5 = new PdfPageSize("A5", 419.528, 595.276);

		/// <summary>
		/// Represents predefined A6 page size. 
		/// </summary>
		public static readonly PdfPageSize A6 = new PdfPageSize("A6", 297.638, 419.528);

		/// <summary>
		/// Represents predefined A7 page size. 
		/// </summary>
		public static readonly PdfPageSize A7 = new PdfPageSize("A7", 209.764, 297.638);

		/// <summary>
		/// Represents predefined A8 page size. 
		/// </summary>
		public static readonly PdfPageSize A8 = new PdfPageSize("A8", 147.402, 209.764);

		/// <summary>
		/// Represents predefined A9 page size. 
		/// </summary>
		public static readonly PdfPageSize A9 = new PdfPageSize("A9", 104.882, 147.402);

		/// <summary>
		/// Represents predefined A10 page size. 
		/// </summary>
		public static readonly PdfPageSize A10 = new PdfPageSize("A10", 73.701, 104.882);

		/// <summary>
		/// Represents predefined B0 page size. 
		/// </summary>
		public static readonly PdfPageSize B0 = new PdfPageSize("B0", 2834.646, 4008.189);

		/// <summary>
		/// Represents predefined B1 page size. 
		/// </summary>
		public static readonly PdfPageSize B1 = new PdfPageSize("B1", 2004.094, 2834.646);

		/// <summary>
		/// Represents predefined B2 page size. 
		/// </summary>
		public static readonly PdfPageSize B2 = new PdfPageSize("B2", 1417.323, 2004.094);

		/// <summary>
		/// Represents predefined B3 page size. 
		/// </summary>
		public static readonly PdfPageSize B3 = new PdfPageSize("B3", 1000.630, 1417.323);

		/// <summary>
		/// Represents predefined B4 page size. 
		/// </summary>
		public static readonly PdfPageSize B4 = new PdfPageSize("B4", 708.661, 1000.630);

		/// <summary>
		/// Represents predefined B5 page size. 
		/// </summary>
		public static readonly PdfPageSize B5 = new PdfPageSize("B5", 498.898, 708.661);

		/// <summary>
		/// Represents predefined B6 page size. 
		/// </summary>
		public static readonly PdfPageSize B6 = new PdfPageSize("B6", 354.331, 498.898);

		/// <summary>
		/// Represents predefined B7 page size. 
		/// </summary>
		public static readonly PdfPageSize B7 = new PdfPageSize("B7", 249.449, 354.331);

		/// <summary>
		/// Represents predefined B8 page size. 
		/// </summary>
		public static readonly PdfPageSize B8 = new PdfPageSize("B8", 175.748, 249.449);

		/// <summary>
		/// Represents predefined B9 page size. 
		/// </summary>
		public static readonly PdfPageSize B9 = new PdfPageSize("B9", 124.724, 175.748);

		/// <summary>
		/// Represents predefined B10 page size. 
		/// </summary>
		public static readonly PdfPageSize B10 = new PdfPageSize("B10", 87.874, 124.724);

		/// <summary>
		/// Represents predefined C0 page size. 
		/// </summary>
		public static readonly PdfPageSize C0 = new PdfPageSize("C0", 2599.370, 3676.535);

		/// <summary>
		/// Represents predefined C1 page size. 
		/// </summary>
		public static readonly PdfPageSize C1 = new PdfPageSize("C1", 1836.850, 2599.370);

		/// <summary>
		/// Represents predefined C2 page size. 
		/// </summary>
		public static readonly PdfPageSize C2 = new PdfPageSize("C2", 1298.268, 1836.850);

		/// <summary>
		/// Represents predefined C3 page size. 
		/// </summary>
		public static readonly PdfPageSize C3 = new PdfPageSize("C3", 918.425, 1298.268);

		/// <summary>
		/// Represents predefined C4 page size. 
		/// </summary>
		public static readonly PdfPageSize C4 = new PdfPageSize("C4", 649.134, 918.425);

		/// <summary>
		/// Represents predefined C5 page size. 
		/// </summary>
		public static readonly PdfPageSize C5 = new PdfPageSize("C5", 459.213, 649.134);

		/// <summary>
		/// Represents predefined C6 page size. 
		/// </summary>
		public static readonly PdfPageSize C6 = new PdfPageSize("C6", 323.150, 459.213);

		/// <summary>
		/// Represents predefined C7 page size. 
		/// </summary>
		public static readonly PdfPageSize C7 = new PdfPageSize("C7", 229.606, 323.150);

		/// <summary>
		/// Represents predefined C8 page size. 
		/// </summary>
		public static readonly PdfPageSize C8 = new PdfPageSize("C8", 161.575, 229.606);

		/// <summary>
		/// Represents predefined C9 page size. 
		/// </summary>
		public static readonly PdfPageSize C9 = new PdfPageSize("C9", 113.386, 161.575);

		/// <summary>
		/// Represents predefined C10 page size. 
		/// </summary>
		public static readonly PdfPageSize C10 = new PdfPageSize("C10", 79.370, 113.386);

		
		/// <summary>
		/// Represents predefinedLetter page size. 
		/// </summary>
		public static readonly PdfPageSize Letter = new PdfPageSize("Letter", 612.0, 792.0);

		/// <summary>
		/// Represents predefinedLegal page size. 
		/// </summary>
		public static readonly PdfPageSize Legal = new PdfPageSize("Legal", 612.0, 1008.0);

		/// <summary>
		/// Represents predefinedTabloid page size. 
		/// </summary>
		public static readonly PdfPageSize Tabloid = new PdfPageSize("Tabloid", 792.0, 1224.0);

		/// <summary>
		/// Represents predefinedLedger page size. 
		/// </summary>
		public static readonly PdfPageSize Ledger = new PdfPageSize("Ledger", 1224.0, 792.0);

		/// <summary>
		/// Represents predefinedStatement page size. 
		/// </summary>
		public static readonly PdfPageSize Statement = new PdfPageSize("Statement", 396.0, 612.0);

		/// <summary>
		/// Represents predefinedFolio page size. 
		/// </summary>
		public static readonly PdfPageSize Folio = new PdfPageSize("Folio", 612.0, 936.0);

		/// <summary>
		/// Represents predefinedExecutive page size. 
		/// </summary>
		public static readonly PdfPageSize Executive = new PdfPageSize("Executive", 540.0, 720.0);

		/// <summary>
		/// Represents predefined Quarto page size. 
		/// </summary>
		public static readonly PdfPageSize Quarto = new PdfPageSize("Quarto", 610.0, 780.0);

		/// <summary>
		/// Represents Delta error value used by GetPredefinedPageSize method. 
		/// </summary>
		public static double Delta = 0.5;

		/// <summary>
		/// Represents page size name. 
		/// </summary>
		public string Name
		{
			get
			{
				return m_name;
			}
		}

		/// <summary>
		/// Represents page width. 
		/// </summary>	
		public double Width
		{
			get
			{
				return m_width;
			}
		}

		/// <summary>
		/// Represents page height. 
		/// </summary>	
		public double Height
		{
			get
			{
				return m_height;
			}
		}

		/// <summary>
		/// Returns a string that represents this page size. 
		/// </summary>
		/// <returns>String containing page size name and its dimensions.</returns>
		public override string ToString()
		{
			// Dimensions are formatted with the current culture, so the decimal separator varies
			// with the thread's locale.
			return String.Format("Name = {0}, (Width = {1}, Height = {2})", m_name, m_width, m_height);
		}

		/// <summary>
		/// Returns whether obj is same as this <see cref="PdfPageSize"/> instance. 
		/// </summary>
		/// <param name="obj">The object to test to this instance.</param>
		/// <returns>If equal then true.</returns>
		public override bool Equals(object obj)
		{
			// Only width and height are compared; the name is ignored, so a "Custom" size with A4
			// dimensions equals A4.
			PdfPageSize otherPageSize = obj as PdfPageSize;
			if (otherPageSize == null)
				return false;

			// Exact double comparison with no Delta tolerance, unlike IsMatch.
			if (m_width == otherPageSize.m_width && m_height == otherPageSize.m_height)
				return true;

			return false;
		}

		/// <summary>
		/// Returns the hash code for this instance that can be used by hashtable data structure.
		/// </summary>
		/// <returns>32-bit signed integer</returns>
		public override int GetHashCode()
		{
			// Equal dimensions always give equal hashes, which keeps this consistent with Equals.
			// For A4: about 595276000 + 841890 = 596117890, with each part truncated toward zero
			// by the int cast.
			return (int)(m_width * (double)1000000) + (int)(m_height * (double)1000);
		}

		/// <summary>
		/// Returns true if other width and height are matching this instance. 	
		/// </summary>
		/// <param name="other">PdfPageSize instance used for comparison.</param>
		/// <param name="delta">An delta error value used to compare this PdfPageSize instance with other</param>
		/// <returns>Returns true if other width and height are matching this instance and false if not.</returns>
		public bool IsMatch(PdfPageSize other, double delta)
		{
			// A null size never matches, and no exception is thrown.
			if (other == null)
				return false;

			return this.IsMatch(other.m_width, other.m_height, delta);
		}

		/// <summary>
		/// Returns true if width and height are matching this instance. 
		/// </summary>
		/// <param name="width">Width</param>
		/// <param name="height">Height</param>
		/// <param name="delta">An delta error value used to compare this PdfPageSize instance with pageSize</param>
		/// <returns>Returns true if width and height are matching this instance and false if not.</returns>
		public bool IsMatch(double width, double height, double delta)
		{
			// Both sides must lie within delta inclusively, and orientation matters. With delta
			// 0.5, 595.0 x 842.0 matches A4 (595.276 x 841.890), but 842.0 x 595.0 does not.
			if (Math.Abs(m_width - width) <= delta && Math.Abs(m_height - height) <= delta)
				return true;

			return false;
		}

		/// <summary>
		/// Returns predefined page size based on width and height. 
		/// </summary>
		/// <param name="width">Page width</param>
		/// <param name="height">Page hieght</param>
		/// <returns>PdfPageSize instance.</returns>
		public static PdfPageSize GetPredefinedPageSize(double width, double height)
		{
			// The first match in this order wins, so when two sizes share dimensions, the earlier
			// one is returned. Reordering these checks
			// changes results.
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
			// When nothing matches within Delta, a new "Custom" instance is built on each call, so
			// callers cannot compare the result by reference.
			return new PdfPageSize("Custom", width, height);
		}
		#endregion
    }
}
