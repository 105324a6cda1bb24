using System;
using MivaFen.Wpf;

namespace MivaFen
{
    /// <summary>
    /// Specifies default page sizes.
    /// </summary>
    public class PdfPageSize
    {
        private string pageName;
        private double pageWidth;
        private double pageHeight;

        /// <summary>
        /// Initializes a new instance of the PdfPageSize class with specified name, width and height.
        /// </summary>
        /// <param name="name">The name of the page size.</param>
        /// <param name="width">The width, in default user space units, of the page size.</param>
        /// <param name="height">The height, in default user space units, of the page size.</param>
        public PdfPageSize(string name, double width, double height)
        {
            // Values are stored as given, with no checks for orientation, sign or zero.
            pageName = name;
            pageWidth = width;
            pageHeight = height;
        }

        /// <summary>
        /// Gets the A0 predefined page size.
        /// </summary>
        public static readonly PdfPageSize A0 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1072), 2383.937, 3370.394);

        /// <summary>
        /// Gets the A1 predefined page size.
        /// </summary>
        public static readonly PdfPageSize A1 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1077), 1683.78, 2383.937);

        /// <summary>
        /// Gets the A2 predefined page size.
        /// </summary>
        public static readonly PdfPageSize A2 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1082), 1190.551, 1683.78);

        /// <summary>
        /// Gets the A3 predefined page size.
        /// </summary>
        public static readonly PdfPageSize A3 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1087), 841.89, 1190.551);

        /// <summary>
        /// Gets the A4 predefined page size.
        /// </summary>
        public static readonly PdfPageSize A4 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1092), 595.276, 841.89);

        /// <summary>
        /// Gets the A5 predefined page size.
        /// </summary>
        public static readonly PdfPageSize A5 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1097), 419.528, 595.276);

        /// <summary>
        /// Gets the A6 predefined page size.
        /// </summary>
        public static readonly PdfPageSize A6 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1102), 297.638, 419.528);

        /// <summary>
        /// Gets the A7 predefined page size.
        /// </summary>
        public static readonly PdfPageSize A7 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1107), 209.764, 297.638);

        /// <summary>
        /// Gets the A8 predefined page size.
        /// </summary>
        public static readonly PdfPageSize A8 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1112), 147.402, 209.764);

        /// <summary>
        /// Gets the A9 predefined page size.
        /// </summary>
        public static readonly PdfPageSize A9 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1117), 104.882, 147.402);

        /// <summary>
        /// Gets the A10 predefined page size.
        /// </summary>
        public static readonly PdfPageSize A10 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1122), 73.701, 104.882);

        /// <summary>
        /// Gets the B0 predefined page size.
        /// </summary>
        public static readonly PdfPageSize B0 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1129), 2834.646, 4008.189);

        /// <summary>
        /// Gets the B1 predefined page size.
        /// </summary>
        public static readonly PdfPageSize B1 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1134), 2004.094, 2834.646);

        /// <summary>
        /// Gets the B2 predefined page size.
        /// </summary>
        public static readonly PdfPageSize B2 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1139), 1417.323, 2004.094);

        /// <summary>
        /// Gets the B3 predefined page size.
        /// </summary>
        public static readonly PdfPageSize B3 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1144), 1000.63, 1417.323);

        /// <summary>
        /// Gets the B4 predefined page size.
        /// </summary>
        public static readonly PdfPageSize B4 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1149), 708.661, 1000.63);

        /// <summary>
        /// Gets the B5 predefined page size.
        /// </summary>
        public static readonly PdfPageSize B5 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1154), 498.898, 708.661);

        /// <summary>
        /// Gets the B6 predefined page size.
        /// </summary>
        public static readonly PdfPageSize B6 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1159), 354.331, 498.898);

        /// <summary>
        /// Gets the B7 predefined page size.
        /// </summary>
        public static readonly PdfPageSize B7 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1164), 249.449, 354.331);

        /// <summary>
        /// Gets the B8 predefined page size.
        /// </summary>
        public static readonly PdfPageSize B8 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1169), 175.748, 249.449);

        /// <summary>
        /// Gets the B9 predefined page size.
        /// </summary>
        public static readonly PdfPageSize B9 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1174), 124.724, 175.748);

        /// <summary>
        /// Gets the B10 predefined page size.
        /// </summary>
        public static readonly PdfPageSize B10 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1179), 87.874, 124.724);

        /// <summary>
        /// Gets the C0 predefined page size.
        /// </summary>
        public static readonly PdfPageSize C0 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1186), 2599.37, 3676.535);

        /// <summary>
        /// Gets the C1 predefined page size.
        /// </summary>
        public static readonly PdfPageSize C1 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1191), 1836.85, 2599.37);

        /// <summary>
        /// Gets the C2 predefined page size.
        /// </summary>
        public static readonly PdfPageSize C2 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1196), 1298.268, 1836.85);

        /// <summary>
        /// Gets the C3 predefined page size.
        /// </summary>
        public static readonly PdfPageSize C3 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1201), 918.425, 1298.268);

        /// <summary>
        /// Gets the C4 predefined page size.
        /// </summary>
        public static readonly PdfPageSize C4 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1206), 649.134, 918.425);

        /// <summary>
        /// Gets the C5 predefined page size.
        /// </summary>
        public static readonly PdfPageSize C5 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1211), 459.213, 649.134);

        /// <summary>
        /// Gets the C6 predefined page size.
        /// </summary>
        public static readonly PdfPageSize C6 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1216), 323.15, 459.213);

        /// <summary>
        /// Gets the C7 predefined page size.
        /// </summary>
        public static readonly PdfPageSize C7 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1221), 229.606, 323.15);

        /// <summary>
        /// Gets the C8 predefined page size.
        /// </summary>
        public static readonly PdfPageSize C8 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1226), 161.575, 229.606);

        /// <summary>
        /// Gets the C9 predefined page size.
        /// </summary>
        public static readonly PdfPageSize C9 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1231), 113.386, 161.575);

        /// <summary>
        /// Gets the C10 predefined page size.
        /// </summary>
        public static readonly PdfPageSize C10 = new PdfPageSize(MemoryInfo.BatchBuildMethod(1236), 79.37, 113.386);

        /// <summary>
        /// Gets the Letter predefined page size.
        /// </summary>
        public static readonly PdfPageSize Letter = new PdfPageSize(MemoryInfo.BatchBuildMethod(1243), 612, 792);

        /// <summary>
        /// Gets the Legal predefined page size.
        /// </summary>
        public static readonly PdfPageSize Legal = new PdfPageSize(MemoryInfo.BatchBuildMethod(1256), 612, 1008);

        /// <summary>
        /// Gets the Tabloid predefined page size.
        /// </summary>
        public static readonly PdfPageSize Tabloid = new PdfPageSize(MemoryInfo.BatchBuildMethod(1267), 792, 1224);

        /// <summary>
        /// Gets the Ledger predefined page size.
        /// </summary>
        public static readonly PdfPageSize Ledger = new PdfPageSize(MemoryInfo.BatchBuildMethod(1282), 1224, 792);

        /// <summary>
        /// Gets the Statement predefined page size.
        /// </summary>
        public static readonly PdfPageSize Statement = new PdfPageSize(MemoryInfo.BatchBuildMethod(1295), 396, 612);

        /// <summary>
        /// Gets the Folio predefined page size.
        /// </summary>
        public static readonly PdfPageSize Folio = new PdfPageSize(MemoryInfo.BatchBuildMethod(1314), 612, 936);

        /// <summary>
        /// Gets the Executive predefined page size.
        /// </summary>
        public static readonly PdfPageSize Executive = new PdfPageSize(MemoryInfo.BatchBuildMethod(1325), 540, 720);

        /// <summary>
        /// Gets the Quarto predefined page size.
        /// </summary>
        public static readonly PdfPageSize Quarto = new PdfPageSize(MemoryInfo.BatchBuildMethod(1344), 610, 780);

        /// <summary>
        /// Specifies the delta value used to compare the appropriate predefined page size.
        /// </summary>
        public static double Delta = 0.5;

        /// <summary>
        /// Gets the name of page size.
        /// </summary>
        public string Name
        {
            get
            {
                return pageName;
            }
        }

        /// <summary>
        /// Gets the width, in default user space units, of the page size.
        /// </summary>
        public double Width
        {
            get
            {
                return pageWidth;
            }
        }
        /// <summary>
        /// Gets the height, in default user space units, of the page size.
        /// </summary>
        public double Height
        {
            get
            {
                return pageHeight;
            }
        }

        /// <summary>
        /// Returns a string that represents the page size.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(MemoryInfo.BatchBuildMethod(1026), pageName, pageWidth, pageHeight);
        }

        /// <summary>
        /// Determines whether the specified object is equal to page size object.
        /// </summary>
        /// <param name="obj">The object to compare with the current page size object.</param>
        /// <returns>true if the specified object is equal to the current page size object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            PdfPageSize pageSize = obj as PdfPageSize;

            if (pageSize == null)
            {
                return false;
            }

            return this.pageWidth == pageSize.pageWidth && this.pageHeight == pageSize.pageHeight;
        }

        /// <summary>
        /// Serves as a hash function for a page size type.
        /// </summary>
        /// <returns>A hash code for the current page size.</returns>
        public override int GetHashCode()
        {
            // Width and height are scaled by different factors. A4 gives 595276000 + 841890 =
            // 596117890. The result depends only on the dimensions, in line with Equals.
            return (int)(pageWidth * 1000000) + (int)(pageHeight * 1000);
        }

        /// <summary>
        /// Determines whether the provided page size matches this page size within the specified delta.
        /// </summary>
        /// <param name="other">Another page size instance to compare.</param>
        /// <param name="delta">The delta value.</param>
        /// <returns>true if the provided page size matches this page size within the specified delta; otherwise, false.</returns>
        public bool IsMatch(PdfPageSize other, double delta)
        {
            // A null size never matches and does not throw.
            if (other == null)
            {
                return false;
            }

            return IsMatch(other.pageWidth, other.pageHeight, delta);
        }

        /// <summary>
        /// Determines whether the provided width and height matches this page size instance within the specified delta.
        /// </summary>
        /// <param name="width">The width measurement.</param>
        /// <param name="height">The height measurement.</param>
        /// <param name="delta">The delta value.</param>
        /// <returns>true if the provided dimensions matches this size within the specified delta; otherwise, false.</returns>
        public bool IsMatch(double width, double height, double delta)
        {
            // Both bounds are inclusive, and width is compared only with width. A landscape size
            // such as 842 x 595 does not match the portrait A4 entry.
            return (Math.Abs(pageWidth - width) <= delta) && (Math.Abs(pageHeight - height) <= delta);
        }

        /// <summary>
        /// Returns the predefined page size based on the width and the height of the page size.
        /// </summary>
        /// <param name="width">The width, in default user space units, of the page size.</param>
        /// <param name="height">The height, in default user space units, of the page size.</param>
        /// <returns>The predefined page size object.</returns>
        public static PdfPageSize GetPredefinedPageSize(double width, double height)
        {
            if (A0.IsMatch(width, height, Delta))
            {
                return A0;
            }

            if (A1.IsMatch(width, height, Delta))
            {
                return A1;
            }

            if (A2.IsMatch(width, height, Delta))
            {
                return A2;
            }

            if (A3.IsMatch(width, height, Delta))
            {
                return A3;
            }

            // Neighbouring series entries share an edge, for example A4 width 595.276 equals A5
            // height. A match still needs both axes, so sizes in one series do not collide.
            if (A4.IsMatch(width, height, Delta))
            {
                return A4;
            }

            if (A5.IsMatch(width, height, Delta))
            {
                return A5;
            }

            if (A6.IsMatch(width, height, Delta))
            {
                return A6;
            }

            if (A7.IsMatch(width, height, Delta))
            {
                return A7;
            }

            if (A8.IsMatch(width, height, Delta))
            {
                return A8;
            }

            if (A9.IsMatch(width, height, Delta))
            {
                return A9;
            }

            if (A10.IsMatch(width, height, Delta))
            {
                return A10;
            }

            if (B0.IsMatch(width, height, Delta))
            {
                return B0;
            }

            if (B1.IsMatch(width, height, Delta))
            {
                return B1;
            }

            if (B2.IsMatch(width, height, Delta))
            {
                return B2;
            }

            if (B3.IsMatch(width, height, Delta))
            {
                return B3;
            }

            if (B4.IsMatch(width, height, Delta))
            {
                return B4;
            }

            if (B5.IsMatch(width, height, Delta))
            {
                return B5;
            }

            if (B6.IsMatch(width, height, Delta))
            {
                return B6;
            }

            if (B7.IsMatch(width, height, Delta))
            {
                return B7;
            }

            if (B8.IsMatch(width, height, Delta))
            {
                return B8;
            }

            if (B9.IsMatch(width, height, Delta))
            {
                return B9;
            }

            if (B10.IsMatch(width, height, Delta))
            {
                return B10;
            }

            if (C0.IsMatch(width, height, Delta))
            {
                return C0;
            }

            if (C1.IsMatch(width, height, Delta))
            {
                return C1;
            }

            if (C2.IsMatch(width, height, Delta))
            {
                return C2;
            }

            if (C3.IsMatch(width, height, Delta))
            {
                return C3;
            }

            if (C4.IsMatch(width, height, Delta))
            {
                return C4;
            }

            if (C5.IsMatch(width, height, Delta))
            {
                return C5;
            }

            if (C6.IsMatch(width, height, Delta))
            {
                return C6;
            }

            if (C7.IsMatch(width, height, Delta))
            {
                return C7;
            }

            if (C8.IsMatch(width, height, Delta))
            {
                return C8;
            }

            if (C9.IsMatch(width, height, Delta))
            {
                return C9;
            }

            if (C10.IsMatch(width, height, Delta))
            {
                return C10;
            }

            if (Letter.IsMatch(width, height, Delta))
            {
                return Letter;
            }

            if (Legal.IsMatch(width, height, Delta))
            {
                return Legal;
            }

            if (Tabloid.IsMatch(width, height, Delta))
            {
                return Tabloid;
            }

            if (Ledger.IsMatch(width, height, Delta))
            {
                return Ledger;
            }

            if (Statement.IsMatch(width, height, Delta))
            {
                return Statement;
            }

            if (Folio.IsMatch(width, height, Delta))
            {
                return Folio;
            }

            if (Executive.IsMatch(width, height, Delta))
            {
                return Executive;
            }

            if (Quarto.IsMatch(width, height, Delta))
            {
                return Quarto;
            }

            // With no match, a new unnamed-series size is built from the exact input. The result
            // is never null, and callers cannot tell a miss from a hit by reference alone.
            return new PdfPageSize(MemoryInfo.BatchBuildMethod(1057), width, height);
        }
    }
}
