/*
 * Declares storage for one part of a class derived from WindowCollection, mostly as repeated
 * static groups of a string-keyed integer dictionary, an integer array and an array of byte
 * arrays. The file also declares three per-instance fields. No field has an initializer, so each
 * starts null.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class DiskLayout : WindowCollection
	{
		/// <summary>
		/// Static, so one copy is shared by every DiskLayout instance; each static field here stays
		/// null until something assigns it.
		/// </summary>
		private static Dictionary<string, int> valuesCache;
		private static int[] containerSet;
		private static byte[][] filterInitialized;

		private static Dictionary<string, int> messageInitialized;
		private static int[] nextSession;
		private static byte[][] pathEnabled;

		private static Dictionary<string, int> propStoreMap;
		private static int[] previousLock;
		private static byte[][] nameMap;

		private static Dictionary<string, int> valuesHeader;
		private static int[] previousVariable;
		private static byte[][] firstSession;
		private static Dictionary<string, int> captionInstance;
		private static int[] previousFont;
		private static byte[][] propStore;

		private static Dictionary<string, int> lastNode;
		private static int[] parentKeywords;
		private static byte[][] lockInstance;
		private static Dictionary<string, int> nodeList;
		private static int[] lockDisposed;
		private static byte[][] versionCount;

		private static Dictionary<string, int> variableAvailable;
		private static int[] idEnabled;
		private static byte[][] parentVariable;
		private static Dictionary<string, int> optionsAvailable;
		private static int[] cancelToken;
		private static byte[][] captionPosition;
		private static Dictionary<string, int> currentData;
		private static int[] timerHandle;
		private static byte[][] queryEnabled;

		private static Dictionary<string, int> namesDisposed;
		private static int[] categoryInitialized;
		private static byte[][] sessionCache;

		/// <summary>
		/// Unlike the groups around it, this group has no dictionary of its own.
		/// </summary>
		private static int[] activeOptions;
		private static byte[][] activeGenerator;

		private static Dictionary<string, int> lockEnabled;
		private static int[] dataID;
		private static byte[][] handlerToken;
		private static Dictionary<string, int> firstLine;
		private static int[] parentData;
		private static byte[][] filterPosition;

		/// <summary>
		/// This group pairs its dictionary with jagged string arrays instead of byte arrays.
		/// </summary>
		private static Dictionary<string, int> parentCancel;
		private static string[][] versionToken;
		/// <summary>
		/// Instance fields start here: each DiskLayout holds its own table array, dictionary and
		/// byte arrays, all null until assigned.
		/// </summary>
		private OtfEncodingRecordTable[] nextQuery;
		private Dictionary<string, int> syncObject;
		private byte[][] managerCount;
	}
}
