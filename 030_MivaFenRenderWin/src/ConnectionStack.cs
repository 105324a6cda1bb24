/*
 * Declares the state of a partial class derived from AddinToken, with no initializers and no
 * methods. Most fields are static and come in repeating groups of three: a string-to-integer
 * dictionary, an integer array and a jagged byte array. There is also one static jagged string
 * array and three instance fields. Static fields are shared by every ConnectionStack, while the
 * instance fields belong to a single object.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    internal partial class ConnectionStack:MivaFen.Render.Win.AddinToken
    {
        /// <summary>
        /// With no initializer, this reference stays null until something assigns it. A lookup on
        /// it before then throws a NullReferenceException, and the same holds for every field
        /// below.
        /// </summary>
        static System.Collections.Generic.Dictionary<System.String , System.Int32> captionMap;
        
        static System.Int32[] messageEnabled;
        
        /// <summary>
        /// In a jagged array each inner byte array has its own length and can itself be null. Code
        /// reading it must check both the row and its length.
        /// </summary>
        static System.Byte[][] parentVariable;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> valuesEnabled;
        
        static System.Int32[] generatorCount;
        
        static System.Byte[][] lastCaption;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> syncObjectHandle;
        
        static System.Int32[] childColor;
        
        static System.Byte[][] currentVariable;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> generatorLength;
        
        static System.Int32[] namesMap;
        
        static System.Byte[][] lastUrl;
        
        /// <summary>
        /// Each row of this jagged string array is sized on its own.
        /// </summary>
        static System.String[][] lineHandle;
        
        /// <summary>
        /// Unlike the static groups, this field and the next two are per instance, so two
        /// ConnectionStack objects never share them.
        /// </summary>
        System.Collections.Generic.Dictionary<System.String , System.Int32> managerHandle;
        
        System.Byte[][] optionsID;
        
        /// <summary>
        /// Holds OtfEncodingRecordTable values from the MivaFen.Graphics.Fonts.Otf namespace.
        /// </summary>
        MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] syncObjectAvailable;
        
        /// <summary>
        /// The static groups of three resume here and run to the end of the class.
        /// </summary>
        static System.Collections.Generic.Dictionary<System.String , System.Int32> colorToken;
        
        static System.Int32[] lockAvailable;
        
        static System.Byte[][] childNames;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> lastName;
        
        static System.Int32[] firstPropStore;
        
        static System.Byte[][] queryPosition;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> nodeList;
        
        static System.Int32[] userDataHandle;
        
        static System.Byte[][] activeFont;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> lastAddress;
        
        static System.Int32[] timerList;
        
        static System.Byte[][] nextValues;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> previousUri;
        
        static System.Int32[] idHandle;
        
        static System.Byte[][] timerID;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> colorHandle;
        
        static System.Int32[] previousLock;
        
        static System.Byte[][] nodeDisposed;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> reasonAvailable;
        
        static System.Int32[] addressHeader;
        
        static System.Byte[][] log;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> reasonMap;
        
        static System.Int32[] previousFilter;
        
        static System.Byte[][] keywordsSet;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> messageSet;
        
        static System.Int32[] filterAvailable;
        
        static System.Byte[][] propStoreHeader;
        
        static System.Collections.Generic.Dictionary<System.String , System.Int32> childCategory;
        
        static System.Int32[] currentQuery;
        
        static System.Byte[][] syncObjectSet;
        
    }
}
