using System;

namespace MivaFen
{
	/// <summary>
	/// Represent pdf document page size (width and height are expressed in units of 1/72 of an inch).
	/// </summary>
	public class PdfPageSize
	{
		/// <summary>
		/// These fields are set only in the constructor and have no setters, so the shared
		/// predefined instances cannot be altered by callers.
		/// </summary>
		private string name;
		private double width;
		private double height;

		/// <summary>
		/// Creates a new instance of PdfPageSize.
		/// </summary>
		/// <param name="name">Size name</param>
		/// <param name="width">Width in units of 1/72 of an inch.</param>
		/// <param name="height">Height in units of 1/72 of an inch.</param>
        public PdfPageSize(string name, double width, double height)
        {
            // The arguments are not validated. Zero, negative or swapped dimensions are stored as
            // given and orientation is preserved.
            this.name = name;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// <para>Gets predefined A0 page size. The value of this field is 2383.937×3370.394 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize A0 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeA0Name, 2383.937d, 3370.394d);

        /// <summary>
        /// <para>Gets A1 predefined page size. The value of this field is 1683.78×2383.937 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize A1 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeA1Name, 1683.78d, 2383.937d);

        /// <summary>
        /// <para>Gets A2 predefined page size. The value of this field is 1190.551×1683.78 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize A2 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeA2Name, 1190.551d, 1683.78d);

        /// <summary>
        /// <para>Gets A3 predefined page size. The value of this field is 841.890×1190.551 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize A3 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeA3Name, 841.89d, 1190.551d);

        /// <summary>
        /// <para>Gets predefined A4 page size. The value of this field is 595.276×841.890 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>       
        public static readonly PdfPageSize A4 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeA4Name, 595.276d, 841.890d);

        /// <summary>
        /// <para>Gets predefined A5 page size. The value of this field is 419.528×595.276 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize A5 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeA5Name, 419.528, 595.276);

        /// <summary>
        /// <para>Gets predefined A6 page size. The value of this field is 297.638×419.528 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize A6 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeA6Name, 297.638, 419.528);

        /// <summary>
        /// <para>Gets predefined A7 page size. The value of this field is 209.764×297.638 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize A7 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeA7Name, 209.764, 297.638);

        /// <summary>
        /// <para>Gets predefined A8 page size. The value of this field is 147.402×209.764 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize A8 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeA8Name, 147.402, 209.764);

        /// <summary>
        /// <para>Gets predefined A9 page size. The value of this field is 104.882×147.402 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize A9 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeA9Name, 104.882, 147.402);

        /// <summary>
        /// <para>Gets predefined A10 page size. The value of this field is 73.701×104.882 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize A10 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeA10Name, 73.701, 104.882);

        /// <summary>
        /// <para>Gets predefined B0 page size. The value of this field is 2834.646×4008.189 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize B0 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeB0Name, 2834.646, 4008.189);

        /// <summary>
        /// <para>Gets B1 predefined page size. The value of this field is 2004.094×2834.646 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize B1 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeB1Name, 2004.094, 2834.646);

        /// <summary>
        /// <para>Gets B2 predefined page size. The value of this field is 1417.323×2004.094 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize B2 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeB2Name, 1417.323, 2004.094);

        /// <summary>
        /// <para>Gets B3 predefined page size. The value of this field is 1000.630×1417.323 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize B3 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeB3Name, 1000.63, 1417.323);

        /// <summary>
        /// <para>Gets predefined B4 page size. The value of this field is 708.661×1000.630 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize B4 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeB4Name, 708.661, 1000.630);

        /// <summary>
        /// <para>Gets predefined B5 page size. The value of this field is 498.898×708.661 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize B5 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeB5Name, 498.898, 708.661);

        /// <summary>
        /// <para>Gets predefined B6 page size. The value of this field is 354.331×498.898 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize B6 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeB6Name, 354.331, 498.898);

        /// <summary>
        /// <para>Gets predefined B7 page size. The value of this field is 249.449×354.331 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize B7 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeB7Name, 249.449, 354.331);

        /// <summary>
        /// <para>Gets predefined B8 page size. The value of this field is 175.748×249.449 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize B8 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeB8Name, 175.748, 249.449);

        /// <summary>
        /// <para>Gets predefined B9 page size. The value of this field is 124.724×175.748 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize B9 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeB9Name, 124.724, 175.748);

        /// <summary>
        /// <para>Gets predefined B10 page size. The value of this field is 87.874×124.724 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize B10 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeB10Name, 87.874, 124.724);

        /// <summary>
        /// <para>Gets predefined C0 page size. The value of this field is 2599.370×3676.535 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize C0 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeC0Name, 2599.370, 3676.535);

        /// <summary>
        /// <para>Gets predefined C1 page size. The value of this field is 1836.850×2599.370 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize C1 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeC1Name, 1836.850, 2599.370);

        /// <summary>
        /// <para>Gets predefined C2 page size. The value of this field is 1298.268×1836.850 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize C2 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeC2Name, 1298.268, 1836.850);

        /// <summary>
        /// <para>Gets predefined C3 page size. The value of this field is 918.425×1298.268 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize C3 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeC3Name, 918.425, 1298.268);

        /// <summary>
        /// <para>Gets predefined C4 page size. The value of this field is 649.134×918.425 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize C4 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeC4Name, 649.134, 918.425);

        /// <summary>
        /// <para>Gets predefined C5 page size. The value of this field is 459.213×649.134 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize C5 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeC5Name, 459.213, 649.134);

        /// <summary>
        /// <para>Gets predefined C6 page size. The value of this field is 323.150×459.213 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize C6 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeC6Name, 323.150, 459.213);

        /// <summary>
        /// <para>Gets predefined C7 page size. The value of this field is 229.606×323.150 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize C7 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeC7Name, 229.606, 323.150);

        /// <summary>
        /// <para>Gets predefined C8 page size. The value of this field is 161.575×229.606 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize C8 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeC8Name, 161.575, 229.606);

        /// <summary>
        /// <para>Gets predefined C9 page size. The value of this field is 113.386×161.575 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize C9 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeC9Name, 113.386, 161.575);

        /// <summary>
        /// <para>Gets predefined C10 page size. The value of this field is 79.370×113.386 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize C10 = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeC10Name, 79.370, 113.386);

        /// <summary>
        /// <para>Gets Letter predefined (8.5 x 11 in) page size. The value of this field is 612×792 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize Letter = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeLetterName, 612d, 792d);

        /// <summary>
        /// <para>Gets Legal predefined (8.5 x 14 in) page size(US legal size). The value of this field is 612×1008 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize Legal = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeLegalName, 612d, 1008d);

        /// <summary>
        /// <para>Gets Tabloid predefined (11 x 17 in) page size. The value of this field is 792×1224 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize Tabloid = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeTabloidName, 792d, 1224d);

        /// <summary>
        /// <para>Gets Ledger predefined (17 x 11 inches) page size. The value of this field is 1224x792 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize Ledger = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeLedgerName, 1224d, 792d);

        /// <summary>
        /// <para>Gets Statement page size(5.5 x 8.5 in). The value of this field is 396x612. points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize Statement = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeStatementName, 396d, 612d);

        /// <summary>
        /// <para>Gets folio page size (8.5 x 13 in). The value of this field is 612x936 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize Folio = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeFolioName, 612d, 936d);

        /// <summary>
        /// <para>Gets executive page size (7.25 × 10.5 in). The value of this field is 540x720 points.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize Executive = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeExecutiveName, 540d, 720d);

        /// <summary>
        /// <para>Gets quarto printer paper predefined (8 x 10 inches) page size. The value of this field is 610x780.</para>
        /// <para>Values are expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public static readonly PdfPageSize Quarto = new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeQuartoName, 610d, 780d);

		/// <summary>
		/// <para>Gets or sets delta used when comparing width and height while determining page size.</para>
		/// <para>Default value is 0.5.</para>
		/// </summary>
        public static double Delta = 0.5;

		/// <summary>
		/// <para>Gets name of the predefined size.</para>
		/// </summary>
        public string Name
        {
            get { return name; }
        }

		/// <summary>
		/// <para>Gets width of the predefined size. Value is expressed in units of 1/72 of an inch.</para>
		/// </summary>
        public double Width
        {
            get { return width; }
        }

        /// <summary>
        /// <para>Gets height of the predefined size. Value is expressed in units of 1/72 of an inch.</para>
        /// </summary>
        public double Height
        {
            get { return height; }
        }

		/// <summary>
		/// <para>Returns a string that represents page size.</para>
		/// </summary>
		/// <returns>A string that represents page size.</returns>
		public override string ToString()
		{
            // The format string receives the name, width and height in that order, so its
            // placeholders must follow that order.
            return string.Format(MivozaResourceProvider.ProvidePdfPageSizeToString, name, width, height);
		}

		/// <summary>
		/// Determines whether the specified System.Object is equal to the current page size.
		/// </summary>
		/// <param name="obj">The page size to compare</param>
		/// <returns>true if values of Width and Height are the same; false otherwise.</returns>
		public override bool Equals(object obj)
		{
			// Null and objects of any other type both end up as null here and compare unequal.
			var size = obj as PdfPageSize;

			if (size == null)
			{
				return false;
			}

            // The comparison is exact and ignores the name. A user-defined 612x792 size is equal
            // to Letter, while 612.0001x792 is not. Use IsMatch for a tolerant comparison.
            return width == size.width && height == size.height;
		}

		/// <summary>
		/// Returns the hash code for this page size.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
            // Sizes that Equals treats as equal have identical doubles, so they always produce the
            // same hash. For A4: (int)(595.276 * 1000000) = 595276000, plus (int)(841.890 * 1000)
            // = 841890, gives 596117890.
            return ((int) (width * 1000000)) + (int) (height * 1000);
		}

		/// <summary>
		/// <para>Determines whether the specified PdfPageSize is equal to the current PdfPageSize.</para>
		/// <para>Compares with the specified difference.</para>
		/// </summary>
		/// <param name="other">The page size to compare</param>
		/// <param name="delta">The allowed difference.</param>
		/// <returns>true if values of Width and Height are the same; false otherwise.</returns>
        public bool IsMatch(PdfPageSize other, double delta)
        {
            // A null size is treated as a non-match rather than an error.
            if (other == null)
            {
                return false;
            }

            return IsMatch(other.width, other.height, delta);
        }

		/// <summary>
		/// <para>Determines whether the specified width and height are equal to the current PdfPageSize.</para>
		/// <para>Compares with the specified difference.</para>
		/// </summary>
		/// <param name="width">The width to compare</param>
		/// <param name="height">The height to compare</param>
		/// <param name="delta">The allowed difference.</param>
		/// <returns>true if values of Width and Height are the same; false otherwise.</returns>
        public bool IsMatch(double width, double height, double delta)
        {
            // Both bounds are inclusive. For A4 (595.276x841.890) with delta 0.5, an input of
            // 595.0x842.3 differs by 0.276 and 0.41 and matches, while 595.9 differs by 0.624 and
            // does not. A negative delta never matches, and neither does a NaN width or height.
            return (Math.Abs(this.width - width) <= delta) && (Math.Abs(this.height - height) <= delta);
        }

        /// <summary>
        /// <para>Gets pdf page size based on page width and height.</para>
        /// </summary>
        /// <param name="width">The value of the width in units of 1/72 of an inch.</param>
        /// <param name="height">The value of the height in units of 1/72 of an inch.</param>
        /// <returns>A PdfPageSize object that represents requested page size.</returns>
        public static PdfPageSize GetPredefinedPageSize(double width, double height)
        {
            // Candidates are tried in declaration order and the first hit wins. At the default
            // Delta of 0.5 no two entries lie within 0.5 of each other in both dimensions, so
            // order only matters if Delta is raised. For example, with Delta 12 a Quarto input of
            // 610x780 would come back as Letter (612x792), because Letter is checked first.
            if (A0.IsMatch(width, height, PdfPageSize.Delta))
            {
                return A0;
            }

            if (A1.IsMatch(width, height, PdfPageSize.Delta))
            {
                return A1;
            }

            if (A2.IsMatch(width, height, PdfPageSize.Delta))
            {
                return A2;
            }

            if (A3.IsMatch(width, height, PdfPageSize.Delta))
            {
                return A3;
            }

            if (A4.IsMatch(width, height, PdfPageSize.Delta))
            {
                return A4;
            }

            if (A5.IsMatch(width, height, PdfPageSize.Delta))
            {
                return A5;
            }

            if (A6.IsMatch(width, height, PdfPageSize.Delta))
            {
                return A6;
            }

            if (A7.IsMatch(width, height, PdfPageSize.Delta))
            {
                return A7;
            }

            if (A8.IsMatch(width, height, PdfPageSize.Delta))
            {
                return A8;
            }

            if (A9.IsMatch(width, height, PdfPageSize.Delta))
            {
                return A9;
            }

            if (A10.IsMatch(width, height, PdfPageSize.Delta))
            {
                return A10;
            }

            if (B0.IsMatch(width, height, PdfPageSize.Delta))
            {
                return B0;
            }

            if (B1.IsMatch(width, height, PdfPageSize.Delta))
            {
                return B1;
            }

            if (B2.IsMatch(width, height, PdfPageSize.Delta))
            {
                return B2;
            }

            if (B3.IsMatch(width, height, PdfPageSize.Delta))
            {
                return B3;
            }

            if (B4.IsMatch(width, height, PdfPageSize.Delta))
            {
                return B4;
            }

            if (B5.IsMatch(width, height, PdfPageSize.Delta))
            {
                return B5;
            }

            if (B6.IsMatch(width, height, PdfPageSize.Delta))
            {
                return B6;
            }

            if (B7.IsMatch(width, height, PdfPageSize.Delta))
            {
                return B7;
            }

            if (B8.IsMatch(width, height, PdfPageSize.Delta))
            {
                return B8;
            }

            if (B9.IsMatch(width, height, PdfPageSize.Delta))
            {
                return B9;
            }

            if (B10.IsMatch(width, height, PdfPageSize.Delta))
            {
                return B10;
            }

            if (C0.IsMatch(width, height, PdfPageSize.Delta))
            {
                return C0;
            }

            if (C1.IsMatch(width, height, PdfPageSize.Delta))
            {
                return C1;
            }

            if (C2.IsMatch(width, height, PdfPageSize.Delta))
            {
                return C2;
            }

            if (C3.IsMatch(width, height, PdfPageSize.Delta))
            {
                return C3;
            }

            if (C4.IsMatch(width, height, PdfPageSize.Delta))
            {
                return C4;
            }

            if (C5.IsMatch(width, height, PdfPageSize.Delta))
            {
                return C5;
            }

            if (C6.IsMatch(width, height, PdfPageSize.Delta))
            {
                return C6;
            }

            if (C7.IsMatch(width, height, PdfPageSize.Delta))
            {
                return C7;
            }

            if (C8.IsMatch(width, height, PdfPageSize.Delta))
            {
                return C8;
            }

            if (C9.IsMatch(width, height, PdfPageSize.Delta))
            {
                return C9;
            }

            if (C10.IsMatch(width, height, PdfPageSize.Delta))
            {
                return C10;
            }

            if (Letter.IsMatch(width, height, PdfPageSize.Delta))
            {
                return Letter;
            }

            if (Legal.IsMatch(width, height, PdfPageSize.Delta))
            {
                return Legal;
            }

            if (Tabloid.IsMatch(width, height, PdfPageSize.Delta))
            {
                return Tabloid;
            }

            if (Ledger.IsMatch(width, height, PdfPageSize.Delta))
            {
                return Ledger;
            }

            if (Statement.IsMatch(width, height, PdfPageSize.Delta))
            {
                return Statement;
            }

            if (Folio.IsMatch(width, height, PdfPageSize.Delta))
            {
                return Folio;
            }

            if (Executive.IsMatch(width, height, PdfPageSize.Delta))
            {
                return Executive;
            }

            if (Quarto.IsMatch(width, height, PdfPageSize.Delta))
            {
                return Quarto;
            }

            // Nothing matched within Delta, so a fresh, uncached instance is returned with the
            // user-defined name and the exact width and height passed in.
            return new PdfPageSize(MivozaResourceProvider.ProvidePdfPageSizeUserDefinedName, width, height);
        }   
    }
}
