/*
 * Declares only fields for the class, with no logic: shared static tables in a repeating pattern
 * of a string-to-int dictionary, an int array and an array of byte arrays, plus a few fields held
 * per instance. No method here reads or writes any of them.
 */
namespace MivaFen.Render.Xamarin.Android {
	internal partial class ActionFactory : LineDesigner {
		/// <summary>
		/// None of the static fields has an initializer, so each stays null until it is assigned,
		/// and once assigned it is shared by every instance of the class.
		/// </summary>
		static System.Collections.Generic.Dictionary<string, int> currentAddress;
		static int[] managerLength;
		static byte[][] parentPropStore;
		static System.Collections.Generic.Dictionary<string, int> outputHeader;
		static int[] namesCache;
		static byte[][] sessionCache;
		static System.Collections.Generic.Dictionary<string, int> syncObjectInitialized;
		static int[] lastUri;
		static byte[][] lockMap;
		static System.Collections.Generic.Dictionary<string, int> rootCancel;
		static int[] currentWrapper;
		static byte[][] currentCategory;
		/// <summary>
		/// Unlike its neighbours, this is a jagged array of strings rather than a byte or int
		/// table.
		/// </summary>
		static string[][] urlID;
		/// <summary>
		/// The fields from here through previousId are per-object, so each instance holds its own
		/// copy, unlike the static tables.
		/// </summary>
		System.Collections.Generic.Dictionary<string, int> activeAddress;
		byte[][] timerToken;
		/// <summary>
		/// Holds encoding record tables from the OpenType font types of the fonts library.
		/// </summary>
		MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] previousId;
		/// <summary>
		/// The static tables resume here in the same dictionary, int array and byte-array-array
		/// pattern down to filterID.
		/// </summary>
		static System.Collections.Generic.Dictionary<string, int> lockDisposed;
		static int[] fontCount;
		static byte[][] reasonCollection;
		static System.Collections.Generic.Dictionary<string, int> pathAvailable;
		static int[] rootWrapper;
		static byte[][] addressMap;
		static System.Collections.Generic.Dictionary<string, int> idToken;
		static int[] nextValues;
		static byte[][] urlInitialized;
		static System.Collections.Generic.Dictionary<string, int> pathDisposed;
		static int[] filterSet;
		static byte[][] nameInitialized;
		static System.Collections.Generic.Dictionary<string, int> queryLength;
		static int[] previousQuery;
		static byte[][] sessionCollection;
		static System.Collections.Generic.Dictionary<string, int> keywordsToken;
		static int[] cancelCollection;
		static byte[][] childId;
		static System.Collections.Generic.Dictionary<string, int> colorID;
		static int[] childData;
		static byte[][] previousVersion;
		static System.Collections.Generic.Dictionary<string, int> captionPosition;
		static int[] wrapperCollection;
		static byte[][] nameMap;
		static System.Collections.Generic.Dictionary<string, int> lockCount;
		static int[] userDataSet;
		static byte[][] valuesAvailable;
		static System.Collections.Generic.Dictionary<string, int> childVariable;
		static int[] userData;
		static byte[][] filterID;
	}
}
