/*
 * Declares, in one part of the partial ActionInvoker class derived from ReferenceHelper, a set of
 * fields with no methods or initializers. Most are static and come in recurring groups of a
 * string-to-int dictionary, an int array and a jagged byte array, all shared by every instance.
 * Three instance fields, one typed by the OpenType encoding record table, belong to each object.
 */
#region Using Directives

using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

#endregion

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ActionInvoker : ReferenceHelper
    {
        /// <summary>
        /// None of these fields has an initializer, so each stays null until some code assigns it;
        /// dereferencing a dictionary or array before then throws a NullReferenceException.
        /// </summary>
        private static Dictionary<string, int> timerCollection;
        private static int[] namesCollection;
        private static byte[][] nodeMap;
        private static Dictionary<string, int> lockToken;
        private static int[] outputHandle;
        private static byte[][] lineMap;
        private static Dictionary<string, int> timerDisposed;
        private static int[] idToken;
        private static byte[][] wrapperToken;
        private static Dictionary<string, int> urlCache;
        private static int[] sessionCollection;
        private static byte[][] activeCancel;
        /// <summary>
        /// This jagged string array breaks the dictionary, int array and byte array grouping used
        /// by the fields around it.
        /// </summary>
        private static string[][] containerCount;
        /// <summary>
        /// Unlike the static fields around them, these instance fields hold separate values for
        /// each ActionInvoker object.
        /// </summary>
        private Dictionary<string, int> sessionDisposed;
        private byte[][] categoryCount;
        private OtfEncodingRecordTable[] nextHandler;
        private static Dictionary<string, int> lastManager;
        private static int[] nextSyncObject;
        private static byte[][] generatorHeader;
        private static Dictionary<string, int> wrapperLength;
        private static int[] activeWindow;
        private static byte[][] activeName;
        private static Dictionary<string, int> childCancel;
        private static int[] keywordsMap;
        private static byte[][] nodeList;
        private static Dictionary<string, int> lineAvailable;
        private static int[] firstName;
        private static byte[][] nameMap;
        private static Dictionary<string, int> activeMessage;
        private static int[] currentKeywords;
        private static byte[][] reason;
        private static Dictionary<string, int> categoryMap;
        private static int[] generatorPosition;
        private static byte[][] categoryID;
        private static Dictionary<string, int> syncObjectAvailable;
        private static int[] logPosition;
        private static byte[][] handlerList;
        private static Dictionary<string, int> valuesList;
        private static int[] syncObjectLength;
        private static byte[][] filterCache;
        private static Dictionary<string, int> previousVersion;
        private static int[] generator;
        private static byte[][] fontPosition;
        private static Dictionary<string, int> handlerInitialized;
        private static int[] activeUri;
        private static byte[][] namesCache;
    }
}
