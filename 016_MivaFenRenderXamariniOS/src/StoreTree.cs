/*
 * Declares storage for StoreTree and nothing else. Most of it is static fields laid out as
 * repeating groups of three: a string-to-int dictionary, an int array and a jagged byte array. One
 * instance group and a static jagged string array break the pattern.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Resources;
using CoreGraphics;
using UIKit;
using MivaFen;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Operators;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class StoreTree : EditorHelper
	{
		/// <summary>
		/// Static, so one copy is shared by every StoreTree. Like every field here, it stays null
		/// until assigned.
		/// </summary>
		private static Dictionary<string, int> generatorToken;

		private static int[] nextManager;

		private static byte[][] outputID;

		private static Dictionary<string, int> currentTimer;

		private static int[] activeReason;

		private static byte[][] idEnabled;

		private static Dictionary<string, int> containerList;

		private static int[] versionLength;

		private static byte[][] childName;

		private static Dictionary<string, int> optionsDisposed;

		private static int[] lastQuery;

		private static byte[][] wrapperCollection;

		/// <summary>
		/// The only jagged string array among the fields.
		/// </summary>
		private static string[][] currentAddress;

		/// <summary>
		/// Instance fields start here, so each StoreTree holds its own copies of the next three.
		/// </summary>
		private Dictionary<string, int> previousValues;

		private byte[][] queryAvailable;

		/// <summary>
		/// Per-instance array of OtfEncodingRecordTable entries, outside the triple pattern.
		/// </summary>
		private OtfEncodingRecordTable[] manager;

		/// <summary>
		/// Static fields resume here and keep the dictionary, int array, byte array triple to the
		/// end.
		/// </summary>
		private static Dictionary<string, int> previousGenerator;

		private static int[] wrapperSet;

		private static byte[][] propStore;

		private static Dictionary<string, int> handlerHandle;

		private static int[] nodeList;

		private static byte[][] childWrapper;

		private static Dictionary<string, int> colorHandle;

		private static int[] lineCollection;

		private static byte[][] idHeader;

		private static Dictionary<string, int> namesID;

		private static int[] activeQuery;

		private static byte[][] firstPropStore;

		private static Dictionary<string, int> fontCollection;

		private static int[] sessionCache;

		private static byte[][] childSyncObject;

		private static Dictionary<string, int> userDataInstance;

		private static int[] lineCount;

		private static byte[][] userDataList;

		private static Dictionary<string, int> variableMap;

		private static int[] firstNames;

		private static byte[][] reasonHeader;

		private static Dictionary<string, int> sessionInstance;

		private static int[] colorSet;

		private static byte[][] previousTimer;

		private static Dictionary<string, int> uriLength;

		private static int[] nameDisposed;

		private static byte[][] namesMap;

		private static Dictionary<string, int> handlerInstance;

		private static int[] url;

		/// <summary>
		/// Inner arrays of a jagged byte array can differ in length.
		/// </summary>
		private static byte[][] logMap;
	}
}
