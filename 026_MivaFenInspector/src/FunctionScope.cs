/*
 * Declares the field storage of FunctionScope, which extends ReferenceCollection. Almost all of it
 * is static and so shared by every instance. The static fields come in repeating triples of a
 * string-to-int dictionary, an int array and a jagged byte array. Three instance fields sit
 * between the triples, giving each object its own state.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal partial class FunctionScope : ReferenceCollection
    {
        /// <summary>
        /// None of these fields has an initializer, so each holds null until some code assigns it.
        /// A static field assigned through one instance is seen by all the others.
        /// </summary>
        private static Dictionary<string, int> nextData;
        private static int[] previousLock;
        private static byte[][] previousNode;
        private static Dictionary<string, int> handlerCount;
        private static int[] nextNames;
        private static byte[][] fontSet;
        private static Dictionary<string, int> generatorInstance;
        private static int[] nodeID;
        private static byte[][] versionCollection;
        private static Dictionary<string, int> handlerList;
        private static int[] timerLength;
        private static byte[][] uriMap;
        /// <summary>
        /// This is the only static field outside the triple pattern: a jagged string array.
        /// </summary>
        private static string[][] addressList;
        /// <summary>
        /// These three fields are per instance, unlike every field around them, so separate
        /// FunctionScope objects never share them.
        /// </summary>
        private Dictionary<string, int> userDataToken;
        private byte[][] outputPosition;
        private DockingPaneAttribute[] valuesPosition;
        /// <summary>
        /// The static triples resume here and keep the same dictionary, int array, byte array order
        /// down to the end of the class.
        /// </summary>
        private static Dictionary<string, int> managerPosition;
        private static int[] childVersion;
        private static byte[][] sessionInstance;
        private static Dictionary<string, int> reasonSet;
        private static int[] versionMap;
        private static byte[][] idCollection;
        private static Dictionary<string, int> handlerHandle;
        private static int[] rootPropStore;
        private static byte[][] nextPropStore;
        private static Dictionary<string, int> fontMap;
        private static int[] messageList;
        private static byte[][] propStorePosition;
        private static Dictionary<string, int> previousReason;
        private static int[] nodeToken;
        private static byte[][] firstCaption;
        private static Dictionary<string, int> activeReason;
        private static int[] syncObject;
        private static byte[][] colorToken;
        private static Dictionary<string, int> currentManager;
        private static int[] previousVariable;
        private static byte[][] generatorLength;
        private static Dictionary<string, int> nodePosition;
        private static int[] urlHandle;
        private static byte[][] outputSet;
        private static Dictionary<string, int> colorID;
        private static int[] filterAvailable;
        private static byte[][] keywordsHeader;
        private static Dictionary<string, int> timerMap;
        private static int[] currentOptions;
        private static byte[][] activeValues;
    }
}
