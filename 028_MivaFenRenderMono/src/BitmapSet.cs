/*
 * Declares the state of BitmapSet, a partial class deriving from Selection, as a run of fields
 * with no logic beside them. Most fields are static, so every instance and every part of the
 * partial class shares one copy, while activeValues, logInstance and addressCache belong to each
 * instance.
 */
using System.Collections.Generic;
using MivaFen.Functions;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Render.Mono
{
    /// <remarks>
    /// Class BitmapSet.
    /// Implements the <see cref="Selection" />
    /// </remarks>
    internal partial class BitmapSet : Selection
    {
        /// <summary>
        /// The static fields follow a repeating pattern: a string-keyed Dictionary of int, then an
        /// int array, then a jagged byte array. Static reference fields are null until assigned, so
        /// any reader must handle null before initialization.
        /// </summary>
        private static Dictionary<string, int> filterInitialized;
        private static int[] linePosition;
        private static byte[][] uriToken;
        private static Dictionary<string, int> containerID;
        private static int[] handlerHandle;
        private static byte[][] nextReason;
        private static Dictionary<string, int> uriInitialized;
        private static int[] handlerCount;
        private static byte[][] containerCollection;
        private static Dictionary<string, int> syncObjectCount;
        private static int[] lockToken;
        private static byte[][] outputPosition;
        /// <summary>
        /// This jagged string array breaks the triple pattern. Each inner array may have its own
        /// length or be null.
        /// </summary>
        private static string[][] handlerCollection;
        /// <summary>
        /// Each BitmapSet holds its own copy of these instance fields, which also start as null.
        /// </summary>
        private Dictionary<string, int> activeValues;
        private byte[][] logInstance;
        /// <summary>
        /// Its element type comes from the imported Otf fonts namespace.
        /// </summary>
        private OtfEncodingRecordTable[] addressCache;
        /// <summary>
        /// The static triple pattern resumes here and runs to the end of the class.
        /// </summary>
        private static Dictionary<string, int> windowToken;
        private static int[] messageList;
        private static byte[][] wrapperID;
        private static Dictionary<string, int> activeAddress;
        private static int[] timerID;
        private static byte[][] variableInitialized;
        private static Dictionary<string, int> urlCollection;
        private static int[] addressHandle;
        private static byte[][] childLine;
        private static Dictionary<string, int> filterList;
        private static int[] parentSession;
        private static byte[][] firstNode;
        private static Dictionary<string, int> categoryCount;
        private static int[] captionList;
        private static byte[][] timerList;
        private static Dictionary<string, int> captionSet;
        private static int[] optionsSet;
        private static byte[][] currentQuery;
        private static Dictionary<string, int> namesInitialized;
        private static int[] userDataDisposed;
        private static byte[][] windowCollection;
        private static Dictionary<string, int> fontInstance;
        private static int[] propStoreEnabled;
        private static byte[][] handlerCache;
        private static Dictionary<string, int> valuesInstance;
        private static int[] valuesDisposed;
        private static byte[][] timer;
        private static Dictionary<string, int> uriDisposed;
        private static int[] currentHandler;
        private static byte[][] managerList;
    }
}
