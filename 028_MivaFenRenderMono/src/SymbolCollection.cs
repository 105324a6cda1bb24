/*
 * Declares the state of a partial class derived from BitmapFactory, with no methods of its own.
 * Most of it is fourteen static groups, each made of a string-to-int dictionary, an int array and
 * a jagged byte array. There is also one static jagged string array and three per-instance fields.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class SymbolCollection : BitmapFactory
	{
		/// <summary>
		/// No field here has an initializer, so every reference field stays null until it is
		/// assigned.
		/// </summary>
		static System.Collections.Generic.Dictionary<string, int> queryCache;
		
		static int[] namesCount;
		
		static byte[][] filterPosition;
		
		static System.Collections.Generic.Dictionary<string, int> valuesList;
		
		static int[] categoryDisposed;
		
		static byte[][] containerMap;
		
		static System.Collections.Generic.Dictionary<string, int> versionCache;
		
		static int[] nextVariable;
		
		static byte[][] nameToken;
		
		static System.Collections.Generic.Dictionary<string, int> timer;
		
		static int[] propStoreCollection;
		
		static byte[][] dataEnabled;
		
		/// <summary>
		/// This is the only string[][] field, and it breaks the repeating dictionary, int array and
		/// byte array pattern.
		/// </summary>
		static string[][] categoryList;
		
		/// <summary>
		/// This field and the next two are per-instance, so each object keeps its own values. The
		/// static groups are shared by all instances.
		/// </summary>
		System.Collections.Generic.Dictionary<string, int> syncObjectInstance;
		
		byte[][] logPosition;
		
		MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] urlID;
		
		static System.Collections.Generic.Dictionary<string, int> windowHandle;
		
		static int[] rootContainer;
		
		static byte[][] optionsSet;
		
		static System.Collections.Generic.Dictionary<string, int> lastFilter;
		
		static int[] addressID;
		
		static byte[][] versionEnabled;
		
		static System.Collections.Generic.Dictionary<string, int> activeContainer;
		
		static int[] previousKeywords;
		
		static byte[][] nameInstance;
		
		static System.Collections.Generic.Dictionary<string, int> rootSession;
		
		static int[] firstContainer;
		
		static byte[][] syncObjectList;
		
		static System.Collections.Generic.Dictionary<string, int> filterInitialized;
		
		static int[] rootUri;
		
		static byte[][] lineSet;
		
		static System.Collections.Generic.Dictionary<string, int> lastTimer;
		
		static int[] namesList;
		
		static byte[][] rootPropStore;
		
		static System.Collections.Generic.Dictionary<string, int> urlDisposed;
		
		static int[] nameAvailable;
		
		static byte[][] sessionInstance;
		
		static System.Collections.Generic.Dictionary<string, int> firstVariable;
		
		static int[] urlHandle;
		
		static byte[][] generatorHeader;
		
		static System.Collections.Generic.Dictionary<string, int> outputID;
		
		static int[] optionsCollection;
		
		static byte[][] dataList;
		
		/// <summary>
		/// This begins the last static group.
		/// </summary>
		static System.Collections.Generic.Dictionary<string, int> parentTimer;
		
		static int[] lockHandle;
		
		static byte[][] valuesPosition;
	}
}
