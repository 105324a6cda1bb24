/*
 * Holds only static lookup tables and no methods. The language fills them once, before the class's
 * static fields are first used. Every string entry comes from QueueTree.EditDockingPane called
 * with an integer key. Six of the seven arrays have exactly eight entries or rows, while handlerID
 * has thirty-two. Any rule about how they are indexed together lies in the code that reads them.
 */
namespace MivaFen.Xamarin.Android
{
	internal class SelectionOptions
	{
		/// <summary>
		/// Thirty-two strings, each fetched with a different integer key.
		/// </summary>
		internal static string[] handlerID = new string[]
		{
			QueueTree.EditDockingPane(66628),
			QueueTree.EditDockingPane(66661),
			QueueTree.EditDockingPane(66704),
			QueueTree.EditDockingPane(66751),
			QueueTree.EditDockingPane(66806),
			QueueTree.EditDockingPane(66833),
			QueueTree.EditDockingPane(66870),
			QueueTree.EditDockingPane(66911),
			QueueTree.EditDockingPane(66960),
			QueueTree.EditDockingPane(66999),
			QueueTree.EditDockingPane(67048),
			QueueTree.EditDockingPane(67101),
			QueueTree.EditDockingPane(67162),
			QueueTree.EditDockingPane(67195),
			QueueTree.EditDockingPane(67238),
			QueueTree.EditDockingPane(67285),
			QueueTree.EditDockingPane(67340),
			QueueTree.EditDockingPane(67379),
			QueueTree.EditDockingPane(67428),
			QueueTree.EditDockingPane(67481),
			QueueTree.EditDockingPane(67542),
			QueueTree.EditDockingPane(67567),
			QueueTree.EditDockingPane(67602),
			QueueTree.EditDockingPane(67641),
			QueueTree.EditDockingPane(67688),
			QueueTree.EditDockingPane(67713),
			QueueTree.EditDockingPane(67748),
			QueueTree.EditDockingPane(67787),
			QueueTree.EditDockingPane(67834),
			QueueTree.EditDockingPane(67861),
			QueueTree.EditDockingPane(67898),
			QueueTree.EditDockingPane(67939)
		};
		/// <summary>
		/// Eight rows of four strings. Every row begins with key 67988 and ends with 68012 or
		/// 68037. Rows 0–1, 3–4 and 5–6 share their first three keys, so each of those pairs
		/// differs only in its last entry. Rows 2 and 7 have their own middle keys.
		/// </summary>
		internal static string[][] wrapperHandle = new string[][]
		{
			new string[]
			{
				QueueTree.EditDockingPane(67988),
				QueueTree.EditDockingPane(67999),
				QueueTree.EditDockingPane(15085),
				QueueTree.EditDockingPane(68012)
			},
			new string[]
			{
				QueueTree.EditDockingPane(67988),
				QueueTree.EditDockingPane(67999),
				QueueTree.EditDockingPane(15085),
				QueueTree.EditDockingPane(68037)
			},
			new string[]
			{
				QueueTree.EditDockingPane(67988),
				QueueTree.EditDockingPane(67999),
				QueueTree.EditDockingPane(68062),
				QueueTree.EditDockingPane(68012)
			},
			new string[]
			{
				QueueTree.EditDockingPane(67988),
				QueueTree.EditDockingPane(68065),
				QueueTree.EditDockingPane(12249),
				QueueTree.EditDockingPane(68012)
			},
			new string[]
			{
				QueueTree.EditDockingPane(67988),
				QueueTree.EditDockingPane(68065),
				QueueTree.EditDockingPane(12249),
				QueueTree.EditDockingPane(68037)
			},
			new string[]
			{
				QueueTree.EditDockingPane(67988),
				QueueTree.EditDockingPane(68078),
				QueueTree.EditDockingPane(30229),
				QueueTree.EditDockingPane(68012)
			},
			new string[]
			{
				QueueTree.EditDockingPane(67988),
				QueueTree.EditDockingPane(68078),
				QueueTree.EditDockingPane(30229),
				QueueTree.EditDockingPane(68037)
			},
			new string[]
			{
				QueueTree.EditDockingPane(67988),
				QueueTree.EditDockingPane(68087),
				QueueTree.EditDockingPane(15085),
				QueueTree.EditDockingPane(68037)
			}
		};
		/// <summary>
		/// Eight strings. Rows 0–1, 3–4 and 5–6 each share one key, which follows the row pairs in
		/// wrapperHandle. Rows 2 and 7 each have a key of their own.
		/// </summary>
		internal static string[] previousReason = new string[]
		{
			QueueTree.EditDockingPane(68094),
			QueueTree.EditDockingPane(68094),
			QueueTree.EditDockingPane(68123),
			QueueTree.EditDockingPane(68154),
			QueueTree.EditDockingPane(68154),
			QueueTree.EditDockingPane(68181),
			QueueTree.EditDockingPane(68181),
			QueueTree.EditDockingPane(68210)
		};
		/// <summary>
		/// Eight strings in four groups: rows 0–2 share one key, rows 3–4 another, rows 5–6 a
		/// third, and row 7 has its own.
		/// </summary>
		internal static string[] fontHeader = new string[]
		{
			QueueTree.EditDockingPane(68237),
			QueueTree.EditDockingPane(68237),
			QueueTree.EditDockingPane(68237),
			QueueTree.EditDockingPane(68286),
			QueueTree.EditDockingPane(68286),
			QueueTree.EditDockingPane(68339),
			QueueTree.EditDockingPane(68339),
			QueueTree.EditDockingPane(68396)
		};
		/// <summary>
		/// Eight counts. Row 2 holds 34, rows 1, 4, 6 and 7 hold 6, and rows 0, 3 and 5 hold 4.
		/// </summary>
		internal static int[] pathCount = new int[]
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
		/// Eight strings whose keys are all different, so no two rows reuse a key, unlike
		/// previousReason and fontHeader.
		/// </summary>
		internal static string[] idPosition = new string[]
		{
			QueueTree.EditDockingPane(68497),
			QueueTree.EditDockingPane(68536),
			QueueTree.EditDockingPane(68577),
			QueueTree.EditDockingPane(68620),
			QueueTree.EditDockingPane(68657),
			QueueTree.EditDockingPane(68692),
			QueueTree.EditDockingPane(68731),
			QueueTree.EditDockingPane(68772)
		};
		/// <summary>
		/// Eight rows of exactly eleven numbers. Every row starts with 0.0, has 250.0 at index 3
		/// and ends with 1000.0 then 500.0. Rows 3 through 7 are identical, so only rows 0–2 carry
		/// values of their own.
		/// </summary>
		internal static double[][] activeOptions = new double[][]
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
