/*
 * Declares the field storage of ViewConverter, a PluginOptions subclass, with no behaviour of its
 * own. Most fields are static and repeat a trio of a string-to-int dictionary, an int array and a
 * jagged byte array, so their values are shared by every instance. Three fields belong to each
 * instance instead. Each static field is set to default, which is null for these reference types,
 * so it must be assigned before it is read.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System.Collections.Generic;
	using MivaFen.Graphics.Fonts.Otf;

	internal partial class ViewConverter : PluginOptions

	{
		/// <summary>
		/// Until it is assigned, indexing this dictionary or calling TryGetValue on it throws
		/// NullReferenceException.
		/// </summary>
		private static Dictionary<string, int> activeName = default;
		private static int[] lineCache = default;
		private static byte[][] addressInstance = default;
		private static Dictionary<string, int> generatorCount = default;
		private static int[] previousQuery = default;
		private static byte[][] nodeHandle = default;
		private static Dictionary<string, int> propStoreInitialized = default;
		private static int[] timerEnabled = default;
		private static byte[][] previousLock = default;
		/// <summary>
		/// The instance fields from here have no initializer, so each new object starts with them
		/// null. Unlike the statics around them, their values are not shared between ViewConverter
		/// objects.
		/// </summary>
		private Dictionary<string, int> propStorePosition;
		private byte[][] syncObjectInitialized;
		/// <summary>
		/// The element type comes from the imported OTF font namespace; the array itself starts
		/// null.
		/// </summary>
		private OtfEncodingRecordTable[] urlList;
		private static Dictionary<string, int> sessionMap = default;
		private static int[] namesID = default;
		private static byte[][] urlCount = default;
		private static Dictionary<string, int> currentFont = default;
		private static int[] namePosition = default;
		private static byte[][] lastContainer = default;
		private static Dictionary<string, int> variableToken = default;
		private static int[] previousNames = default;
		private static byte[][] outputToken = default;
		private static Dictionary<string, int> lastCategory = default;
		private static int[] lineList = default;
		private static byte[][] firstNames = default;
		private static Dictionary<string, int> wrapperToken = default;
		private static int[] nextData = default;
		/// <summary>
		/// This is the only jagged string array among the statics; once assigned, its inner arrays
		/// may differ in length.
		/// </summary>
		private static string[][] parentWrapper = default;
		private static byte[][] syncObjectMap = default;
		private static Dictionary<string, int> reasonCollection = default;
		private static int[] currentManager = default;
		private static byte[][] fontCount = default;
		private static Dictionary<string, int> nextLock = default;
		private static int[] queryAvailable = default;
		private static byte[][] fontDisposed = default;
		private static Dictionary<string, int> firstCancel = default;
		private static int[] colorInstance = default;
		private static byte[][] firstPropStore = default;
		private static Dictionary<string, int> wrapperHandle = default;
		private static int[] generatorDisposed = default;
		private static byte[][] currentCaption = default;
		private static Dictionary<string, int> optionsCache = default;
		private static int[] reason = default;
		private static byte[][] activeColor = default;
		private static Dictionary<string, int> handlerAvailable = default;
		private static int[] namesCollection = default;
		/// <summary>
		/// The last static trio ends here, and its fields also stay null until assigned.
		/// </summary>
		private static byte[][] lineCollection = default;
	}
}
