/*
 * Holds a set of integer constants and nine static arrays that the static constructor fills once,
 * before first use of the type. Each array's length and contents come from PaneScopeAspectDesigner
 * lookups keyed by numbers. Several constants share values: managerInstance, managerLength,
 * valuesPosition and outputLength are all 21, and nameSet is the only negative one.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class PluginEventArgs
	{
		internal const int firstContainer = 1;

		internal const int activeAddress = 11;

		internal const int userDataDisposed = 4;

		internal const int currentNode = 10;

		internal const int addressSet = 15;

		internal const int queryHeader = 25;

		internal const int addressMap = 2;

		internal const int timer = 20;

		internal const int managerInstance = 21;

		internal const int previousContainer = 22;

		internal const int generatorCache = 23;

		internal const int userDataID = 26;

		internal const int handler = 27;

		internal const int lockAvailable = 6;

		internal const int lastColor = 5;

		internal const int managerLength = 21;

		internal const int valuesPosition = 21;

		/// <summary>
		/// The one negative constant here, so it cannot collide with the non-negative values of the
		/// others.
		/// </summary>
		internal const int nameSet = -1;

		internal const int outputLength = 21;

		internal static byte[] colorMap;

		internal static byte[] parentFont;

		internal static short[] colorSet;

		internal static byte[] queryMap;

		internal static byte[] lastTimer;

		internal static byte[] versionToken;

		internal static byte[] reasonInstance;

		internal static byte[] userDataCount;

		internal static short[] reasonHeader;

		/// <summary>
		/// Runs once per application domain, before the first access to any static field, so every
		/// array below is in place before other code can read it.
		/// </summary>
		static PluginEventArgs()
		{
			// Each array follows one pattern: its length comes from HideSolution with one key,
			// then SplitBookmark fills it from the key four higher, for example 1475362 for the
			// length and 1475366 for the contents.
			byte[] isolation = new byte[PaneScopeAspectDesigner.HideSolution(1475362)];
			PaneScopeAspectDesigner.SplitBookmark(isolation, 1475366);
			PluginEventArgs.colorMap = isolation;
			byte[] asset = new byte[PaneScopeAspectDesigner.HideSolution(1475454)];
			PaneScopeAspectDesigner.SplitBookmark(asset, 1475458);
			PluginEventArgs.parentFont = asset;
			short[] identifier = new short[PaneScopeAspectDesigner.HideSolution(1475502)];
			PaneScopeAspectDesigner.SplitBookmark(identifier, 1475506);
			PluginEventArgs.colorSet = identifier;
			byte[] persistenceUnit = new byte[PaneScopeAspectDesigner.HideSolution(1475593)];
			PaneScopeAspectDesigner.SplitBookmark(persistenceUnit, 1475597);
			PluginEventArgs.queryMap = persistenceUnit;
			byte[] queryable = new byte[PaneScopeAspectDesigner.HideSolution(1476556)];
			PaneScopeAspectDesigner.SplitBookmark(queryable, 1476560);
			PluginEventArgs.lastTimer = queryable;
			byte[] transaction = new byte[PaneScopeAspectDesigner.HideSolution(1476610)];
			PaneScopeAspectDesigner.SplitBookmark(transaction, 1476614);
			PluginEventArgs.versionToken = transaction;
			byte[] matrix = new byte[PaneScopeAspectDesigner.HideSolution(1476664)];
			// Unlike the other arrays, reasonInstance is not bulk-filled: it gets one element,
			// whose index and value come from their own keys. The cast to byte keeps only the low
			// 8 bits of the value.
			matrix[PaneScopeAspectDesigner.HideSolution(1476668)] = (byte)PaneScopeAspectDesigner.HideSolution(1476672);
			PluginEventArgs.reasonInstance = matrix;
			byte[] specials = new byte[PaneScopeAspectDesigner.HideSolution(1476676)];
			// userDataCount is built the same way as reasonInstance, with a single element set
			// from a looked-up index and value.
			specials[PaneScopeAspectDesigner.HideSolution(1476680)] = (byte)PaneScopeAspectDesigner.HideSolution(1476684);
			PluginEventArgs.userDataCount = specials;
			// Second short array after colorSet. It uses the same length-then-fill key pattern as
			// the byte arrays.
			short[] major = new short[PaneScopeAspectDesigner.HideSolution(1476688)];
			PaneScopeAspectDesigner.SplitBookmark(major, 1476692);
			PluginEventArgs.reasonHeader = major;
		}
	}
}
