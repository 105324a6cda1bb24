/*
 * Holds constant data for the built-in CJK fonts, which PdfCjkStandardFont.CreateCosFont reads
 * when it assembles the font dictionaries. FontNames has 32 entries indexed by the family number
 * x. Every other table has 8 rows indexed by x / 4, so for x = 5, FontNames[5] gives "DLC02" and
 * row 1 supplies the rest.
 */
using System;

namespace MivaFen.Win
{
	internal class CjkFontTables
	{
		public CjkFontTables()
		{
		}

		/// <summary>
		/// Indexed by the family number itself, so valid family numbers run from 0 to 31.
		/// </summary>
		internal static string[] FontNames = {
														 "AdobeHeitiStd-Regular",
														 "AdobeMingStd-Light",
														 "AdobeMyungjoStd-Medium",
														 "AdobeSongStd-Light",
														 "DLC01",
														 "DLC02",
														 "DLC03",
														 "DLC04",
														 "DLC05",
														 "DLC06",
														 "DLC07",
														 "DLC08",
														 "DLC09",
														 "DLC10",
														 "DLC11",
														 "DLC12",
														 "DLC13",
														 "DLC14",
														 "DLC15",
														 "DLC16",
														 "DLC17",
														 "DLC18",
														 "DLC19",
														 "DLC20",
														 "DLC21",
														 "DLC22",
														 "DLC23",
														 "DLC24",
														 "DLC25",
														 "DLC26",
														 "DLC27",
														 "DLC28"
													 };

		/// <summary>
		/// Written unparsed as the descendant font's W entry, alongside a DW of 1000.
		/// </summary>
		internal static string[] Widths = {
																"1000 1000 1000 1000 1000 500 500 0 942 885 500",
																"1000 1000 1000 1000 1000 500 500 0 942 885 500",
																"1000 1000 1000 1000 1000 500 500 0 942 885 500",
																"1000 1000 1000 1000 1000 500 500 500 500 1000 500",
																"1000 1000 1000 1000 1000 500 500 500 500 1000 500",
																"1000 1000 1000 1000 1000 500 500 500 500 1000 500",
																"1000 1000 1000 1000 1000 500 500 500 500 1000 500",
																"1000 1000 1000 1000 1000 500 500 500 500 1000 500"
															};

		/// <summary>
		/// Becomes the Type0 font's Encoding name.
		/// </summary>
		internal static string[] EncodingNames = {
														  "UniJIS-UCS2-H", "UniJIS-UCS2-H", "UniJIS-UCS2-H", "UniGB-UCS2-H",
														  "UniGB-UCS2-H", "UniCNS-UCS2-H",   "UniCNS-UCS2-H",   "UniKS-UCS2-H"
													  };

		/// <summary>
		/// Stored as the font descriptor's Flags number.
		/// </summary>
		internal static int[] Flags = { 4, 6, 34, 4, 6, 4, 6, 6 };

		/// <summary>
		/// Written as raw text for FontBBox. PdfCjkStandardFont.FontFamily later splits it on
		/// spaces and brackets and parses four numbers.
		/// </summary>
		internal static string[] BoundingBoxes = {
															"[-100 -148 1001 1001]", "[-158 -154 1002 1000]", "[-182 -252 1000 1032]", "[-92 -235 1049 1024]",
															"[-71 -153 1000 1000]",    "[-177 -127 1032 1000]",  "[-97 -201 1015 1001]",   "[-187 -105 1046 1037]"
													};

        /// <summary>
        /// Each row follows the descriptor key order ItalicAngle, Ascent, Descent, Leading,
        /// CapHeight, XHeight, StemV, StemH, AvgWidth, MaxWidth, MissingWidth. Column 4 also drives
        /// the font's Height.
        /// </summary>
        internal static double[][] Metrics = new double[][]
		{
			new double[] {0,875,-125,250,718,500,93,93,689,1000,500 },
			new double[] {0,857,-143,250,718,500,93,93,702,1000,500 },
			new double[] {0,1317,-340,250,742,501,80,0,500,1000,500 },
			new double[] {0,880,-120,250,880,616,93,93,1000,1000,500 },
			new double[] {0,880,-120,250,880,616,93,93,1000,1000,500 },
			new double[] {0,880,-120,250,880,616,93,93,1000,1000,500 },
			new double[] {0,880,-120,250,880,616,93,93,1000,1000,500 },
			new double[] {0,880,-120,250,880,616,93,93,1000,1000,500 }
		};

        /// <summary>
        /// Columns 0 to 2 fill Registry, Ordering and Supplement, with Supplement stored as raw
        /// text. Column 3 goes into the descriptor's Style dictionary as the Panose string.
        /// </summary>
        internal static string[][] CidSystemInfo = new string[][]
		{
			new string[] {"Adobe", "Japan1", "6", "Hiragino Kaku Gothic Std W8"},
			new string[] {"Adobe", "Japan1", "6", "Hiragino Kaku Gothic Std W8"},
			new string[] {"Adobe", "Japan1", "6", "Hiragino Kaku Gothic Std W8"},
			new string[] {"Adobe", "GB1", "4", "Hiragino Kaku Gothic Std W8"},
			new string[] {"Adobe", "GB1", "4", "Hiragino Kaku Gothic Std W8"},
			new string[] {"Adobe", "CNS1", "5", "Hiragino Kaku Gothic Std W8"},
			new string[] {"Adobe", "CNS1", "5", "Hiragino Kaku Gothic Std W8"},
			new string[] {"Adobe", "Korea1", "6", "Hiragino Kaku Gothic Std W8"}
		};
	}
}
