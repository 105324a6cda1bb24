/*
 * Declares state for this part of ViewQueue, a DialogLayout subclass, and holds no logic. Most
 * fields are static and come in repeating groups of a string-to-int dictionary, an int array and a
 * jagged byte array. Three instance fields (a name map, byte arrays and OpenType encoding record
 * tables) sit among them. None has an initializer, so each starts as null.
 */
using System.Collections.Generic;
using MivaFen.IO;
using MivaFen.Graphics;
using MivaFen.GraphicsStates;
using MivaFen.ColorSpaces;
using MivaFen.Descriptors;
using MivaFen.Functions;
using MivaFen.Actions;
using MivaFen.Functions.Type4;
using MivaFen.Graphics.Fonts;
using System.Windows;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Internal;
namespace SeldaZo{
	internal partial class ViewQueue : DialogLayout
	{
        /// <summary>
        /// Static fields like this one are shared by every ViewQueue in the process, so a value
        /// stored through one instance is visible to all others.
        /// </summary>
        private static Dictionary<string, int> outputList;

        private static int[] syncObjectCache;

        private static byte[][] messageSet;

        private static Dictionary<string, int> rootOutput;

        private static int[] nodeCount;

        private static byte[][] nameInstance;

        private static Dictionary<string, int> generatorToken;

        private static int[] childFilter;

        private static byte[][] uriSet;

        private static Dictionary<string, int> filterInstance;

        private static int[] previousKeywords;

        private static byte[][] nodeList;

        /// <summary>
        /// namesCount is the only jagged string array; once the outer array is allocated, each
        /// inner array is still null and may be given its own length.
        /// </summary>
        private static string[][] namesCount;

        /// <summary>
        /// Unlike the static fields around it, nameMap, fontCollection and managerCollection belong
        /// to each ViewQueue object, so separate instances never see each other's values.
        /// </summary>
        private Dictionary<string, int> nameMap;

        private byte[][] fontCollection;

        private OtfEncodingRecordTable[] managerCollection;

        private static Dictionary<string, int> idCount;

        private static int[] wrapperHeader;

        private static byte[][] reasonSet;

        private static Dictionary<string, int> messagePosition;

        private static int[] idLength;

        private static byte[][] keywordsCount;

        private static Dictionary<string, int> variableDisposed;

        private static int[] uriCache;

        private static byte[][] keywordsCache;

        private static Dictionary<string, int> uriEnabled;

        private static int[] previousLock;

        private static byte[][] timerEnabled;

        private static Dictionary<string, int> nextVariable;

        private static int[] timerCache;

        private static byte[][] lineHandle;

        private static Dictionary<string, int> captionHeader;

        private static int[] generatorCache;

        private static byte[][] userDataPosition;

        private static Dictionary<string, int> optionsAvailable;

        private static int[] filterLength;

        private static byte[][] firstSession;

        private static Dictionary<string, int> namesSet;

        private static int[] pathCount;

        private static byte[][] lockToken;

        private static Dictionary<string, int> currentMessage;

        private static int[] firstCategory;

        private static byte[][] currentCategory;

        private static Dictionary<string, int> userDataCount;

        private static int[] firstSyncObject;

        /// <summary>
        /// previousLine closes the final dictionary, int array and byte-array group; like every
        /// field here it stays null until assigned.
        /// </summary>
        private static byte[][] previousLine;
    }
}
