/*
 * Builds a set of static lookup tables for DriveContext once, the first time the type is used.
 * Each table's length and the index of each slot come from PaneScopeAspectDesigner.HideSolution,
 * and each slot's contents come from ImageOptionsAspectDesigner.BuildDomain or
 * PaneScopeAspectDesigner.SplitBookmark. The results are a string array, a jagged int array, five
 * double arrays and a jagged double array. Only after all of these fields are set does it run
 * fourteen further setup calls in a fixed order.
 */
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
	internal partial class DriveContext
	{
		/// <summary>
		/// Holds the string table filled in the static constructor; fourteen of its slots are
		/// assigned there.
		/// </summary>
		internal static string[] firstContainer;

		/// <summary>
		/// Static maps from a character to an integer, shared by all code in the process since each
		/// field holds a single instance.
		/// </summary>
		internal static Dictionary<char, int> activeAddress;
		internal static Dictionary<char, int> userDataDisposed;

		internal static Dictionary<char, int> currentNode;
		internal static Dictionary<char, int> addressSet;
		internal static Dictionary<char, int> queryHeader;
		internal static Dictionary<char, int> addressMap;

		internal static Dictionary<char, int> timer;
		internal static Dictionary<char, int> managerInstance;
		internal static Dictionary<char, int> previousContainer;
		internal static Dictionary<char, int> generatorCache;

		internal static Dictionary<char, int> userDataID;
		internal static Dictionary<char, int> handler;
		internal static Dictionary<char, int> lockAvailable;
		internal static Dictionary<char, int> lastColor;

		/// <summary>
		/// Jagged table whose rows are each produced by LoadInts from a pair of tokens.
		/// </summary>
		internal static int[][] managerLength;
		/// <summary>
		/// The five double arrays below are each filled by a single LoadDoubles call in the static
		/// constructor.
		/// </summary>
		internal static double[] valuesPosition;
		internal static double[] nameSet;
		internal static double[] outputLength;
		internal static double[] colorMap;
		internal static double[] parentFont;
		/// <summary>
		/// Jagged table of doubles whose rows are each produced by LoadDoubles.
		/// </summary>
		internal static double[][] colorSet;

		/// <summary>
		/// The runtime runs this once, before the first access to any static member. If anything in
		/// it throws, the type fails to initialize and later accesses raise
		/// TypeInitializationException.
		/// </summary>
		static DriveContext()
		{
			// The length is not a literal. Every index written below also comes from HideSolution,
			// so a slot index that falls outside this length throws during initialization.
			string[] names = new string[PaneScopeAspectDesigner.HideSolution(1373701)];
			names[PaneScopeAspectDesigner.HideSolution(1373705)] = ImageOptionsAspectDesigner.BuildDomain(30340);
			names[PaneScopeAspectDesigner.HideSolution(1373709)] = ImageOptionsAspectDesigner.BuildDomain(93419);
			names[PaneScopeAspectDesigner.HideSolution(1373713)] = ImageOptionsAspectDesigner.BuildDomain(93450);
			names[PaneScopeAspectDesigner.HideSolution(1373717)] = ImageOptionsAspectDesigner.BuildDomain(93487);
			names[PaneScopeAspectDesigner.HideSolution(1373721)] = ImageOptionsAspectDesigner.BuildDomain(93532);
			names[PaneScopeAspectDesigner.HideSolution(1373725)] = ImageOptionsAspectDesigner.BuildDomain(93557);
			names[PaneScopeAspectDesigner.HideSolution(1373729)] = ImageOptionsAspectDesigner.BuildDomain(93580);
			names[PaneScopeAspectDesigner.HideSolution(1373733)] = ImageOptionsAspectDesigner.BuildDomain(93607);
			names[PaneScopeAspectDesigner.HideSolution(1373737)] = ImageOptionsAspectDesigner.BuildDomain(30402);
			names[PaneScopeAspectDesigner.HideSolution(1373741)] = ImageOptionsAspectDesigner.BuildDomain(93642);
			names[PaneScopeAspectDesigner.HideSolution(1373745)] = ImageOptionsAspectDesigner.BuildDomain(93669);
			names[PaneScopeAspectDesigner.HideSolution(1373749)] = ImageOptionsAspectDesigner.BuildDomain(93702);
			names[PaneScopeAspectDesigner.HideSolution(1373753)] = ImageOptionsAspectDesigner.BuildDomain(32356);
			names[PaneScopeAspectDesigner.HideSolution(1373757)] = ImageOptionsAspectDesigner.BuildDomain(40887);
			// The field is assigned only after every slot is written, so it never refers to a
			// partly filled array.
			firstContainer = names;

			// Each row gets its own size token and data token, passed to LoadInts in that order.
			int[][] lengths = new int[PaneScopeAspectDesigner.HideSolution(1373761)][];
			lengths[PaneScopeAspectDesigner.HideSolution(1373765)] = LoadInts(1373769, 1373773);
			lengths[PaneScopeAspectDesigner.HideSolution(1374851)] = LoadInts(1374855, 1374859);
			lengths[PaneScopeAspectDesigner.HideSolution(1375937)] = LoadInts(1375941, 1375945);
			lengths[PaneScopeAspectDesigner.HideSolution(1377023)] = LoadInts(1377027, 1377031);
			lengths[PaneScopeAspectDesigner.HideSolution(1378109)] = LoadInts(1378113, 1378117);
			lengths[PaneScopeAspectDesigner.HideSolution(1379195)] = LoadInts(1379199, 1379203);
			lengths[PaneScopeAspectDesigner.HideSolution(1380281)] = LoadInts(1380285, 1380289);
			lengths[PaneScopeAspectDesigner.HideSolution(1381367)] = LoadInts(1381371, 1381375);
			lengths[PaneScopeAspectDesigner.HideSolution(1382453)] = LoadInts(1382457, 1382461);
			lengths[PaneScopeAspectDesigner.HideSolution(1383539)] = LoadInts(1383543, 1383547);
			lengths[PaneScopeAspectDesigner.HideSolution(1384625)] = LoadInts(1384629, 1384633);
			lengths[PaneScopeAspectDesigner.HideSolution(1385711)] = LoadInts(1385715, 1385719);
			lengths[PaneScopeAspectDesigner.HideSolution(1386797)] = LoadInts(1386801, 1386805);
			lengths[PaneScopeAspectDesigner.HideSolution(1387883)] = LoadInts(1387887, 1387891);
			managerLength = lengths;

			// Each call passes a size token followed by a data token that is four greater.
			valuesPosition = LoadDoubles(1388969, 1388973);
			nameSet = LoadDoubles(1389086, 1389090);
			outputLength = LoadDoubles(1389203, 1389207);
			colorMap = LoadDoubles(1389320, 1389324);
			parentFont = LoadDoubles(1389437, 1389441);

			// Built the same way as the int table: the outer length and indices come from
			// HideSolution, and each row comes from LoadDoubles.
			double[][] colors = new double[PaneScopeAspectDesigner.HideSolution(1389554)][];
			colors[PaneScopeAspectDesigner.HideSolution(1389558)] = LoadDoubles(1389562, 1389566);
			colors[PaneScopeAspectDesigner.HideSolution(1389599)] = LoadDoubles(1389603, 1389607);
			colors[PaneScopeAspectDesigner.HideSolution(1389640)] = LoadDoubles(1389644, 1389648);
			colors[PaneScopeAspectDesigner.HideSolution(1389681)] = LoadDoubles(1389685, 1389689);
			colors[PaneScopeAspectDesigner.HideSolution(1389722)] = LoadDoubles(1389726, 1389730);
			colors[PaneScopeAspectDesigner.HideSolution(1389763)] = LoadDoubles(1389767, 1389771);
			colors[PaneScopeAspectDesigner.HideSolution(1389804)] = LoadDoubles(1389808, 1389812);
			colors[PaneScopeAspectDesigner.HideSolution(1389845)] = LoadDoubles(1389849, 1389853);
			colors[PaneScopeAspectDesigner.HideSolution(1389886)] = LoadDoubles(1389890, 1389894);
			colors[PaneScopeAspectDesigner.HideSolution(1389927)] = LoadDoubles(1389931, 1389935);
			colors[PaneScopeAspectDesigner.HideSolution(1389968)] = LoadDoubles(1389972, 1389976);
			colors[PaneScopeAspectDesigner.HideSolution(1390009)] = LoadDoubles(1390013, 1390017);
			colors[PaneScopeAspectDesigner.HideSolution(1390050)] = LoadDoubles(1390054, 1390058);
			colors[PaneScopeAspectDesigner.HideSolution(1390091)] = LoadDoubles(1390095, 1390099);
			colorSet = colors;

			// These calls come after every table field above is assigned, so any of them that read
			// those fields see filled arrays; reordering them against the assignments would break
			// that.
			Allocate();
			NavigateDevice();
			SearchConnection();
			FreeCommand();
			AllocatePane();
			SortActivator();
			ChangeNetwork();
			DisconnectXmlFile();
			InsertProject();
			FindBuilder();
			PublishServer();
			GenerateResource();
			SearchAction();
			QuoteView();
		}

		/// <summary>
		/// Resolves sizeToken to a length through HideSolution, allocates a zeroed array of that
		/// length, then has SplitBookmark write into it in place using dataToken. A length of zero
		/// yields an empty array, and a negative one throws.
		/// </summary>
		private static int[] LoadInts(int sizeToken, int dataToken)
		{
			int[] values = new int[PaneScopeAspectDesigner.HideSolution(sizeToken)];
			PaneScopeAspectDesigner.SplitBookmark(values, dataToken);
			return values;
		}

		/// <summary>
		/// Same two-step pattern as LoadInts, for double elements.
		/// </summary>
		private static double[] LoadDoubles(int sizeToken, int dataToken)
		{
			double[] values = new double[PaneScopeAspectDesigner.HideSolution(sizeToken)];
			PaneScopeAspectDesigner.SplitBookmark(values, dataToken);
			return values;
		}
	}
}
