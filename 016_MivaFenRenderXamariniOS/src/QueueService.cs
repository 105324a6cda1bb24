/*
 * Declares the state of a PaneService subclass as fields only. Most fields are static and come in
 * groups of a string-to-int dictionary, an int array and a jagged byte array. Static fields are
 * shared by every QueueService and stay null until they are assigned.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class QueueService : PaneService
	{
		static Dictionary<string, int> nextPropStore;

		static int[] uriLength;
		static byte[][] lastOptions;
		static Dictionary<string, int> keywordsToken;
		static int[] urlInitialized;
		static byte[][] firstCaption;
		static Dictionary<string, int> nameEnabled;
		static int[] valuesLength;
		static byte[][] activeVariable;
		static Dictionary<string, int> containerPosition;
		static int[] lastPath;
		static byte[][] handlerToken;
		/// <summary>
		/// This field holds jagged string arrays rather than bytes, so its rows can differ in
		/// length.
		/// </summary>
		static string[][] managerID;
		/// <summary>
		/// Unlike the static fields around them, rootOptions, currentFilter and versionInstance
		/// belong to each object. Each QueueService instance therefore keeps its own copies, and
		/// they start as null until set.
		/// </summary>
		Dictionary<string, int> rootOptions;
		byte[][] currentFilter;
		OtfEncodingRecordTable[] versionInstance;
		static Dictionary<string, int> reasonID;

		static int[] urlCollection;
		static byte[][] lockInstance;
		static Dictionary<string, int> cancelCollection;
		static int[] colorInstance;
		static byte[][] versionMap;
		static Dictionary<string, int> outputPosition;

		static int[] lockSet;
		static byte[][] windowMap;
		static Dictionary<string, int> optionsList;
		static int[] namesAvailable;
		static byte[][] fontHandle;
		static Dictionary<string, int> urlToken;

		static int[] valuesHandle;
		static byte[][] nameCount;
		static Dictionary<string, int> messageInstance;
		static int[] queryToken;
		static byte[][] keywordsSet;
		static Dictionary<string, int> addressCollection;
		static int[] variableCache;
		static byte[][] urlMap;
		static Dictionary<string, int> valuesCount;
		static int[] reasonInitialized;
		static byte[][] categoryCount;
		static Dictionary<string, int> versionHeader;
		static int[] dataID;
		static byte[][] currentLine;
		static Dictionary<string, int> nextColor;

		static int[] lockHandle;
		static byte[][] idCollection;
	}
}
