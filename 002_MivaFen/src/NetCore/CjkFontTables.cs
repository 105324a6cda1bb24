/*
 * Holds the static tables from which PdfCjkStandardFont builds and measures its built-in CJK
 * fonts. FontNames has 32 entries, eight faces each in plain, Bold, Italic and BoldItalic order,
 * and is indexed by the face value itself. Each other table has eight rows, one per face, indexed
 * by that value divided by 4, so index 13 ("/HYGoThic-Medium,Bold") uses row 3.
 */
namespace MivaFen.NetCore;

internal class CjkFontTables
{
	internal static string[] FontNames = new string[32]
	{
		"/HeiseiKakuGo-W5", "/HeiseiKakuGo-W5,Bold", "/HeiseiKakuGo-W5,Italic", "/HeiseiKakuGo-W5,BoldItalic", "/HeiseiMin-W3", "/HeiseiMin-W3,Bold", "/HeiseiMin-W3,Italic", "/HeiseiMin-W3,BoldItalic", "/KozMinPr6N-Regular", "/KozMinPr6N-Regular,Bold",
		"/KozMinPr6N-Regular,Italic", "/KozMinPr6N-Regular,BoldItalic", "/HYGoThic-Medium", "/HYGoThic-Medium,Bold", "/HYGoThic-Medium,Italic", "/HYGoThic-Medium,BoldItalic", "/HYSMyeongJo-Medium", "/HYSMyeongJo-Medium,Bold", "/HYSMyeongJo-Medium,Italic", "/HYSMyeongJo-Medium,BoldItalic",
		"/MHei-Medium", "/MHei-Medium,Bold", "/MHei-Medium,Italic", "/MHei-Medium,BoldItalic", "/MSung-Light", "/MSung-Light,Bold", "/MSung-Light,Italic", "/MSung-Light,BoldItalic", "/STSong-Light", "/STSong-Light,Bold",
		"/STSong-Light,Italic", "/STSong-Light,BoldItalic"
	};

	/// <summary>
	/// Each row gives the Registry, Ordering and Supplement for /CIDSystemInfo; the fourth column
	/// is written as the /Panose string under the descriptor's /Style.
	/// </summary>
	internal static string[][] CidSystemInfo = new string[8][]
	{
		new string[4] { "Adobe", "Japan1", "2", "" },
		new string[4] { "Adobe", "Japan1", "2", "" },
		new string[4] { "Adobe", "Japan1", "5", "" },
		new string[4] { "Adobe", "Korea1", "1", "" },
		new string[4] { "Adobe", "Korea1", "1", "" },
		new string[4] { "Adobe", "CNS1", "0", "" },
		new string[4] { "Adobe", "CNS1", "0", "" },
		new string[4] { "Adobe", "GB1", "2", "" }
	};

	/// <summary>
	/// CMap names written as the Type0 /Encoding; they pair with EncodeText, which writes each
	/// character's UTF-16 code unit as two bytes.
	/// </summary>
	internal static string[] EncodingNames = new string[8] { "/UniJIS-UCS2-H", "/UniJIS-UCS2-H", "/UniJIS-UTF16-H", "/UniKS-UCS2-H", "/UniKS-UCS2-H", "/UniCNS-UCS2-H", "/UniCNS-UCS2-H", "/UniGB-UCS2-H" };

	/// <summary>
	/// Written verbatim as the descendant's /W array, where a "first last width" triple gives one
	/// width to a CID range and "cid [ width ]" gives single widths; CIDs not listed fall back to
	/// /DW 1000.
	/// </summary>
	internal static string[] Widths = new string[8] { "[ 1 95 500 231 632 500 ]", "[ 1 95 500 231 632 500 ]", "[ 1 95 500 231 632 500 ]", "[ 1 95 500 8094 8190 500 ]", "[ 1 95 500 8094 8190 500 ]", "[ 1 95 500 13648 13742 500 ]", "[ 1 95 500 13648 13742 500 ]", "[ 1 95 500 814 939 500 7712 [ 500 ] 7716 [ 500 ] ]" };

	internal static int[] Flags = new int[8] { 4, 6, 34, 4, 6, 4, 6, 6 };

	/// <summary>
	/// Written verbatim as /FontBBox; ReadFontMetrics splits these strings on spaces and brackets
	/// to recover four numbers.
	/// </summary>
	internal static string[] BoundingBoxes = new string[8] { "[-92 -250 1010 922]", "[-123 -257 1001 910]", "[-437 -340 1144 1317]", "[-6 -145 1003 880]", "[0 -148 1001 880]", "[-45 -250 1015 887]", "[-160 -249 1015 888]", "[-25 -254 1000 880]" };

	/// <summary>
	/// Each row holds ItalicAngle, Ascent, Descent, Leading, CapHeight, XHeight, StemV, StemH,
	/// AvgWidth, MaxWidth and MissingWidth in that order, as CreateCosFont maps them; column 4 also
	/// drives the CapHeight property.
	/// </summary>
	internal static double[][] Metrics = new double[8][]
	{
		new double[11]
		{
			0.0, 875.0, -125.0, 250.0, 718.0, 500.0, 93.0, 93.0, 689.0, 1000.0,
			500.0
		},
		new double[11]
		{
			0.0, 857.0, -143.0, 250.0, 718.0, 500.0, 93.0, 93.0, 702.0, 1000.0,
			500.0
		},
		new double[11]
		{
			0.0, 1317.0, -340.0, 250.0, 742.0, 501.0, 80.0, 0.0, 500.0, 1000.0,
			500.0
		},
		new double[11]
		{
			0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0,
			500.0
		},
		new double[11]
		{
			0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0,
			500.0
		},
		new double[11]
		{
			0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0,
			500.0
		},
		new double[11]
		{
			0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0,
			500.0
		},
		new double[11]
		{
			0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0,
			500.0
		}
	};
}
