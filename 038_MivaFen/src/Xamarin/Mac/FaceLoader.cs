/*
 * Holds the lookup tables from which VectorLayout builds its font dictionaries. FontNames has 32
 * entries and is indexed by the face value itself. Every other table has 8 rows and is indexed by
 * the face value divided by four. So each run of four consecutive faces shares one row of
 * metadata, encoding, widths, flags, box and metrics, but keeps its own name.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal class FaceLoader
	{
		/// <summary>
		/// Indexed directly by the face value (0 to 31); the same entry becomes the descriptor's
		/// FontName and the BaseFont of both the Type0 font and its descendant.
		/// </summary>
		internal static string[] FontNames = new string[]{
												FileCollection.DetachQueue(66628),
												FileCollection.DetachQueue(66661),
												FileCollection.DetachQueue(66704),
												FileCollection.DetachQueue(66751),
												FileCollection.DetachQueue(66806),
												FileCollection.DetachQueue(66833),
												FileCollection.DetachQueue(66870),
												FileCollection.DetachQueue(66911),
												FileCollection.DetachQueue(66960),
												FileCollection.DetachQueue(66999),
												FileCollection.DetachQueue(67048),
												FileCollection.DetachQueue(67101),
												FileCollection.DetachQueue(67162),
												FileCollection.DetachQueue(67195),
												FileCollection.DetachQueue(67238),
												FileCollection.DetachQueue(67285),
												FileCollection.DetachQueue(67340),
												FileCollection.DetachQueue(67379),
												FileCollection.DetachQueue(67428),
												FileCollection.DetachQueue(67481),
												FileCollection.DetachQueue(67542),
												FileCollection.DetachQueue(67567),
												FileCollection.DetachQueue(67602),
												FileCollection.DetachQueue(67641),
												FileCollection.DetachQueue(67688),
												FileCollection.DetachQueue(67713),
												FileCollection.DetachQueue(67748),
												FileCollection.DetachQueue(67787),
												FileCollection.DetachQueue(67834),
												FileCollection.DetachQueue(67861),
												FileCollection.DetachQueue(67898),
												FileCollection.DetachQueue(67939),
											};

		/// <summary>
		/// Each row's four strings are used in order as Registry, Ordering and Supplement of
		/// CIDSystemInfo and as the Panose entry of the Style dictionary; Supplement is written as
		/// a raw literal rather than a string.
		/// </summary>
		internal static string[][] Metadata = new string[][] {
												new string[]{AuxConst.S240, AuxConst.S241, AuxConst.S242, AuxConst.S243},
												new string[]{AuxConst.S240, AuxConst.S241, AuxConst.S242, AuxConst.S244},
												new string[]{AuxConst.S240, AuxConst.S241, AuxConst.S245, AuxConst.S243},
												new string[]{AuxConst.S240, AuxConst.S246, AuxConst.S80, AuxConst.S243},
												new string[]{AuxConst.S240, AuxConst.S246, AuxConst.S80, AuxConst.S244},
												new string[]{AuxConst.S240, AuxConst.S247, AuxConst.S248, AuxConst.S243},
												new string[]{AuxConst.S240, AuxConst.S247, AuxConst.S248, AuxConst.S244},
												new string[]{AuxConst.S240, AuxConst.S249, AuxConst.S242, AuxConst.S244}};

		/// <summary>
		/// Written as the Type0 font's Encoding name for row face/4; neighbouring rows repeat
		/// values, e.g. rows 0 and 1 share one.
		/// </summary>
		internal static string[] Encodings = new string[] {
												AuxConst.S250,
												AuxConst.S250,
												AuxConst.S251,
												AuxConst.S252,
												AuxConst.S252,
												AuxConst.S253,
												AuxConst.S253,
												AuxConst.S254};

		/// <summary>
		/// Raw text for the descendant font's W entry, copied as a literal without parsing, so each
		/// string must already be valid PDF syntax for that entry.
		/// </summary>
		internal static string[] Positions = new string[] {
												FileCollection.DetachQueue(68237),
												FileCollection.DetachQueue(68237),
												FileCollection.DetachQueue(68237),
												FileCollection.DetachQueue(68286),
												FileCollection.DetachQueue(68286),
												FileCollection.DetachQueue(68339),
												FileCollection.DetachQueue(68339),
												FileCollection.DetachQueue(68396)};

		/// <summary>
		/// Written as the descriptor's Flags number per row; face 9 uses row 2, which holds 34.
		/// </summary>
		internal static int[] FlagArray = new int[] { 4, 6, 34, 4, 6, 4, 6, 6 };

		/// <summary>
		/// Raw text for FontBBox, stored as a literal; InitializeFontProperties later splits it on
		/// spaces and brackets and needs exactly four tokens, else falls back to 0 0 1000 1000.
		/// </summary>
		internal static string[] BoundingBoxes = new string[] {
												FileCollection.DetachQueue(68497),
												FileCollection.DetachQueue(68536),
												FileCollection.DetachQueue(68577),
												FileCollection.DetachQueue(68620),
												FileCollection.DetachQueue(68657),
												FileCollection.DetachQueue(68692),
												FileCollection.DetachQueue(68731),
												FileCollection.DetachQueue(68772)};

		/// <summary>
		/// Column order per row is ItalicAngle, Ascent, Descent, Leading, CapHeight, XHeight,
		/// StemV, StemH, AvgWidth, MaxWidth, MissingWidth, as CreateCosFont reads them; FontAscent
		/// also scales column 4 by the size.
		/// </summary>
		internal static double[][] Metrics = new double[][] {
												new double[]{0, 875, -125, 250, 718, 500, 93, 93, 689, 1000, 500},
												new double[]{0, 857, -143, 250, 718, 500, 93, 93, 702, 1000, 500},
												new double[]{0, 1317, -340, 250, 742, 501, 80, 0, 500, 1000, 500},
												new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
												new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
												new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
												new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
												new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500}};
	}
}
