/*
 * Holds the state of SelectionSet, a MethodManager subclass. Most of it is static:
 * string-to-integer dictionaries, integer arrays, and jagged byte and string arrays, all shared by
 * every instance. Three further fields belong to each object. None is initialized in its
 * declaration, so each stays null until some code assigns it, and reading it before then throws
 * NullReferenceException.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SeldaZo {
	partial class SelectionSet : MethodManager {
        /// <summary>
        /// Static, so one copy is shared by all SelectionSet objects; each inner byte array can
        /// have its own length or be null.
        /// </summary>
        private static byte[][] previousTimer;


	  /// <summary>
	  /// With the default string comparer, keys match case-sensitively; the indexer throws
	  /// KeyNotFoundException on a missing key, Add throws on a duplicate and indexed assignment
	  /// overwrites.
	  /// </summary>
	  private static System.Collections.Generic.Dictionary<string, int> generatorHandle;
      private static System.Collections.Generic.Dictionary<string, int> childQuery;
      private static System.Collections.Generic.Dictionary<string, int> previousWindow;
      private static System.Collections.Generic.Dictionary<string, int> sessionHandle;
      private static System.Collections.Generic.Dictionary<string, int> wrapperSet;
      private static System.Collections.Generic.Dictionary<string, int> keywordsMap;
      private static System.Collections.Generic.Dictionary<string, int> activeNode;
      private static System.Collections.Generic.Dictionary<string, int> nodePosition;
      private static System.Collections.Generic.Dictionary<string, int> parentColor;
      private static System.Collections.Generic.Dictionary<string, int> previousLock;
      private static System.Collections.Generic.Dictionary<string, int> lastTimer;
      private static System.Collections.Generic.Dictionary<string, int> syncObjectHeader;
      /// <summary>
      /// Placed among the dictionaries but is a plain int array, read by position rather than by
      /// key.
      /// </summary>
      private static int[] syncObjectPosition;
      private static System.Collections.Generic.Dictionary<string, int> reasonPosition;
      private static System.Collections.Generic.Dictionary<string, int> syncObjectCache;

      private static int[] syncObjectID;
      private static int[] lastCategory;
      private static int[] addressHandle;
      private static int[] valuesLength;
      private static int[] propStoreCollection;
      private static int[] pathInstance;
      private static int[] lastNames;
      private static int[] captionID;
      private static int[] categoryInitialized;
      private static int[] filterEnabled;
      private static int[] activeAddress;
      private static int[] nextName;
      private static int[] idToken;

      private static byte[][] childLock;
      private static byte[][] namePosition;
      private static byte[][] lockPosition;
      private static byte[][] childPath;
      private static byte[][] handlerHeader;
      private static byte[][] firstUserData;
      private static byte[][] lockDisposed;
      private static byte[][] namesMap;
      private static byte[][] lockEnabled;
      private static byte[][] keywordsCache;
      private static byte[][] parentId;
      private static byte[][] activeLog;
      private static byte[][] fontMap;
      
      /// <summary>
      /// The outer array and each inner string array are separate objects, so an element may be
      /// null even after the outer array is set.
      /// </summary>
      private static string[][] filterMap;

      /// <summary>
      /// Per-instance, unlike the static tables above, so two SelectionSet objects never share
      /// these values.
      /// </summary>
      private System.Collections.Generic.Dictionary<string, int> outputCollection;
      private byte[][] rootWindow;
      private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] nextSession;
    }
}
