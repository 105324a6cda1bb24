/*
 * Declares the field storage of SelectionInvoker, a partial class deriving from DialogManager,
 * with no logic of its own. Most fields come in static groups of a string-to-int dictionary, an
 * int array and a jagged byte array. Three fields are instance-level and hold per-object state.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class SelectionInvoker : DialogManager
	{
		/// <summary>
		/// Static, so one dictionary and its companion arrays are shared by every SelectionInvoker
		/// instance rather than copied per object.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, int> uriEnabled;
		private static int[] parentGenerator;
		private static byte[][] urlList;

		private static System.Collections.Generic.Dictionary<string, int> userDataID;
		private static int[] windowSet;
		private static byte[][] handlerHandle;

		private static System.Collections.Generic.Dictionary<string, int> idInitialized;
		private static int[] windowList;
		private static byte[][] containerCache;

		private static System.Collections.Generic.Dictionary<string, int> namesPosition;
		private static int[] managerSet;
		private static byte[][] versionAvailable;
		/// <summary>
		/// The only string jagged array here; it belongs to the namesPosition group, which
		/// therefore has four members instead of three.
		/// </summary>
		private static string[][] optionsMap;

		/// <summary>
		/// Instance fields: each SelectionInvoker object gets its own dictionary and byte arrays,
		/// unlike the static groups around them.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, int> namesLength;
		private byte[][] lineInitialized;

		/// <summary>
		/// Per-instance array of OpenType encoding record tables, typed from the
		/// MivaFen.Graphics.Fonts.Otf namespace.
		/// </summary>
		private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] nameAvailable;
		/// <summary>
		/// Static again; this dictionary forms a group with uriToken and timerList below, despite
		/// the blank line between them.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, int> keywordsDisposed;

		private static int[] uriToken;
		private static byte[][] timerList;

		private static System.Collections.Generic.Dictionary<string, int> captionCollection;
		private static int[] nameCollection;
		private static byte[][] addressAvailable;

		private static System.Collections.Generic.Dictionary<string, int> dataInstance;
		private static int[] nextWrapper;
		private static byte[][] timerAvailable;

		private static System.Collections.Generic.Dictionary<string, int> optionsInitialized;
		private static int[] pathAvailable;
		private static byte[][] valuesAvailable;

		private static System.Collections.Generic.Dictionary<string, int> filterCount;
		private static int[] managerInstance;
		private static byte[][] rootFilter;

		private static System.Collections.Generic.Dictionary<string, int> idCount;
		private static int[] propStoreCollection;
		private static byte[][] messageHandle;

		private static System.Collections.Generic.Dictionary<string, int> wrapper;
		private static int[] propStoreCount;
		private static byte[][] optionsEnabled;

		private static System.Collections.Generic.Dictionary<string, int> querySet;
		private static int[] outputMap;
		private static byte[][] queryCollection;

		private static System.Collections.Generic.Dictionary<string, int> outputToken;
		private static int[] wrapperInstance;
		private static byte[][] lockToken;

		private static System.Collections.Generic.Dictionary<string, int> namesCount;
		private static int[] previousLog;
		private static byte[][] timerDisposed;
	}
}
