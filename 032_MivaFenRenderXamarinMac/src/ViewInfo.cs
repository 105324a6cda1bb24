/*
 * Declares only fields for a partial class derived from DeploymentCollection, with no methods in
 * this part. Most fields are static and come in repeating triples: a string-to-int dictionary, an
 * int array and a jagged byte array. A few instance fields sit between the static groups. None of
 * the fields has an initializer, so each reference starts as null.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ViewInfo : DeploymentCollection
    {
        /// <summary>
        /// Starts the first triple. Because these fields are static, a single copy is shared by
        /// every ViewInfo instance rather than held per object.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> pathInitialized;

        private static int[] uriCache;

        private static byte[][] childFilter;

        private static System.Collections.Generic.Dictionary<string, int> childUrl;

        private static int[] nodeMap;

        private static byte[][] previousNode;

        private static System.Collections.Generic.Dictionary<string, int> optionsCollection;

        private static int[] managerEnabled;

        private static byte[][] propStoreList;

        private static System.Collections.Generic.Dictionary<string, int> currentCategory;

        private static int[] propStoreHandle;

        private static byte[][] rootPropStore;

        /// <summary>
        /// Breaks the triple pattern: each element is itself an array of strings, so the rows can
        /// differ in length.
        /// </summary>
        private static string[][] idCollection;

        /// <summary>
        /// An instance field, unlike its static neighbours, so each ViewInfo keeps its own
        /// dictionary.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> nameHeader;

        /// <summary>
        /// Also per instance. It has the same jagged byte shape as the static triples' third
        /// members.
        /// </summary>
        private byte[][] currentSession;

        /// <summary>
        /// A per-instance array of OtfEncodingRecordTable elements, the only field typed from the
        /// font namespace.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] windowInstance;

        /// <summary>
        /// The static triples resume here and continue in the same order through the end of the
        /// class.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> handlerInitialized;

        private static int[] cancelCount;

        private static byte[][] optionsHandle;

        private static System.Collections.Generic.Dictionary<string, int> addressList;

        private static int[] previousUri;

        private static byte[][] previousFilter;

        private static System.Collections.Generic.Dictionary<string, int> logInitialized;

        private static int[] dataCache;

        private static byte[][] activeManager;

        private static System.Collections.Generic.Dictionary<string, int> valuesCount;

        private static int[] currentVariable;

        private static byte[][] cancelInstance;

        private static System.Collections.Generic.Dictionary<string, int> firstPropStore;

        private static int[] messageHeader;

        private static byte[][] userDataCollection;

        private static System.Collections.Generic.Dictionary<string, int> currentFilter;

        private static int[] generatorInstance;

        private static byte[][] nodeInitialized;

        private static System.Collections.Generic.Dictionary<string, int> addressLength;

        private static int[] parentContainer;

        private static byte[][] previousCategory;

        private static System.Collections.Generic.Dictionary<string, int> propStoreCount;

        private static int[] previousVersion;

        private static byte[][] variableSet;

        private static System.Collections.Generic.Dictionary<string, int> pathAvailable;

        private static int[] activeKeywords;

        private static byte[][] generatorHandle;

        private static System.Collections.Generic.Dictionary<string, int> timerList;

        private static int[] dataList;

        private static byte[][] colorHeader;
    }
}
