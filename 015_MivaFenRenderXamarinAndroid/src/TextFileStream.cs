/*
 * Declares the static and instance fields of TextFileStream, a class derived from ProjectManager
 * that imports the OTF font types. The shown code contains no methods, so it sets no call order.
 * None of the fields has an initializer, so each stays null until other code assigns it.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
    partial class TextFileStream : ProjectManager
    {
        /// <summary>
        /// The static fields mostly repeat in triples of a string-to-int dictionary, an int array
        /// and a jagged byte array, broken once by the string[][] timerInitialized. Static fields
        /// are shared by every instance. Only outputHandle, keywordsInitialized and activeVariable
        /// are per-instance. Reading any element or key of a field that is still null throws
        /// NullReferenceException.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> dataLength;      static int[] propStoreCount;      static byte[][] valuesEnabled;      static System.Collections.Generic.Dictionary<string, int> reasonDisposed;      static int[] lastCancel;      static byte[][] pathCount;      static System.Collections.Generic.Dictionary<string, int> firstNames;      static int[] activePropStore;      static byte[][] filterHeader;      static System.Collections.Generic.Dictionary<string, int> wrapperEnabled;      static int[] cancelSet;       static byte[][] sessionInitialized;      static string[][] timerInitialized;      System.Collections.Generic.Dictionary<string, int> outputHandle;     byte[][] keywordsInitialized;     OtfEncodingRecordTable[] activeVariable;       static System.Collections.Generic.Dictionary<string, int> uriEnabled;      static int[] versionCollection;      static byte[][] pathLength;    static System.Collections.Generic.Dictionary<string, int> valuesMap;    static int[] namesDisposed;    static byte[][] rootData;      static System.Collections.Generic.Dictionary<string, int> dataPosition;    static int[] rootMessage;    static byte[][] activeLine;      static System.Collections.Generic.Dictionary<string, int> generatorList;    static int[] managerAvailable;    static byte[][] parentUserData;      static System.Collections.Generic.Dictionary<string, int> rootWindow;      static int[] activeVersion;     static byte[][] outputCount;      static System.Collections.Generic.Dictionary<string, int> messageHeader;    static int[] queryToken;     static byte[][] firstHandler;      static System.Collections.Generic.Dictionary<string, int> childValues;      static int[] activeHandler;      static byte[][] previousValues;      static System.Collections.Generic.Dictionary<string, int> wrapperCount;      static int[] fontSet;     static byte[][] activeLog;      static System.Collections.Generic.Dictionary<string, int> activeManager;      static int[] keywordsAvailable;     static byte[][] lineHeader;      static System.Collections.Generic.Dictionary<string, int> sessionHeader;      static int[] handlerSet;       static byte[][] namesPosition;
    }
}
