/*
 * Holds the static lookup tables from which DeviceInfo builds its font dictionaries and metrics.
 * fontNames has 32 entries indexed directly by the face number, while every other table has eight
 * rows indexed by the face number divided by four, so faces 0 to 3 share row 0, faces 4 to 7 share
 * row 1, and so on. String entries are produced when the type is initialized, either through
 * FunctionResolver.OpenNode calls or by assembling character codes. The row counts and element
 * orders must stay aligned with the indexes DeviceInfo uses.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// All members are static; the empty public constructor has no effect on them.
    /// </summary>
    class TextFileLoader
	{
		public TextFileLoader()
		{ 
			
		}
		/// <summary>
		/// One name per face number; DeviceInfo writes the same entry as the descriptor's FontName
		/// and as the BaseFont of both the Type0 font and its descendant.
		/// </summary>
		internal static string[] fontNames = new String[]
		{
			FunctionResolver.OpenNode(66628),
			FunctionResolver.OpenNode(66661),
			FunctionResolver.OpenNode(66704),
			FunctionResolver.OpenNode(66751),
			FunctionResolver.OpenNode(66806),
			FunctionResolver.OpenNode(66833),
			FunctionResolver.OpenNode(66870),
			FunctionResolver.OpenNode(66911),
			FunctionResolver.OpenNode(66960),
			FunctionResolver.OpenNode(66999),
			FunctionResolver.OpenNode(67048),
			FunctionResolver.OpenNode(67101),
			FunctionResolver.OpenNode(67162),
			FunctionResolver.OpenNode(67195),
			FunctionResolver.OpenNode(67238),
			FunctionResolver.OpenNode(67285),
			FunctionResolver.OpenNode(67340),
			FunctionResolver.OpenNode(67379),
			FunctionResolver.OpenNode(67428),
			FunctionResolver.OpenNode(67481),
			FunctionResolver.OpenNode(67542),
			FunctionResolver.OpenNode(67567),
			FunctionResolver.OpenNode(67602),
			FunctionResolver.OpenNode(67641),
			FunctionResolver.OpenNode(67688),
			FunctionResolver.OpenNode(67713),
			FunctionResolver.OpenNode(67748),
			FunctionResolver.OpenNode(67787),
			FunctionResolver.OpenNode(67834),
			FunctionResolver.OpenNode(67861),
			FunctionResolver.OpenNode(67898),
			FunctionResolver.OpenNode(67939)
		};
		/// <summary>
		/// Each row holds four strings in a fixed order. Elements 0, 1 and 2 become the
		/// CIDSystemInfo Registry, Ordering and Supplement, and element 3 becomes the Panose entry
		/// inside the descriptor's Style dictionary. Supplement is written as a byte string, the
		/// others as strings.
		/// </summary>
		internal static string[][] decimalNumbers = new String[][]{
			new string[] { FunctionResolver.OpenNode(67988), FunctionResolver.OpenNode(67999), FunctionResolver.OpenNode(15085), FunctionResolver.OpenNode(68012) },
			new string[] { FunctionResolver.OpenNode(67988), FunctionResolver.OpenNode(67999), FunctionResolver.OpenNode(15085), FunctionResolver.OpenNode(68037) },
			new string[] { FunctionResolver.OpenNode(67988), FunctionResolver.OpenNode(67999), FunctionResolver.OpenNode(68062), FunctionResolver.OpenNode(68012) },
			new string[] { FunctionResolver.OpenNode(67988), FunctionResolver.OpenNode(68065), FunctionResolver.OpenNode(12249), FunctionResolver.OpenNode(68012) },
			new string[] { FunctionResolver.OpenNode(67988), FunctionResolver.OpenNode(68065), FunctionResolver.OpenNode(12249), FunctionResolver.OpenNode(68037) },
			new string[] { FunctionResolver.OpenNode(67988), FunctionResolver.OpenNode(68078), FunctionResolver.OpenNode(30229), FunctionResolver.OpenNode(68012) },
			new string[] { FunctionResolver.OpenNode(67988), FunctionResolver.OpenNode(68078), FunctionResolver.OpenNode(30229), FunctionResolver.OpenNode(68037) },
			new string[] { FunctionResolver.OpenNode(67988), FunctionResolver.OpenNode(68087), FunctionResolver.OpenNode(15085), FunctionResolver.OpenNode(68037) }
			};
		/// <summary>
		/// Each entry is written unparsed as the descendant font's W value. Rows 0 to 2 share one
		/// entry, as do rows 3 and 4 and rows 5 and 6.
		/// </summary>
		internal static string[] cidWidths = new String[]
		{
			FunctionResolver.OpenNode(68237),
			FunctionResolver.OpenNode(68237),
			FunctionResolver.OpenNode(68237),
			FunctionResolver.OpenNode(68286),
			FunctionResolver.OpenNode(68286),
			FunctionResolver.OpenNode(68339),
			FunctionResolver.OpenNode(68339),
			FunctionResolver.OpenNode(68396)
		};
		/// <summary>
		/// One integer per row, written as the descriptor's Flags.
		/// </summary>
		internal static int[] fontFlags = new int[] { 4, 6, 34, 4, 6, 4, 6, 6 };
		/// <summary>
		/// Each string is built from character codes and written as FontBBox. GetMetrics splits it
		/// on spaces and brackets and keeps it only if exactly four numbers result, otherwise
		/// falling back to 0 0 1000 1000. Rows 0 and 3 to 7 are identical.
		/// </summary>
		internal static string[] fontBBox = new String[]{
			new string(new char[] { (char)91, (char)48, (char)32, (char)45, (char)49, (char)57, (char)51, (char)32, (char)49, (char)48, (char)49, (char)48, (char)32, (char)49, (char)48, (char)51, (char)57, (char)93 }),
			new string(new char[] { (char)91, (char)48, (char)32, (char)45, (char)49, (char)57, (char)51, (char)32, (char)49, (char)48, (char)51, (char)48, (char)32, (char)49, (char)48, (char)52, (char)50, (char)93 }),
			new string(new char[] { (char)91, (char)48, (char)32, (char)45, (char)55, (char)54, (char)56, (char)32, (char)49, (char)48, (char)50, (char)53, (char)32, (char)54, (char)57, (char)55, (char)93 }),
			new string(new char[] { (char)91, (char)48, (char)32, (char)45, (char)49, (char)57, (char)51, (char)32, (char)49, (char)48, (char)49, (char)48, (char)32, (char)49, (char)48, (char)51, (char)57, (char)93 }),
			new string(new char[] { (char)91, (char)48, (char)32, (char)45, (char)49, (char)57, (char)51, (char)32, (char)49, (char)48, (char)49, (char)48, (char)32, (char)49, (char)48, (char)51, (char)57, (char)93 }),
			new string(new char[] { (char)91, (char)48, (char)32, (char)45, (char)49, (char)57, (char)51, (char)32, (char)49, (char)48, (char)49, (char)48, (char)32, (char)49, (char)48, (char)51, (char)57, (char)93 }),
			new string(new char[] { (char)91, (char)48, (char)32, (char)45, (char)49, (char)57, (char)51, (char)32, (char)49, (char)48, (char)49, (char)48, (char)32, (char)49, (char)48, (char)51, (char)57, (char)93 }),
			new string(new char[] { (char)91, (char)48, (char)32, (char)45, (char)49, (char)57, (char)51, (char)32, (char)49, (char)48, (char)49, (char)48, (char)32, (char)49, (char)48, (char)51, (char)57, (char)93 })
		};

		/// <summary>
		/// Eleven numbers per row, in descriptor order: ItalicAngle, Ascent, Descent, Leading,
		/// CapHeight, XHeight, StemV, StemH, AvgWidth, MaxWidth and MissingWidth. DeviceInfo.Ascent
		/// reads element 4, so for row 0 at Size 12 it returns 718 × 12 / 1000 = 8.616. Rows 3 to 7
		/// hold the same values.
		/// </summary>
		internal static double[][] fontInfos = new double[][] {
			new double[] { 0, 875,  -125,       250,       718,    500,     93,      93,     689,   1000,500 },
			new double[] { 0, 857,  -143,       250,       718,    500,     93,      93,     702,   1000,500 },
			new double[] { 0, 1317, -340,       250,       742,    501,     80,       0,     500,   1000,500 },
			new double[] { 0, 880,  -120,       250,       880,    616,     93,      93,    1000,   1000,500 },
			new double[] { 0, 880,  -120,       250,       880,    616,     93,      93,    1000,   1000,500 },
			new double[] { 0, 880,  -120,       250,       880,    616,     93,      93,    1000,   1000,500 },
			new double[] { 0, 880,  -120,       250,       880,    616,     93,      93,    1000,   1000,500 },
			new double[] { 0, 880,  -120,       250,       880,    616,     93,      93,    1000,   1000,500 }
		};

		/// <summary>
		/// Every row holds the same string, built from character codes and written as the Type0
		/// font's Encoding name.
		/// </summary>
		internal static string[] cidEncodings = new String[] {
			new string(new char[] { (char)34, (char)72, (char)45, (char)73, (char)100, (char)101, (char)110, (char)116, (char) 105, (char)116, (char) 121, (char)45, (char)72, (char)34 }),
			new string(new char[] { (char)34, (char)72, (char)45, (char)73, (char)100, (char)101, (char)110, (char)116, (char) 105, (char)116, (char) 121, (char)45, (char)72, (char)34 }),
			new string(new char[] { (char)34, (char)72, (char)45, (char)73, (char)100, (char)101, (char)110, (char)116, (char) 105, (char)116, (char) 121, (char)45, (char)72, (char)34 }),
			new string(new char[] { (char)34, (char)72, (char)45, (char)73, (char)100, (char)101, (char)110, (char)116, (char) 105, (char)116, (char) 121, (char)45, (char)72, (char)34 }),
			new string(new char[] { (char)34, (char)72, (char)45, (char)73, (char)100, (char)101, (char)110, (char)116, (char) 105, (char)116, (char) 121, (char)45, (char)72, (char)34 }),
			new string(new char[] { (char)34, (char)72, (char)45, (char)73, (char)100, (char)101, (char)110, (char)116, (char) 105, (char)116, (char) 121, (char)45, (char)72, (char)34 }),
			new string(new char[] { (char)34, (char)72, (char)45, (char)73, (char)100, (char)101, (char)110, (char)116, (char) 105, (char)116, (char) 121, (char)45, (char)72, (char)34 }),
			new string(new char[] { (char)34, (char)72, (char)45, (char)73, (char)100, (char)101, (char)110, (char)116, (char) 105, (char)116, (char) 121, (char)45, (char)72, (char)34 })};
	}
}
