/*
 * Declares the field storage for a partial class derived from ToolboxFactory. The fields are
 * string-to-int dictionaries, int arrays and jagged byte arrays, plus one string[][] and one array
 * of OpenType encoding record tables. None of the fields has an initializer, so each starts out
 * null and must be assigned before it is read.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Render.Uwp
{
    internal partial class BuilderCollection : ToolboxFactory
    {
        #region Static Fields

        /// <summary>
        /// Static fields repeat in groups of three: a string-to-int dictionary, an int array, then
        /// a jagged byte array. Each group is shared by every instance.
        /// </summary>
        private static Dictionary<string, int> nextCancel;

        private static int[] userData;

        private static byte[][] fontDisposed;

        private static Dictionary<string, int> generatorEnabled;

        private static int[] nodeHandle;

        private static byte[][] nodeInstance;

        private static Dictionary<string, int> valuesSet;

        private static int[] managerLength;

        private static byte[][] addressHandle;

        private static Dictionary<string, int> variableEnabled;

        private static int[] nodeAvailable;

        private static byte[][] sessionEnabled;

        /// <summary>
        /// The only jagged string array here. It breaks the three-type pattern and is also null
        /// until assigned.
        /// </summary>
        private static string[][] addressList;

        #endregion

        #region Instance Fields

        /// <summary>
        /// Instance fields, unlike the static ones, are separate for each object.
        /// </summary>
        private Dictionary<string, int> userDataMap;

        private byte[][] outputAvailable;

        /// <summary>
        /// Element type comes from the MivaFen.Graphics.Fonts.Otf namespace.
        /// </summary>
        private OtfEncodingRecordTable[] handlerInstance;

        #endregion

        #region Static Fields

        /// <summary>
        /// The second static region repeats the same dictionary, int array and byte array grouping.
        /// </summary>
        private static Dictionary<string, int> windowInstance;

        private static int[] sessionHeader;

        private static byte[][] optionsSet;

        private static Dictionary<string, int> lockEnabled;

        private static int[] lineSet;

        private static byte[][] currentWrapper;

        private static Dictionary<string, int> currentCaption;

        private static int[] idAvailable;

        private static byte[][] handlerPosition;

        private static Dictionary<string, int> nextName;

        private static int[] captionInitialized;

        private static byte[][] captionCollection;

        private static Dictionary<string, int> logLength;

        private static int[] previousValues;

        private static byte[][] userDataList;

        private static Dictionary<string, int> messageToken;

        private static int[] lineInitialized;

        private static byte[][] keywordsHeader;

        private static Dictionary<string, int> lastVariable;

        private static int[] managerInstance;

        private static byte[][] userDataCollection;

        private static Dictionary<string, int> pathInitialized;

        private static int[] currentValues;

        private static byte[][] wrapperID;

        private static Dictionary<string, int> valuesEnabled;

        private static int[] previousLine;

        private static byte[][] generatorLength;

        private static Dictionary<string, int> parentSyncObject;

        private static int[] currentTimer;

        /// <summary>
        /// Last member of the final group. Like the rest, it has no initializer.
        /// </summary>
        private static byte[][] parentUserData;

        #endregion
    }
}
