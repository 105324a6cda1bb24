/*
 * Declares the data held by MenuEditor, a ToolbarProvider, with no methods or initial values. Most
 * of it is static, in repeated triples: a string-to-int dictionary, an int array and a jagged byte
 * array. There is also one static jagged string array and three instance fields, one of which is
 * an array of OTF encoding record tables.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Resources;

#pragma warning disable 1591
namespace MivaFen.Render.Mono
{
    internal partial class MenuEditor : ToolbarProvider
    {
        /// <summary>
        /// Being static, this field is shared by every MenuEditor, and so is each later static
        /// triple. Each triple is a string-to-int dictionary, an int array and a jagged byte array,
        /// and all of them stay null until something assigns them.
        /// </summary>
        private static Dictionary<string, int> fontInstance;
        private static int[] childFilter;
        private static byte[][] userDataMap;

        private static Dictionary<string, int> rootLine;
        private static int[] previousLock;
        private static byte[][] idPosition;

        private static Dictionary<string, int> urlAvailable;
        private static int[] lastCategory;
        private static byte[][] managerAvailable;

        private static Dictionary<string, int> keywordsCache;
        private static int[] managerHandle;
        private static byte[][] reasonSet;

        /// <summary>
        /// This is the only static field that holds strings, kept as a jagged array, and like the
        /// others it is null until assigned.
        /// </summary>
        private static string[][] managerCache;

        /// <summary>
        /// Unlike the static fields, this field and the next two belong to each MenuEditor
        /// instance, so separate editors keep separate copies.
        /// </summary>
        Dictionary<string, int> childId;
        byte[][] timerCache;
        /// <summary>
        /// This is the only field here typed from the OpenType font namespace.
        /// </summary>
        OtfEncodingRecordTable[] reasonInstance;

        private static Dictionary<string, int> previousWindow;
        private static int[] propStoreCollection;
        private static byte[][] @lock;

        private static Dictionary<string, int> nextFont;
        private static int[] sessionEnabled;
        private static byte[][] variableInstance;

        private static Dictionary<string, int> nextGenerator;
        private static int[] lockAvailable;
        private static byte[][] fontLength;

        private static Dictionary<string, int> syncObjectToken;
        private static int[] optionsMap;
        private static byte[][] timerInstance;

        private static Dictionary<string, int> logSet;
        private static int[] lineCount;
        private static byte[][] activeData;

        private static Dictionary<string, int> lastAddress;
        private static int[] currentFilter;
        private static byte[][] previousAddress;

        private static Dictionary<string, int> nextAddress;
        private static int[] lineMap;
        private static byte[][] addressList;

        private static Dictionary<string, int> fontHeader;
        private static int[] reasonCache;
        private static byte[][] generatorPosition;

        private static Dictionary<string, int> childQuery;
        private static int[] childCategory;
        private static byte[][] lastVariable;

        private static Dictionary<string, int> lastCancel;
        private static int[] parentLog;
        private static byte[][] sessionAvailable;
    }
}
#pragma warning restore 1591
