/*
 * Declares the state of a class derived from an OpenType template tree: string-to-integer maps,
 * integer arrays and jagged byte arrays. Nearly all fields are static, so every instance and every
 * thread shares one copy of each, while three fields hold per-object state. No field has an
 * initializer, so each starts as null and must be assigned before it is indexed or enumerated.
 */
using MivaFen.Display;
using MivaFen.Graphics;
using MivaFen.Graphics.ColorSpace;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Type3.Charstrings;
using MivaFen.Graphics.Functions;
using MivaFen.Graphics.Shading;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class DirectoryType : MivaFen.Graphics.Fonts.Otf.TemplateTree
    {      
        /// <summary>
        /// Shared string-to-integer map; reading a missing key through the indexer throws
        /// KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        private static Dictionary<string, int> lineID;

        private static int[] keywords;        

        private static string[][] nextGenerator;

        private static Dictionary<string, int> dataID;

        /// <summary>
        /// Jagged array: each row is a separate byte array, rows may differ in length, and any row
        /// may itself be null.
        /// </summary>
        private static byte[][] rootNames;

        /// <summary>
        /// Unlike its static neighbours this byte table belongs to each instance, so two objects
        /// can hold different contents.
        /// </summary>
        private byte[][] reasonToken;

        private static byte[][] valuesHandle;
        
        private static byte[][] lockMap;
        
        private static int[] pathInitialized;
        
        private static Dictionary<string, int> sessionEnabled;
        
        private static Dictionary<string, int> messageHandle;
        
        private static byte[][] nextKeywords;
        /// <summary>
        /// Per-instance map written with its fully qualified type name; it is the same Dictionary
        /// type the static fields use through the using directive.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> lastPropStore;
        
        private static Dictionary<string, int> variableEnabled;
        
        private static int[] childFont;

        private static Dictionary<string, int> windowSet;

        private static byte[][] firstKeywords;

        private static byte[][] currentNode;

        private static int[] addressList;
        
        private static Dictionary<string, int> cancelHeader;
        
        private static int[] filterCount;

        private static int[] lockCount;
        
        private static Dictionary<string, int> logHandle;
        
        private static byte[][] sessionMap;

        private static byte[][] optionsAvailable;

        private static Dictionary<string, int> urlInstance;

        private static Dictionary<string, int> lastLine;

        private static Dictionary<string, int> categoryCache;

        /// <summary>
        /// Per-instance array of encoding record tables, the one field typed from the Otf font
        /// namespace.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] cancelSet;

        private static Dictionary<string, int> lastUri;

        private static int[] lastOutput;

        private static Dictionary<string, int> activeCaption;

        private static int[] syncObjectInitialized;

        private static byte[][] firstMessage;

        private static int[] syncObjectLength;

        private static Dictionary<string, int> activeOptions;

        private static int[] lineDisposed;

        private static byte[][] url;

        private static byte[][] cancelMap;

        private static byte[][] outputToken;
        
        private static int[] addressMap;
        
        private static int[] wrapperInitialized;
        
        private static int[] childKeywords;
        
        private static byte[][] generatorAvailable;

        private static int[] nextOptions;

        /// <summary>
        /// Static like most fields here, so assigning it through any instance replaces the table
        /// seen by all others.
        /// </summary>
        private static byte[][] previousCaption;
    }
}
