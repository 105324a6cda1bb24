/*
 * Declares storage for one part of a partial class derived from EditorToken, with three
 * per-instance fields and a long run of static fields but no methods. The static fields repeat a
 * fixed triple of a string-keyed int dictionary, an int array and a jagged byte array, with one
 * jagged string array inserted once. Every field is declared without an initializer, so each reads
 * as null until something assigns it.
 */
using System.Collections.Generic;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Primitives;

namespace MivaFen.Render.Win
{
    internal partial class ActionEditor : EditorToken

    {
        /// <summary>
        /// No access modifier is given, so this dictionary is private like the others, and each
        /// editor instance holds its own.
        /// </summary>
        Dictionary<string, int> queryInitialized;
        private byte[][] lastValues;
        /// <summary>
        /// Holds an array of OTF encoding record tables per instance.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] lineHeader;

        /// <summary>
        /// From here on every field is static, so all instances share one copy.
        /// </summary>
        private static Dictionary<string, int> dataID;

        private static int[] urlList;

        private static byte[][] reasonHandle;

        private static Dictionary<string, int> captionSet;

        private static int[] currentContainer;

        private static byte[][] childAddress;

        private static Dictionary<string, int> uriToken;

        private static int[] addressMap;

        private static byte[][] userDataToken;

        private static Dictionary<string, int> urlID;

        private static int[] namesCache;

        private static byte[][] containerEnabled;

        /// <summary>
        /// This is the only jagged string array, and it breaks the repeating triple.
        /// </summary>
        private static string[][] firstWindow;

        private static Dictionary<string, int> syncObjectToken;

        private static int[] timerHeader;

        private static byte[][] wrapperList;

        private static Dictionary<string, int> variableInitialized;

        private static int[] versionLength;

        private static byte[][] reasonSet;

        private static Dictionary<string, int> urlCollection;

        private static int[] namesSet;

        private static byte[][] nameCollection;

        private static Dictionary<string, int> currentOptions;

        private static int[] parentPath;

        private static byte[][] messageAvailable;

        private static Dictionary<string, int> namesInstance;

        private static int[] categoryPosition;

        private static byte[][] addressInitialized;

        private static Dictionary<string, int> nameCount;

        private static int[] containerToken;

        private static byte[][] handlerID;

        private static Dictionary<string, int> uriAvailable;

        private static int[] timerInstance;

        private static byte[][] valuesInitialized;

        private static Dictionary<string, int> currentAddress;

        private static int[] previousUrl;

        private static byte[][] rootCancel;

        private static Dictionary<string, int> categorySet;

        private static int[] sessionToken;

        private static byte[][] currentGenerator;

        private static Dictionary<string, int> lastHandler;

        private static int[] outputInitialized;

        private static byte[][] lastGenerator;
    }
}
