/*
 * Provides static lookup tables that are built once, when the class is first used, with every
 * string taken from ProcessTable.HideMenu by numeric code. One table has 32 entries. The other six
 * have eight entries each, or eight rows for the nested ones, so a single index from 0 to 7
 * reaches a matching entry in each of them.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
namespace MivaFen.Xamarin.Mac
{
	internal class QueueDictionary
	{
		/// <summary>
		/// Thirty-two entries, so valid indexes run from 0 to 31.
		/// </summary>
		internal static string[] activeContainer = new string[]
		{
			ProcessTable.HideMenu(66312),
			ProcessTable.HideMenu(66345),
			ProcessTable.HideMenu(66388),
			ProcessTable.HideMenu(66435),
			ProcessTable.HideMenu(66490),
			ProcessTable.HideMenu(66517),
			ProcessTable.HideMenu(66554),
			ProcessTable.HideMenu(66595),
			ProcessTable.HideMenu(66644),
			ProcessTable.HideMenu(66683),
			ProcessTable.HideMenu(66732),
			ProcessTable.HideMenu(66785),
			ProcessTable.HideMenu(66846),
			ProcessTable.HideMenu(66879),
			ProcessTable.HideMenu(66922),
			ProcessTable.HideMenu(66969),
			ProcessTable.HideMenu(67024),
			ProcessTable.HideMenu(67063),
			ProcessTable.HideMenu(67112),
			ProcessTable.HideMenu(67165),
			ProcessTable.HideMenu(67226),
			ProcessTable.HideMenu(67251),
			ProcessTable.HideMenu(67286),
			ProcessTable.HideMenu(67325),
			ProcessTable.HideMenu(67372),
			ProcessTable.HideMenu(67397),
			ProcessTable.HideMenu(67432),
			ProcessTable.HideMenu(67471),
			ProcessTable.HideMenu(67518),
			ProcessTable.HideMenu(67545),
			ProcessTable.HideMenu(67582),
			ProcessTable.HideMenu(67623)
		};

		/// <summary>
		/// Eight rows of four strings. Every row starts with the same code, and rows 0 and 1, rows
		/// 3 and 4, and rows 5 and 6 differ only in their last entry.
		/// </summary>
		internal static string[][] versionToken = new string[][]
		{
			new string[]
			{
				ProcessTable.HideMenu(67672),
				ProcessTable.HideMenu(67683),
				ProcessTable.HideMenu(15437),
				ProcessTable.HideMenu(67696)
			},
			new string[]
			{
				ProcessTable.HideMenu(67672),
				ProcessTable.HideMenu(67683),
				ProcessTable.HideMenu(15437),
				ProcessTable.HideMenu(67721)
			},
			new string[]
			{
				ProcessTable.HideMenu(67672),
				ProcessTable.HideMenu(67683),
				ProcessTable.HideMenu(67746),
				ProcessTable.HideMenu(67696)
			},
			new string[]
			{
				ProcessTable.HideMenu(67672),
				ProcessTable.HideMenu(67749),
				ProcessTable.HideMenu(12249),
				ProcessTable.HideMenu(67696)
			},
			new string[]
			{
				ProcessTable.HideMenu(67672),
				ProcessTable.HideMenu(67749),
				ProcessTable.HideMenu(12249),
				ProcessTable.HideMenu(67721)
			},
			new string[]
			{
				ProcessTable.HideMenu(67672),
				ProcessTable.HideMenu(67762),
				ProcessTable.HideMenu(29913),
				ProcessTable.HideMenu(67696)
			},
			new string[]
			{
				ProcessTable.HideMenu(67672),
				ProcessTable.HideMenu(67762),
				ProcessTable.HideMenu(29913),
				ProcessTable.HideMenu(67721)
			},
			new string[]
			{
				ProcessTable.HideMenu(67672),
				ProcessTable.HideMenu(67771),
				ProcessTable.HideMenu(15437),
				ProcessTable.HideMenu(67721)
			}
		};

		/// <summary>
		/// Eight entries, with repeats at positions 0 and 1, 3 and 4, and 5 and 6. These are the
		/// same pairs that share their first three codes in versionToken.
		/// </summary>
		internal static string[] activeWrapper = new string[]
		{
			ProcessTable.HideMenu(67778),
			ProcessTable.HideMenu(67778),
			ProcessTable.HideMenu(67807),
			ProcessTable.HideMenu(67838),
			ProcessTable.HideMenu(67838),
			ProcessTable.HideMenu(67865),
			ProcessTable.HideMenu(67865),
			ProcessTable.HideMenu(67894)
		};

		/// <summary>
		/// Positions 0 to 2 share one code here, then 3 and 4 share one, then 5 and 6. Position 2
		/// therefore groups with 0 and 1 here but not in activeWrapper.
		/// </summary>
		internal static string[] keywordsLength = new string[]
		{
			ProcessTable.HideMenu(67921),
			ProcessTable.HideMenu(67921),
			ProcessTable.HideMenu(67921),
			ProcessTable.HideMenu(67970),
			ProcessTable.HideMenu(67970),
			ProcessTable.HideMenu(68023),
			ProcessTable.HideMenu(68023),
			ProcessTable.HideMenu(68080)
		};

		/// <summary>
		/// Plain integers for the same eight positions, where only position 2 differs from the
		/// values 4 and 6.
		/// </summary>
		internal static int[] colorHandle = new int[]
		{
			4,
			6,
			34,
			4,
			6,
			4,
			6,
			6
		};

		/// <summary>
		/// Eight different codes, one per position.
		/// </summary>
		internal static string[] currentContainer = new string[]
		{
			ProcessTable.HideMenu(68181),
			ProcessTable.HideMenu(68220),
			ProcessTable.HideMenu(68261),
			ProcessTable.HideMenu(68304),
			ProcessTable.HideMenu(68341),
			ProcessTable.HideMenu(68376),
			ProcessTable.HideMenu(68415),
			ProcessTable.HideMenu(68456)
		};

		/// <summary>
		/// Eight rows of eleven values, with rows 3 to 7 identical. Entries 1 and 2 lie 1000 apart
		/// in every row except row 2, where they lie 1657 apart.
		/// </summary>
		internal static double[][] childTimer = new double[][]
		{
			new double[]
			{
				0.0,
				875.0,
				-125.0,
				250.0,
				718.0,
				500.0,
				93.0,
				93.0,
				689.0,
				1000.0,
				500.0
			},
			new double[]
			{
				0.0,
				857.0,
				-143.0,
				250.0,
				718.0,
				500.0,
				93.0,
				93.0,
				702.0,
				1000.0,
				500.0
			},
			new double[]
			{
				0.0,
				1317.0,
				-340.0,
				250.0,
				742.0,
				501.0,
				80.0,
				0.0,
				500.0,
				1000.0,
				500.0
			},
			new double[]
			{
				0.0,
				880.0,
				-120.0,
				250.0,
				880.0,
				616.0,
				93.0,
				93.0,
				1000.0,
				1000.0,
				500.0
			},
			new double[]
			{
				0.0,
				880.0,
				-120.0,
				250.0,
				880.0,
				616.0,
				93.0,
				93.0,
				1000.0,
				1000.0,
				500.0
			},
			new double[]
			{
				0.0,
				880.0,
				-120.0,
				250.0,
				880.0,
				616.0,
				93.0,
				93.0,
				1000.0,
				1000.0,
				500.0
			},
			new double[]
			{
				0.0,
				880.0,
				-120.0,
				250.0,
				880.0,
				616.0,
				93.0,
				93.0,
				1000.0,
				1000.0,
				500.0
			},
			new double[]
			{
				0.0,
				880.0,
				-120.0,
				250.0,
				880.0,
				616.0,
				93.0,
				93.0,
				1000.0,
				1000.0,
				500.0
			}
		};
	}
}
