/*
 * Declares state only, with no logic or initializers, for the partial ServerInvoker class that
 * derives from ConditionSerializer. Static fields mostly come in repeating groups of a
 * string-keyed int dictionary, an int array and a jagged byte array. A jagged string array and
 * three instance fields break up that pattern. Every field here is a reference type, so each is
 * null until code assigns it.
 */
namespace SeldaZo
{
	using System.Collections.Generic;
	using System.IO.IsolatedStorage;

	internal partial class ServerInvoker : ConditionSerializer
	{
        /// <summary>
        /// Static, so one copy is shared by all ServerInvoker objects instead of each having its
        /// own.
        /// </summary>
        private static Dictionary<string, int> parentWrapper;

        private static int[] currentKeywords;

        private static byte[][] dataID;

        private static Dictionary<string, int> currentNames;

        private static int[] versionLength;

        private static byte[][] generatorHandle;

        private static Dictionary<string, int> versionCache;

        private static int[] parentPath;

        private static byte[][] timerID;

        private static Dictionary<string, int> userDataHandle;

        private static int[] urlHandle;

        private static byte[][] wrapperHandle;

        /// <summary>
        /// Jagged, so each inner string array can have its own length or be null on its own.
        /// </summary>
        private static string[][] fontSet;

        /// <summary>
        /// Unlike the static fields, this and the next two fields belong to each object separately.
        /// </summary>
        private Dictionary<string, int> filterToken;

        private byte[][] sessionMap;

        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] userDataDisposed;

        /// <summary>
        /// The static dictionary, int array and byte array grouping resumes from here to the end of
        /// the class.
        /// </summary>
        private static Dictionary<string, int> namesHandle;

        private static int[] timerSet;

        private static byte[][] lockSet;

        private static Dictionary<string, int> cancelCount;

        private static int[] versionSet;

        private static byte[][] previousKeywords;

        private static Dictionary<string, int> activeName;

        private static int[] currentLog;

        private static byte[][] generatorLength;

        private static Dictionary<string, int> wrapperSet;

        private static int[] timerHandle;

        private static byte[][] addressDisposed;

        private static Dictionary<string, int> windowInitialized;

        private static int[] nodeToken;

        private static byte[][] lastFilter;

        private static Dictionary<string, int> activeOptions;

        private static int[] childPropStore;

        private static byte[][] childCategory;

        private static Dictionary<string, int> lastFont;

        private static int[] parentValues;

        private static byte[][] lineCount;

        private static Dictionary<string, int> rootWindow;

        private static int[] versionToken;

        private static byte[][] childUri;

        private static Dictionary<string, int> activeLine;

        private static int[] windowCount;

        private static byte[][] syncObjectCollection;

        private static Dictionary<string, int> firstUserData;

        private static int[] childSession;

        private static byte[][] messageAvailable;
	}
}
