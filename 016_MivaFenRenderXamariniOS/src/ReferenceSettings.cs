/*
 * Declares the fields of ReferenceSettings, a ResourceStack, with no logic of its own. Most fields
 * are static and repeat a pattern of three: a string-to-int dictionary, an int array and a jagged
 * byte array. A static array of string arrays and three per-instance fields break that pattern.
 */
using System.Collections.Generic;
using Foundation;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ReferenceSettings : ResourceStack
	{
		/// <summary>
		/// None of these fields has an initializer, so each stays null until code assigns it, and a
		/// read before then throws a NullReferenceException.
		/// </summary>
		private static Dictionary<string, int> wrapperCount;

		private static int[] cancelID;

		private static byte[][] fontDisposed;

		private static Dictionary<string, int> fontToken;

		private static int[] currentNames;

		private static byte[][] urlDisposed;

		private static Dictionary<string, int> rootWrapper;

		private static int[] optionsHandle;

		private static byte[][] handlerInitialized;

		private static Dictionary<string, int> namesLength;

		private static int[] rootWindow;

		private static byte[][] activeWrapper;

		/// <summary>
		/// This is the only field that holds string arrays rather than raw bytes.
		/// </summary>
		private static string[][] managerDisposed;

		/// <summary>
		/// These three fields are per instance, so each object has its own copy rather than sharing
		/// one.
		/// </summary>
		private Dictionary<string, int> rootNode;

		private byte[][] cancelDisposed;

		/// <summary>
		/// This array holds OpenType encoding record tables from the Otf font namespace.
		/// </summary>
		private OtfEncodingRecordTable[] lineHandle;

		private static Dictionary<string, int> idCount;

		private static int[] firstCancel;

		private static byte[][] previousTimer;

		private static Dictionary<string, int> pathSet;

		private static int[] urlInstance;

		private static byte[][] namesHeader;

		private static Dictionary<string, int> cancelLength;

		private static int[] captionMap;

		private static byte[][] nodeAvailable;

		private static Dictionary<string, int> variableHandle;

		private static int[] categoryPosition;

		private static byte[][] addressInstance;

		private static Dictionary<string, int> timerCollection;

		private static int[] wrapperCache;

		private static byte[][] categoryInstance;

		private static Dictionary<string, int> outputCollection;

		private static int[] firstWrapper;

		private static byte[][] reasonHeader;

		private static Dictionary<string, int> cancelCache;

		private static int[] lastValues;

		private static byte[][] rootUrl;

		private static Dictionary<string, int> filterList;

		private static int[] userDataMap;

		private static byte[][] firstCategory;

		private static Dictionary<string, int> firstManager;

		private static int[] outputDisposed;

		private static byte[][] captionHeader;

		private static Dictionary<string, int> lockCache;

		private static int[] uriToken;

		private static byte[][] childTimer;
	}
}
