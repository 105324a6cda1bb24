/*
 * Declares the fields of MenuTree, an internal partial ImageProvider in the Xamarin.iOS rendering
 * namespace. Most fields are static and come in repeating groups of three: a string-to-integer
 * dictionary, an integer array and a jagged byte array. Because they are static, every instance
 * shares their contents. Three instance fields break the pattern and give each object its own
 * dictionary, byte arrays and font encoding records.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Graphics;
    using UIKit;
    using MivaFen.Graphics.Fonts.Otf;
    using CoreGraphics;
    using Foundation;
    using MivaFen.Graphics.Fonts;

    /// <summary>
    /// Provides methods and properties to create xamarin.ios specific images.
    /// </summary>
    internal partial class MenuTree : ImageProvider
    {
        /// <summary>
        /// Being static, this one dictionary is shared by all MenuTree instances. It opens the
        /// first dictionary, integer array and byte-array group.
        /// </summary>
        private static Dictionary<String, Int32> rootName;

        private static Int32[] containerEnabled;

        private static Byte[][] lockSet;

        private static Dictionary<String, Int32> logMap;

        private static Int32[] propStoreInitialized;

        private static Byte[][] previousUserData;

        private static Dictionary<String, Int32> wrapperDisposed;

        private static Int32[] handlerList;

        private static Byte[][] syncObjectSet;

        private static Dictionary<String, Int32> rootColor;

        private static Int32[] querySet;

        private static Byte[][] keywordsCache;

        /// <summary>
        /// This is the only static jagged string array, and it sits outside the three-field
        /// grouping used elsewhere.
        /// </summary>
        private static String[][] childName;

        /// <summary>
        /// The fields from here through idEnabled hold per-object state, unlike the shared statics
        /// around them.
        /// </summary>
        private Dictionary<String, Int32> activeVariable;

        private Byte[][] nameToken;

        /// <summary>
        /// Each element is an OpenType encoding record table type from the Otf font namespace, held
        /// separately by each instance.
        /// </summary>
        private OtfEncodingRecordTable[] idEnabled;

        /// <summary>
        /// The static three-field grouping resumes here and repeats down to colorPosition.
        /// </summary>
        private static Dictionary<String, Int32> fontToken;

        private static Int32[] previousWrapper;

        private static Byte[][] sessionSet;

        private static Dictionary<String, Int32> lockPosition;

        private static Int32[] captionLength;

        private static Byte[][] optionsCount;

        private static Dictionary<String, Int32> activeLog;

        private static Int32[] syncObjectID;

        private static Byte[][] childLine;

        private static Dictionary<String, Int32> rootWindow;

        private static Int32[] lastOutput;

        private static Byte[][] namesCache;

        private static Dictionary<String, Int32> variableCollection;

        private static Int32[] optionsCache;

        private static Byte[][] generatorMap;

        private static Dictionary<String, Int32> idHandle;

        private static Int32[] dataCache;

        private static Byte[][] queryInitialized;

        private static Dictionary<String, Int32> currentFont;

        private static Int32[] parentLog;

        private static Byte[][] firstTimer;

        private static Dictionary<String, Int32> childUri;

        private static Int32[] valuesInitialized;

        private static Byte[][] userDataEnabled;

        private static Dictionary<String, Int32> categorySet;

        private static Int32[] nextWindow;

        private static Byte[][] propStoreAvailable;

        private static Dictionary<String, Int32> userDataCollection;

        private static Int32[] firstId;

        private static Byte[][] colorPosition;
    }
}
