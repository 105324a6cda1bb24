/*
 * Declares the fields of a partial class derived from StubResolver. Most are static and come in
 * repeating groups of three: a string-to-int dictionary, an int array and a jagged byte array.
 * Every instance shares these static fields. Only three fields are per-instance, one of them
 * holding OtfEncodingRecordTable entries.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Render.Win;

internal partial class EmulatorDictionary : StubResolver
{
	/// <summary>
	/// Static reference field, so it is null until assigned, as are the other static fields.
	/// </summary>
	private static Dictionary<string, int> lastCategory;

	private static int[] sessionAvailable;

	/// <summary>
	/// Each inner byte array is a separate object and may differ in length.
	/// </summary>
	private static byte[][] childValues;

	private static Dictionary<string, int> parentPath;

	private static int[] lineMap;

	private static byte[][] captionLength;

	private static Dictionary<string, int> rootWindow;

	private static int[] previousLock;

	private static byte[][] urlDisposed;

	private static Dictionary<string, int> parentQuery;

	private static int[] timerHeader;

	private static byte[][] captionInitialized;

	/// <summary>
	/// Each inner string array may differ in length.
	/// </summary>
	private static string[][] propStoreSet;

	/// <summary>
	/// A string-to-int map owned by each instance rather than shared.
	/// </summary>
	private Dictionary<string, int> namesHeader;

	private byte[][] filterInitialized;

	private OtfEncodingRecordTable[] firstContainer;

	private static Dictionary<string, int> rootPath;

	private static int[] rootGenerator;

	private static byte[][] idInstance;

	private static Dictionary<string, int> childGenerator;

	private static int[] activeFilter;

	private static byte[][] activeSession;

	private static Dictionary<string, int> lockHandle;

	private static int[] addressToken;

	private static byte[][] syncObject;

	private static Dictionary<string, int> childLock;

	private static int[] optionsInstance;

	private static byte[][] fontInstance;

	private static Dictionary<string, int> activeSyncObject;

	private static int[] caption;

	private static byte[][] syncObjectToken;

	private static Dictionary<string, int> currentManager;

	private static int[] windowHeader;

	private static byte[][] addressHeader;

	private static Dictionary<string, int> currentCategory;

	private static int[] userDataSet;

	private static byte[][] previousNames;

	private static Dictionary<string, int> parentCaption;

	private static int[] childWrapper;

	private static byte[][] lockToken;

	private static Dictionary<string, int> outputAvailable;

	private static int[] queryAvailable;

	private static byte[][] nameLength;

	private static Dictionary<string, int> namesList;

	private static int[] fontAvailable;

	/// <summary>
	/// Shared state: a write through any instance is seen by all instances.
	/// </summary>
	private static byte[][] currentContainer;
}
