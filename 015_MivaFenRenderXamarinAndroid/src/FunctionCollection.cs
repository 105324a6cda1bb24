/*
 * Holds lookup storage only: static fields come in repeating triples of a string-to-int
 * dictionary, an int array and a jagged byte array, alongside one static jagged string array and
 * three per-instance fields. None has an initializer, so every field stays null until it is
 * assigned.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Internal.Files;
using MivaFen.Internal.Resources;
using MivaFen.Resources;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class FunctionCollection : XmlFileSerializer
	{
		/// <summary>
		/// Being static, this dictionary is one object shared by every instance of the class.
		/// </summary>
		private static Dictionary<string, int> timerHandle;

		private static int[] windowHeader;

		private static byte[][] lockList;

		private static Dictionary<string, int> syncObjectID;

		private static int[] keywordsMap;

		private static byte[][] childGenerator;

		private static Dictionary<string, int> currentFilter;

		private static int[] nodeCache;

		private static byte[][] nextName;

		private static Dictionary<string, int> pathInitialized;

		private static int[] urlDisposed;

		private static byte[][] activeWindow;

		/// <summary>
		/// This is the only string-valued table here: each of its rows is a string array rather
		/// than a byte array.
		/// </summary>
		private static string[][] cancelHeader;

		/// <summary>
		/// Unlike the static fields, this dictionary and the next two fields are held separately by
		/// each object.
		/// </summary>
		private Dictionary<string, int> parentId;

		private byte[][] handlerCount;

		/// <summary>
		/// Its element type comes from the imported Otf fonts namespace, unlike every other field's
		/// type.
		/// </summary>
		private OtfEncodingRecordTable[] uriCollection;

		private static Dictionary<string, int> lastData;

		private static int[] nextVersion;

		private static byte[][] categoryID;

		private static Dictionary<string, int> managerID;

		private static int[] cancelCollection;

		private static byte[][] parentFont;

		private static Dictionary<string, int> dataMap;

		private static int[] activeNames;

		private static byte[][] urlInstance;

		private static Dictionary<string, int> childUserData;

		private static int[] variableInstance;

		private static byte[][] handlerMap;

		private static Dictionary<string, int> previousName;

		private static int[] containerID;

		private static byte[][] colorDisposed;

		private static Dictionary<string, int> reasonHandle;

		private static int[] windowMap;

		private static byte[][] childKeywords;

		private static Dictionary<string, int> nodeEnabled;

		private static int[] addressCollection;

		private static byte[][] lastLock;

		private static Dictionary<string, int> namesSet;

		private static int[] valuesID;

		private static byte[][] lastMessage;

		private static Dictionary<string, int> nameDisposed;

		private static int[] colorCollection;

		private static byte[][] lastVariable;

		private static Dictionary<string, int> fontMap;

		private static int[] parentOptions;

		private static byte[][] generatorAvailable;
	}
}
