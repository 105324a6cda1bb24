/*
 * Declares the storage of ServerInvoker, a class derived from AddinCollection: a repeating group
 * of static string-to-integer dictionaries, integer arrays and jagged byte arrays, broken by three
 * per-object fields. None of the declarations has an initializer, so every field holds null until
 * some method assigns it.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Text;

	using global::CoreGraphics;

	/// <summary>
	/// Renders single PDF page.
	/// </summary>
	internal partial class ServerInvoker : AddinCollection
	{
		/// <summary>
		/// Static fields like this one are shared by every ServerInvoker instance and every thread.
		/// A value stored through one object is seen through all the others.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, int> wrapperLength;
		private static int[] lastData;
		/// <summary>
		/// A jagged array. Each inner byte array is a separate object that can differ in length or
		/// be null, so each one needs its own check before indexing.
		/// </summary>
		private static byte[][] dataEnabled;
		private static System.Collections.Generic.Dictionary<string, int> cancelSet;
		private static int[] outputToken;
		private static byte[][] parentSyncObject;
		private static System.Collections.Generic.Dictionary<string, int> containerInstance;
		private static int[] activeFilter;
		private static byte[][] versionMap;
		private static System.Collections.Generic.Dictionary<string, int> managerID;
		private static int[] lockCache;
		private static byte[][] previousLog;
		private static string[][] variableSet;
		/// <summary>
		/// Unlike the static fields around it, this field and the two after it hold separate values
		/// for each ServerInvoker object.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, int> currentFont;
		private byte[][] rootKeywords;
		private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] uriCount;
		private static System.Collections.Generic.Dictionary<string, int> previousNames;
		private static int[] currentId;
		private static byte[][] lastLog;
		private static System.Collections.Generic.Dictionary<string, int> windowHeader;
		private static int[] nodeInstance;
		private static byte[][] colorDisposed;
		private static System.Collections.Generic.Dictionary<string, int> timerLength;
		private static int[] syncObjectMap;
		private static byte[][] reasonCache;
		private static System.Collections.Generic.Dictionary<string, int> idList;
		private static int[] filterID;
		private static byte[][] optionsCollection;
		private static System.Collections.Generic.Dictionary<string, int> nextHandler;
		private static int[] queryAvailable;
		private static byte[][] managerInstance;
		private static System.Collections.Generic.Dictionary<string, int> childUri;
		private static int[] childKeywords;
		private static byte[][] managerToken;
		private static System.Collections.Generic.Dictionary<string, int> dataMap;
		private static int[] logSet;
		private static byte[][] propStoreCollection;
		private static System.Collections.Generic.Dictionary<string, int> previousUri;
		private static int[] parentManager;
		private static byte[][] fontInitialized;
		private static System.Collections.Generic.Dictionary<string, int> nodePosition;
		private static int[] namesPosition;
		private static byte[][] activeGenerator;
		private static System.Collections.Generic.Dictionary<string, int> idInitialized;
		private static int[] addressDisposed;
		private static byte[][] lastPath;
	}
}
