/*
 * Declares private state for a partial class derived from BitmapConverter: repeated groups of
 * static string-to-int dictionaries, int arrays and jagged byte arrays, one jagged string array,
 * and a few per-instance fields, including OTF encoding record tables. Every field is a reference
 * type, so each starts as null until it is assigned.
 */
#region Using Directives

using CoreGraphics;

#endregion

namespace MivaFen.Render.Xamarin.iOS
{
	#region TextFileSettings

	internal partial class TextFileSettings : BitmapConverter
	{
		#region Private Fields

		/// <summary>
		/// Static fields are shared by every instance of the class. Up to wrapperHeader they come
		/// in triples: a string-to-int dictionary, an int array and a jagged byte array.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, int> keywordsSet;
		private static int[] timerDisposed;
		private static byte[][] cancelList;
		private static System.Collections.Generic.Dictionary<string, int> dataDisposed;
		private static int[] parentWindow;
		private static byte[][] currentSession;
		private static System.Collections.Generic.Dictionary<string, int> sessionHeader;
		private static int[] activeOutput;
		private static byte[][] node;
		private static System.Collections.Generic.Dictionary<string, int> colorInitialized;
		private static int[] generatorHeader;
		private static byte[][] idInstance;
		/// <summary>
		/// This is the only jagged string array in the class, and it breaks the triple pattern of
		/// the fields around it.
		/// </summary>
		private static string[][] wrapperHeader;
		/// <summary>
		/// These are instance fields, so each TextFileSettings object holds its own dictionary and
		/// byte arrays, unlike the static fields around them.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, int> lineAvailable;
		private byte[][] sessionEnabled;

				/// <summary>
				/// A second run of static triples starts here, with the same dictionary, int array
				/// and jagged byte array shape, and continues through managerSet.
				/// </summary>
				private static System.Collections.Generic.Dictionary<string, int> colorCollection;
		private static int[] activeWrapper;
		private static byte[][] childSession;
		private static System.Collections.Generic.Dictionary<string, int> optionsList;
		private static int[] previousOutput;
		private static byte[][] parentTimer;
		private static System.Collections.Generic.Dictionary<string, int> variable;
		private static int[] firstLog;
		private static byte[][] valuesPosition;
		private static System.Collections.Generic.Dictionary<string, int> categoryDisposed;
		private static int[] uriInstance;
		private static byte[][] currentUrl;
		private static System.Collections.Generic.Dictionary<string, int> childPropStore;
		private static int[] childReason;
		private static byte[][] dataInstance;
		private static System.Collections.Generic.Dictionary<string, int> activeFont;
		private static int[] uriCount;
		private static byte[][] captionHandle;
		private static System.Collections.Generic.Dictionary<string, int> nextKeywords;
		private static int[] lastId;
		private static byte[][] parentId;
		private static System.Collections.Generic.Dictionary<string, int> handlerList;
		private static int[] sessionList;
		private static byte[][] activeWindow;
		private static System.Collections.Generic.Dictionary<string, int> nextCaption;
		private static int[] keywords;
		private static byte[][] captionHeader;
		private static System.Collections.Generic.Dictionary<string, int> nameHandle;
		private static int[] uriEnabled;
		private static byte[][] managerSet;

		/// <summary>
		/// This per-instance array of OtfEncodingRecordTable stays null, with no length to read,
		/// until it is assigned.
		/// </summary>
		private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] childLog;
		#endregion
	}

	#endregion
}
