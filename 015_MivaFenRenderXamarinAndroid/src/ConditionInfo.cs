/*
 * Declares the shared and per-object storage for one part of a partial class that derives from
 * ToolboxLoader. Most fields are static and repeat a group of three: a string-to-int dictionary,
 * an int array and a jagged byte array.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System.Collections.Generic;

	using MivaFen.Graphics.Fonts.Otf;

	internal partial class ConditionInfo : ToolboxLoader
	{
		/// <summary>
		/// Being static, this field and the others marked static are shared by every instance
		/// rather than held per object.
		/// </summary>
		private static Dictionary<string, int> wrapperSet;
		private static int[] syncObjectCache;
		private static byte[][] generatorID;
		private static Dictionary<string, int> childUserData;
		private static int[] nameHeader;
		private static byte[][] lastTimer;
		private static Dictionary<string, int> versionHeader;
		private static int[] idDisposed;
		private static byte[][] keywordsDisposed;
		private static Dictionary<string, int> rootNode;
		private static int[] managerID;
		private static byte[][] lastHandler;
		/// <summary>
		/// A jagged array of strings, the only field here outside the three repeating types.
		/// </summary>
		private static string[][] cancelSet;
		/// <summary>
		/// This field and the two after it are instance fields, so each object holds its own
		/// values.
		/// </summary>
		private Dictionary<string, int> lastFilter;
		private byte[][] lastColor;
		/// <summary>
		/// Holds OtfEncodingRecordTable entries from the font library's Otf namespace.
		/// </summary>
		private OtfEncodingRecordTable[] colorHandle;
		/// <summary>
		/// The static three-field grouping resumes here and runs to the end of the class.
		/// </summary>
		private static Dictionary<string, int> colorID;
		private static int[] firstFont;
		private static byte[][] lastAddress;
		private static Dictionary<string, int> keywordsAvailable;
		private static int[] pathCache;
		private static byte[][] uriList;
		private static Dictionary<string, int> lastSession;
		private static int[] wrapperLength;
		private static byte[][] lastLock;
		private static Dictionary<string, int> logInstance;
		private static int[] activeMessage;
		private static byte[][] idSet;
		private static Dictionary<string, int> userDataLength;
		private static int[] captionInitialized;
		private static byte[][] previousPropStore;
		private static Dictionary<string, int> managerInstance;
		private static int[] logSet;
		private static byte[][] variableHandle;
		private static Dictionary<string, int> windowToken;
		private static int[] handlerCount;
		private static byte[][] captionCount;
		private static Dictionary<string, int> categoryInitialized;
		private static int[] filterInitialized;
		private static byte[][] idToken;
		private static Dictionary<string, int> idCount;
		private static int[] wrapperCount;
		private static byte[][] firstSession;
		private static Dictionary<string, int> currentNode;
		private static int[] namesSet;
		private static byte[][] previousVariable;
	}
}
