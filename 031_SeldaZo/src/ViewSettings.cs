/*
 * Holds the stored state for part of a partial class derived from DomainToken, with all compiler
 * warnings disabled until the closing restore. Most fields are static, so every instance shares
 * them. They are laid out as repeating groups of a string-to-int dictionary, an int array and a
 * jagged byte array. None has an initializer, so each is null until something assigns it.
 */
#pragma warning disable
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
	partial class ViewSettings : DomainToken
	{
		private static Dictionary<string, int> managerPosition;

		private static int[] lockHandle;

		private static byte[][] handlerEnabled;

		private static Dictionary<string, int> windowHandle;

		private static int[] activeOptions;

		private static byte[][] reasonHandle;

		private static Dictionary<string, int> namesCache;

		private static int[] previousOutput;

		private static byte[][] queryCount;

		private static Dictionary<string, int> dataEnabled;

		private static int[] cancelHandle;

		private static byte[][] filterEnabled;

		/// <summary>
		/// Breaks the repeating group pattern: a static jagged string array.
		/// </summary>
		private static string[][] lastWindow;

		/// <summary>
		/// First of three instance fields. Unlike the static ones, each object holds its own
		/// values.
		/// </summary>
		private Dictionary<string, int> parentUri;

		private byte[][] categoryInitialized;

		/// <summary>
		/// The only field typed from the imported font namespace, an array of
		/// OtfEncodingRecordTable.
		/// </summary>
		private OtfEncodingRecordTable[] uriSet;

		/// <summary>
		/// The static dictionary, int array and byte array groups resume here and repeat to the end
		/// of the class.
		/// </summary>
		private static Dictionary<string, int> lockPosition;

		private static int[] lastCategory;

		private static byte[][] wrapperCache;

		private static Dictionary<string, int> activeId;

		private static int[] uriList;

		private static byte[][] lineDisposed;

		private static Dictionary<string, int> uriMap;

		private static int[] categoryCollection;

		private static byte[][] captionList;

		private static Dictionary<string, int> outputMap;

		private static int[] handlerHandle;

		private static byte[][] pathCollection;

		private static Dictionary<string, int> lastMessage;

		private static int[] parentCaption;

		private static byte[][] firstFont;

		private static Dictionary<string, int> lastNames;

		private static int[] keywordsInitialized;

		private static byte[][] categoryHandle;

		private static Dictionary<string, int> handlerMap;

		private static int[] nameCount;

		private static byte[][] rootOutput;

		private static Dictionary<string, int> uriHeader;

		private static int[] previousContainer;

		private static byte[][] windowInstance;

		private static Dictionary<string, int> currentData;

		private static int[] namesList;

		private static byte[][] nextHandler;

		private static Dictionary<string, int> colorPosition;

		private static int[] previousWrapper;

		private static byte[][] categoryMap;
	}
}
#pragma warning restore
