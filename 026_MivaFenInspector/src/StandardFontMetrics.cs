/*
 * Builds this class's shared static tables once, in the static constructor, before any member is
 * used. Every array length and slot index comes from PaneManagerContextEditor.SaveLine applied to
 * an integer key, and the string slots come from IconConverterContextEditor.NavigateXmlFile. Each
 * numeric array is sized this way and then passed, with a second key, to
 * PaneManagerContextEditor.ToggleDatabase. The results go into fontNames, widthsByCode, fontBoxes
 * and five standalone double arrays. Only after all of these are set does the constructor run the
 * fourteen FillCharWidths calls.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	internal partial class StandardFontMetrics
	{
		/// <summary>
		/// Holds the strings from NavigateXmlFile. The slot each string lands in is set by
		/// SaveLine, not by the order the assignments are written in.
		/// </summary>
		internal static string[] fontNames;

		/// <summary>
		/// charWidths0 through charWidths13 are never assigned by the constructor's table-building
		/// steps. The constructor reaches them only through the FillCharWidths calls at its end.
		/// </summary>
		internal static Dictionary<char, int> charWidths0;

		internal static Dictionary<char, int> charWidths1;

		internal static Dictionary<char, int> charWidths2;

		internal static Dictionary<char, int> charWidths3;

		internal static Dictionary<char, int> charWidths4;

		internal static Dictionary<char, int> charWidths5;

		internal static Dictionary<char, int> charWidths6;

		internal static Dictionary<char, int> charWidths7;

		internal static Dictionary<char, int> charWidths8;

		internal static Dictionary<char, int> charWidths9;

		internal static Dictionary<char, int> charWidths10;

		internal static Dictionary<char, int> charWidths11;

		internal static Dictionary<char, int> charWidths12;

		internal static Dictionary<char, int> charWidths13;

		/// <summary>
		/// Jagged array whose inner arrays each come from their own CreateIntTable key pair, so
		/// inner lengths can differ from one another.
		/// </summary>
		internal static int[][] widthsByCode;

		/// <summary>
		/// categorySet, nextWrapper, managerEnabled, idAvailable and rootWindow are each a single
		/// CreateDoubleTable result. They are built in that order, after widthsByCode and before
		/// fontBoxes.
		/// </summary>
		internal static double[] categorySet;

		internal static double[] nextWrapper;

		internal static double[] managerEnabled;

		internal static double[] idAvailable;

		internal static double[] rootWindow;

		/// <summary>
		/// Jagged counterpart of widthsByCode for doubles, filled slot by slot from
		/// CreateDoubleTable.
		/// </summary>
		internal static double[][] fontBoxes;

		static StandardFontMetrics()
		{
			// The length comes from SaveLine(1373650). If a later index key yields a value outside
			// that length, the assignment throws. Because that happens inside a static
			// constructor, it surfaces as a TypeInitializationException on every later use of the
			// class.
			string[] lines = new string[PaneManagerContextEditor.SaveLine(1373650)];
			lines[PaneManagerContextEditor.SaveLine(1373654)] = IconConverterContextEditor.NavigateXmlFile(30656);
			lines[PaneManagerContextEditor.SaveLine(1373658)] = IconConverterContextEditor.NavigateXmlFile(93749);
			lines[PaneManagerContextEditor.SaveLine(1373662)] = IconConverterContextEditor.NavigateXmlFile(93780);
			lines[PaneManagerContextEditor.SaveLine(1373666)] = IconConverterContextEditor.NavigateXmlFile(93817);
			lines[PaneManagerContextEditor.SaveLine(1373670)] = IconConverterContextEditor.NavigateXmlFile(93862);
			lines[PaneManagerContextEditor.SaveLine(1373674)] = IconConverterContextEditor.NavigateXmlFile(93887);
			lines[PaneManagerContextEditor.SaveLine(1373678)] = IconConverterContextEditor.NavigateXmlFile(93910);
			lines[PaneManagerContextEditor.SaveLine(1373682)] = IconConverterContextEditor.NavigateXmlFile(93937);
			lines[PaneManagerContextEditor.SaveLine(1373686)] = IconConverterContextEditor.NavigateXmlFile(30718);
			lines[PaneManagerContextEditor.SaveLine(1373690)] = IconConverterContextEditor.NavigateXmlFile(93972);
			lines[PaneManagerContextEditor.SaveLine(1373694)] = IconConverterContextEditor.NavigateXmlFile(93999);
			lines[PaneManagerContextEditor.SaveLine(1373698)] = IconConverterContextEditor.NavigateXmlFile(94032);
			lines[PaneManagerContextEditor.SaveLine(1373702)] = IconConverterContextEditor.NavigateXmlFile(32669);
			lines[PaneManagerContextEditor.SaveLine(1373706)] = IconConverterContextEditor.NavigateXmlFile(41197);
			// The field is assigned only after all fourteen slot writes. Any slot that no index
			// key reached stays null.
			fontNames = lines;

			// Uses the same pattern as fontNames. Each slot index and the outer length come from
			// SaveLine, and each CreateIntTable call takes its own length key and data key.
			int[][] intTables = new int[PaneManagerContextEditor.SaveLine(1373710)][];
			intTables[PaneManagerContextEditor.SaveLine(1373714)] = CreateIntTable(1373718, 1373722);
			intTables[PaneManagerContextEditor.SaveLine(1374800)] = CreateIntTable(1374804, 1374808);
			intTables[PaneManagerContextEditor.SaveLine(1375886)] = CreateIntTable(1375890, 1375894);
			intTables[PaneManagerContextEditor.SaveLine(1376972)] = CreateIntTable(1376976, 1376980);
			intTables[PaneManagerContextEditor.SaveLine(1378058)] = CreateIntTable(1378062, 1378066);
			intTables[PaneManagerContextEditor.SaveLine(1379144)] = CreateIntTable(1379148, 1379152);
			intTables[PaneManagerContextEditor.SaveLine(1380230)] = CreateIntTable(1380234, 1380238);
			intTables[PaneManagerContextEditor.SaveLine(1381316)] = CreateIntTable(1381320, 1381324);
			intTables[PaneManagerContextEditor.SaveLine(1382402)] = CreateIntTable(1382406, 1382410);
			intTables[PaneManagerContextEditor.SaveLine(1383488)] = CreateIntTable(1383492, 1383496);
			intTables[PaneManagerContextEditor.SaveLine(1384574)] = CreateIntTable(1384578, 1384582);
			intTables[PaneManagerContextEditor.SaveLine(1385660)] = CreateIntTable(1385664, 1385668);
			intTables[PaneManagerContextEditor.SaveLine(1386746)] = CreateIntTable(1386750, 1386754);
			intTables[PaneManagerContextEditor.SaveLine(1387832)] = CreateIntTable(1387836, 1387840);
			widthsByCode = intTables;

			// Each call builds one array from a length key and a data key; see CreateDoubleTable.
			categorySet = CreateDoubleTable(1388918, 1388922);
			nextWrapper = CreateDoubleTable(1389035, 1389039);
			managerEnabled = CreateDoubleTable(1389152, 1389156);
			idAvailable = CreateDoubleTable(1389269, 1389273);
			rootWindow = CreateDoubleTable(1389386, 1389390);

			// The outer length and the fourteen slot indices come from SaveLine, just as for
			// widthsByCode.
			double[][] doubleTables = new double[PaneManagerContextEditor.SaveLine(1389503)][];
			doubleTables[PaneManagerContextEditor.SaveLine(1389507)] = CreateDoubleTable(1389511, 1389515);
			doubleTables[PaneManagerContextEditor.SaveLine(1389548)] = CreateDoubleTable(1389552, 1389556);
			doubleTables[PaneManagerContextEditor.SaveLine(1389589)] = CreateDoubleTable(1389593, 1389597);
			doubleTables[PaneManagerContextEditor.SaveLine(1389630)] = CreateDoubleTable(1389634, 1389638);
			doubleTables[PaneManagerContextEditor.SaveLine(1389671)] = CreateDoubleTable(1389675, 1389679);
			doubleTables[PaneManagerContextEditor.SaveLine(1389712)] = CreateDoubleTable(1389716, 1389720);
			doubleTables[PaneManagerContextEditor.SaveLine(1389753)] = CreateDoubleTable(1389757, 1389761);
			doubleTables[PaneManagerContextEditor.SaveLine(1389794)] = CreateDoubleTable(1389798, 1389802);
			doubleTables[PaneManagerContextEditor.SaveLine(1389835)] = CreateDoubleTable(1389839, 1389843);
			doubleTables[PaneManagerContextEditor.SaveLine(1389876)] = CreateDoubleTable(1389880, 1389884);
			doubleTables[PaneManagerContextEditor.SaveLine(1389917)] = CreateDoubleTable(1389921, 1389925);
			doubleTables[PaneManagerContextEditor.SaveLine(1389958)] = CreateDoubleTable(1389962, 1389966);
			doubleTables[PaneManagerContextEditor.SaveLine(1389999)] = CreateDoubleTable(1390003, 1390007);
			doubleTables[PaneManagerContextEditor.SaveLine(1390040)] = CreateDoubleTable(1390044, 1390048);
			fontBoxes = doubleTables;

			// The setup calls run only after every table above is assigned, so they can read
			// fontNames, widthsByCode, fontBoxes and the five double arrays. Moving a call
			// above those assignments would leave it reading null.
			FillCharWidths0();
			FillCharWidths1();
			FillCharWidths2();
			FillCharWidths3();
			FillCharWidths4();
			FillCharWidths5();
			FillCharWidths6();
			FillCharWidths7();
			FillCharWidths8();
			FillCharWidths9();
			FillCharWidths10();
			FillCharWidths11();
			FillCharWidths12();
			FillCharWidths13();
		}

		/// <summary>
		/// Sizes a new array from SaveLine(lengthKey), then hands it to ToggleDatabase with dataKey
		/// before returning it, so its contents are whatever that call leaves in it. A size of zero
		/// gives an empty array, and a negative size throws OverflowException.
		/// </summary>
		private static int[] CreateIntTable(int lengthKey, int dataKey)
		{
			int[] table = new int[PaneManagerContextEditor.SaveLine(lengthKey)];
			PaneManagerContextEditor.ToggleDatabase(table, dataKey);
			return table;
		}

		/// <summary>
		/// Mirrors CreateIntTable for doubles: it sizes from SaveLine(lengthKey) and then passes
		/// the array and dataKey to ToggleDatabase. A zero size yields an empty array, and a
		/// negative one throws OverflowException.
		/// </summary>
		private static double[] CreateDoubleTable(int lengthKey, int dataKey)
		{
			double[] table = new double[PaneManagerContextEditor.SaveLine(lengthKey)];
			PaneManagerContextEditor.ToggleDatabase(table, dataKey);
			return table;
		}
	}
}
