/*
 * Holds lookup state for MenuConverter, a DiskStack subclass. Most fields are static and come in
 * repeating sets of a Dictionary<string, int>, an int[] and a byte[][], plus one string[][]. Three
 * instance fields sit among them. Static fields are shared by every MenuConverter in the process,
 * while instance fields belong to each object. None has an initializer here, so each reads as null
 * until assigned.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using MivaFen.Graphics.Model;
using MivaFen.Graphics.Operations;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.ColorSpace;
using MivaFen.Native;
using MivaFen.Graphics.Parameters;
using MivaFen.Graphics.Shadings;
using MivaFen.Graphics.Patterns;
using MivaFen.Graphics.Images;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.TrueType.CFF.Type2;
using MivaFen.Graphics.Security;
using MivaFen.Render;

namespace MivaFen.Render.Mono
{
    internal partial class MenuConverter : DiskStack
    {
        static Dictionary<string, int> firstUrl;
        static int[] versionInitialized;
        /// <summary>
        /// A jagged array, so each row is a separate byte array that may differ in length or be
        /// null.
        /// </summary>
        static byte[][] cancelInstance;
        static Dictionary<string, int> previousData;
        static int[] firstFilter;
        static byte[][] idEnabled;
        static Dictionary<string, int> childData;
        static int[] reasonMap;
        static byte[][] lockID;
        static Dictionary<string, int> dataToken;
        static int[] userDataInitialized;
        static byte[][] previousColor;
        /// <summary>
        /// The only string[][] field, and the one break in the dictionary, int[], byte[][] pattern.
        /// </summary>
        static string[][] namesList;
        /// <summary>
        /// Unlike the surrounding fields, these three are not static, so each MenuConverter carries
        /// its own dictionary, byte rows and OtfEncodingRecordTable array.
        /// </summary>
        Dictionary<string, int> propStorePosition;
        byte[][] lastTimer;
        OtfEncodingRecordTable[] activeManager;
        static Dictionary<string, int> categoryInitialized;
        static int[] lastSyncObject;
        static byte[][] nameAvailable;
        static Dictionary<string, int> nodeHeader;
        static int[] timerToken;
        static byte[][] nextNode;
        static Dictionary<string, int> propStoreHeader;
        static int[] namesID;
        static byte[][] captionInstance;
        static Dictionary<string, int> rootCategory;
        static int[] queryHandle;
        static byte[][] variableEnabled;
        static Dictionary<string, int> dataList;
        static int[] containerHandle;
        static byte[][] valuesLength;
        static Dictionary<string, int> outputPosition;
        static int[] dataEnabled;
        static byte[][] idCount;
        static Dictionary<string, int> pathPosition;
        static int[] optionsHandle;
        static byte[][] previousFont;
        static Dictionary<string, int> uriHeader;
        static int[] dataLength;
        static byte[][] logSet;
        static Dictionary<string, int> lockInstance;
        static int[] cancelHandle;
        static byte[][] activeVariable;
        static Dictionary<string, int> pathToken;
        static int[] activeUrl;
        static byte[][] previousCategory;
    }
}
