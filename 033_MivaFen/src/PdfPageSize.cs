using System;

namespace MivaFen
{
    /// <summary>
    /// Defines predefined and custom page sizes.
    /// </summary>
    public class PdfPageSize
    {
        /// <summary>
        /// Width and height are in the same units as the predefined sizes below, where Letter is
        /// 612 by 792; the 72-per-inch scale follows from Letter being 8.5 by 11 inches.
        /// </summary>
        private string _name;
        private double _width;
        private double _height;

        /// <summary>
        /// Initializes custom page size.
        /// </summary>
        /// <param name="name">Page size name.</param>
        /// <param name="width">Page width.</param>
        /// <param name="height">Page height.</param>
        public PdfPageSize(string name, double width, double height)
        {
            // No validation is done, so a null name, zero, negative or NaN dimensions are stored
            // as given and flow into ToString, Equals and matching.
            _name = name;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// Predefined A0 page size.
        /// </summary>
        public static readonly PdfPageSize A0 = new PdfPageSize("A0", 2383.937, 3370.394);
        /// <summary>
        /// Predefined A1 page size.
        /// </summary>
        public static readonly PdfPageSize A1 = new PdfPageSize("A1", 1683.78, 2383.937);
        /// <summary>
        /// Predefined A2 page size.
        /// </summary>
        public static readonly PdfPageSize A2 = new PdfPageSize("A2", 1190.551, 1683.78);
        /// <summary>
        /// Predefined A3 page size.
        /// </summary>
        public static readonly PdfPageSize A3 = new PdfPageSize("A3", 841.89, 1190.551);
        /// <summary>
        /// Predefined A4 page size.
        /// </summary>
        public static readonly PdfPageSize A4 = new PdfPageSize("A4", 595.276, 841.89);
        /// <summary>
        /// Predefined A5 page size.
        /// </summary>
        public static readonly PdfPageSize A5 = new PdfPageSize("A5", 419.528, 595.276);
        /// <summary>
        /// Predefined A6 page size.
        /// </summary>
        public static readonly PdfPageSize A6 = new PdfPageSize("A6", 297.638, 419.528);
        /// <summary>
        /// Predefined A7 page size.
        /// </summary>
        public static readonly PdfPageSize A7 = new PdfPageSize("A7", 209.764, 297.638);
        /// <summary>
        /// Predefined A8 page size.
        /// </summary>
        public static readonly PdfPageSize A8 = new PdfPageSize("A8", 147.402, 209.764);
        /// <summary>
        /// Predefined A9 page size.
        /// </summary>
        public static readonly PdfPageSize A9 = new PdfPageSize("A9", 104.882, 147.402);
        /// <summary>
        /// Predefined A10 page size.
        /// </summary>
        public static readonly PdfPageSize A10 = new PdfPageSize("A10", 73.701, 104.882);
        /// <summary>
        /// Predefined B0 page size.
        /// </summary>
        public static readonly PdfPageSize B0 = new PdfPageSize("B0", 2834.646, 4008.189);
        /// <summary>
        /// Predefined B1 page size.
        /// </summary>
        public static readonly PdfPageSize B1 = new PdfPageSize("B1", 2004.094, 2834.646);
        /// <summary>
        /// Predefined B2 page size.
        /// </summary>
        public static readonly PdfPageSize B2 = new PdfPageSize("B2", 1417.323, 2004.094);
        /// <summary>
        /// Predefined B3 page size.
        /// </summary>
        public static readonly PdfPageSize B3 = new PdfPageSize("B3", 1000.63, 1417.323);
        /// <summary>
        /// Predefined B4 page size.
        /// </summary>
        public static readonly PdfPageSize B4 = new PdfPageSize("B4", 708.661, 1000.63);
        /// <summary>
        /// Predefined B5 page size.
        /// </summary>
        public static readonly PdfPageSize B5 = new PdfPageSize("B5", 498.898, 708.661);
        /// <summary>
        /// Predefined B6 page size.
        /// </summary>
        public static readonly PdfPageSize B6 = new PdfPageSize("B6", 354.331, 498.898);
        /// <summary>
        /// Predefined B7 page size.
        /// </summary>
        public static readonly PdfPageSize B7 = new PdfPageSize("B7", 249.449, 354.331);
        /// <summary>
        /// Predefined B8 page size.
        /// </summary>
        public static readonly PdfPageSize B8 = new PdfPageSize("B8", 175.748, 249.449);
        /// <summary>
        /// Predefined B9 page size.
        /// </summary>
        public static readonly PdfPageSize B9 = new PdfPageSize("B9", 124.724, 175.748);
        /// <summary>
        /// Predefined B10 page size.
        /// </summary>
        public static readonly PdfPageSize B10 = new PdfPageSize("B10", 87.874, 124.724);
        /// <summary>
        /// Predefined C0 page size.
        /// </summary>
        public static readonly PdfPageSize C0 = new PdfPageSize("C0", 2599.37, 3676.535);
        /// <summary>
        /// Predefined C1 page size.
        /// </summary>
        public static readonly PdfPageSize C1 = new PdfPageSize("C1", 1836.85, 2599.37);
        /// <summary>
        /// Predefined C2 page size.
        /// </summary>
        public static readonly PdfPageSize C2 = new PdfPageSize("C2", 1298.268, 1836.85);
        /// <summary>
        /// Predefined C3 page size.
        /// </summary>
        public static readonly PdfPageSize C3 = new PdfPageSize("C3", 918.425, 1298.268);
        /// <summary>
        /// Predefined C4 page size.
        /// </summary>
        public static readonly PdfPageSize C4 = new PdfPageSize("C4", 649.134, 918.425);
        /// <summary>
        /// Predefined C5 page size.
        /// </summary>
        public static readonly PdfPageSize C5 = new PdfPageSize("C5", 459.213, 649.134);
        /// <summary>
        /// Predefined C6 page size.
        /// </summary>
        public static readonly PdfPageSize C6 = new PdfPageSize("C6", 323.15, 459.213);
        /// <summary>
        /// Predefined C7 page size.
        /// </summary>
        public static readonly PdfPageSize C7 = new PdfPageSize("C7", 229.606, 323.15);
        /// <summary>
        /// Predefined C8 page size.
        /// </summary>
        public static readonly PdfPageSize C8 = new PdfPageSize("C8", 161.575, 229.606);
        /// <summary>
        /// Predefined C9 page size.
        /// </summary>
        public static readonly PdfPageSize C9 = new PdfPageSize("C9", 113.386, 161.575);
        /// <summary>
        /// Predefined C10 page size.
        /// </summary>
        public static readonly PdfPageSize C10 = new PdfPageSize("C10", 79.37, 113.386);
        /// <summary>
        /// Predefined Letter page size.
        /// </summary>
        public static readonly PdfPageSize Letter = new PdfPageSize("Letter", 612, 792);
        /// <summary>
        /// Predefined Legal page size.
        /// </summary>
        public static readonly PdfPageSize Legal = new PdfPageSize("Legal", 612, 1008);
        /// <summary>
        /// Predefined Tabloid page size.
        /// </summary>
        public static readonly PdfPageSize Tabloid = new PdfPageSize("Tabloid", 792, 1224);
        /// <summary>
        /// Predefined Ledger page size.
        /// </summary>
        public static readonly PdfPageSize Ledger = new PdfPageSize("Ledger", 1224, 792);
        /// <summary>
        /// Predefined Statement page size.
        /// </summary>
        public static readonly PdfPageSize Statement = new PdfPageSize("Statement", 396, 612);
        /// <summary>
        /// Predefined Folio page size.
        /// </summary>
        public static readonly PdfPageSize Folio = new PdfPageSize("Folio", 612, 936);
        /// <summary>
        /// Predefined Executive page size.
        /// </summary>
        public static readonly PdfPageSize Executive = new PdfPageSize("Executive", 540, 720);
        /// <summary>
        /// Predefined Quarto page size.
        /// </summary>
        public static readonly PdfPageSize Quarto = new PdfPageSize("Quarto", 610, 780);

        /// <summary>
        /// Acceptable value between predefined paging sizes and physical page size. 
        /// Default value is 0.5.
        /// </summary>
        public static double Delta = 0.5;

        /// <summary>
        /// Gets page size name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets page width.
        /// </summary>
        public double Width
        {
            get
            {
                return _width;
            }
        }

        /// <summary>
        /// Gets page height.
        /// </summary>
        public double Height
        {
            get
            {
                return _height;
            }
        }

        /// <summary>
        /// Gets string representation of page size object.
        /// </summary>
        /// <returns>String representation of page size object.</returns>
        public override string ToString()
        {
            // Produces text such as "A4 (595.276 * 841.89)"; numbers use the current culture, so
            // the decimal separator can differ between machines.
            return string.Format("{0} ({1} * {2})", _name, _width, _height);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>True if the object is a page size with the same width and height.</returns>
        public override bool Equals(object obj)
        {
            // Name is ignored by equality, so two sizes with the same dimensions but different
            // names compare equal, and a custom size equals a predefined one only if both values
            // are bit-for-bit the same.
            PdfPageSize pageSize = obj as PdfPageSize;

            if (pageSize == null)
                return false;

            // Exact floating-point comparison; sizes that differ only by rounding are unequal
            // here, which is what IsMatch with a delta is for.
            return ((_width == pageSize._width) && (_height == pageSize._height));
        }

        /// <summary>
        /// Returns hash code for current object.
        /// </summary>
        /// <returns>Hash code computed from width and height.</returns>
        public override int GetHashCode()
        {
            // Width weighs 1000 times more than height so that swapped dimensions usually hash
            // differently; A4 gives (int)595276000 + (int)841890 = 596117890. Widths above about
            // 2147 overflow the int cast, whose result is then unspecified, but equal objects
            // still get equal hashes because the same doubles go in.
            return (int)(_width * 1000000) + (int)(_height * 1000);
        }

        /// <summary>
        /// Determines whether the specified page size is equal to the current page size.
        /// </summary>
        /// <param name="other">The specified page size to compare.</param>
        /// <param name="delta">Acceptable value between pages sizes.</param>
        /// <returns>True if both dimensions differ by no more than delta.</returns>
        public bool IsMatch(PdfPageSize other, double delta)
        {
            // A null size never matches, rather than throwing.
            if (other == null)
                return false;

            return IsMatch(other._width, other._height, delta);
        }

        /// <summary>
        /// Determines whether the specified page size is equal to the current page size.
        /// </summary>
        /// <param name="width">The specified page width to compare.</param>
        /// <param name="height">The specified page height to compare.</param>
        /// <param name="delta">Acceptable value between pages sizes.</param>
        /// <returns>True if both dimensions differ by no more than delta.</returns>
        public bool IsMatch(double width, double height, double delta)
        {
            // The comparison is orientation sensitive: a landscape A4 of 841.89 by 595.276 does
            // not match A4, and a negative delta makes every call false.
            return (Math.Abs(_width - width) <= delta && Math.Abs(_height - height) <= delta);
        }

        /// <summary>
        /// Gets predefined page size instance by width and height;
        /// otherwise returns new instance of custom page size.
        /// </summary>
        /// <param name="width">Page width.</param>
        /// <param name="height">Page height.</param>
        /// <returns>Matching predefined page size or a new custom page size.</returns>
        public static PdfPageSize GetPredefinedPageSize(double width, double height)
        {
            // Checks run in a fixed order and the first hit wins; adding sizes earlier in the
            // chain can change which instance callers get back.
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
            
            // Nothing matched within Delta, so a fresh instance named "Unknown" is returned on
            // each call; compare it by value, not by reference.
            return new PdfPageSize("Unknown", width, height);
        }
    }
}
