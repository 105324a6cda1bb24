/*
 * Declares the stored state of EmulatorService, a subclass of EmulatorEventArgs. The fields mostly
 * come in repeating groups of three: a string-to-int dictionary, an int array and a jagged byte
 * array. None of them has an initializer, so each one starts as null until it is assigned.
 */
namespace MivaFen.Render.Xamarin.Mac
{ 
    using System.Collections.Generic;

    using CoreAnimation;
	using CoreGraphics;
	using CoreImage;
	using Foundation;
	using ObjCRuntime;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Colors;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Graphics.Fonts.Type1;
	using MivaFen.Graphics.Geometry;

	internal partial class EmulatorService : EmulatorEventArgs
	{
		/// <summary>
		/// Because this field is static, every EmulatorService instance shares one copy. The same
		/// holds for each field below that is marked static.
		/// </summary>
		private static Dictionary<string, int> nodeInstance;
		private static int[] reasonCollection;
		private static byte[][] outputMap;
		private static Dictionary<string, int> optionsToken;
		private static int[] parentLine;
		private static byte[][] childQuery;
		private static Dictionary<string, int> dataCollection;
		private static int[] syncObjectCache;
		private static byte[][] nameToken;
		private static Dictionary<string, int> nextWrapper;
		private static int[] propStoreID;
		private static byte[][] keywordsInitialized;
		/// <summary>
		/// This is the only string[][] field, and it breaks the dictionary, int array and byte
		/// array pattern.
		/// </summary>
		private static string[][] parentCancel;
		/// <summary>
		/// Unlike the static fields around it, this field and the next two belong to each instance,
		/// so separate objects hold separate values.
		/// </summary>
		private Dictionary<string, int> captionToken;
		private byte[][] urlCache;
		private OtfEncodingRecordTable[] variableSet;
		/// <summary>
		/// The static three-field pattern starts again here and runs to the end of the class.
		/// </summary>
		private static Dictionary<string, int> fontInstance;
		private static int[] versionInitialized;
		private static byte[][] activeData;
		private static Dictionary<string, int> firstManager;
		private static int[] userDataCollection;
		private static byte[][] timerAvailable;
		private static Dictionary<string, int> pathDisposed;
		private static int[] namesHeader;
		private static byte[][] logSet;
		private static Dictionary<string, int> firstWindow;
		private static int[] queryDisposed;
		private static byte[][] uriCollection;
		private static Dictionary<string, int> messageCache;
		private static int[] managerCollection;
		private static byte[][] optionsEnabled;
		private static Dictionary<string, int> lastUri;
		private static int[] activeKeywords;
		private static byte[][] keywordsInstance;
		private static Dictionary<string, int> previousCategory;
		private static int[] containerHandle;
		private static byte[][] dataEnabled;
		private static Dictionary<string, int> session;
		private static int[] activeLock;
		private static byte[][] windowEnabled;
		private static Dictionary<string, int> activePropStore;
		private static int[] nameEnabled;
		private static byte[][] keywordsCollection;
		private static Dictionary<string, int> uriList;
		private static int[] childSyncObject;
		private static byte[][] lastCategory;
	}
}
