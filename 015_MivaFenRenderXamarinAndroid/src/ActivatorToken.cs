/*
 * Declares the state of ActivatorToken, a TextFileQueue subclass, and nothing else: fields only,
 * with no initializers, so every one of them is null until some code assigns it. Most fields are
 * static, so all instances and threads share a single copy. They come in repeated groups of three:
 * a string-to-int dictionary, a ushort array and a jagged byte array. The exceptions are one
 * static string[][] and three instance fields that each object holds for itself.
 */
using System.Collections.Generic;


using MivaFen;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.ColorSpaces;
using MivaFen.Content;
using MivaFen.Content.Operations;
using MivaFen.Data;
using MivaFen.Decoding;
using MivaFen.Destinations;
using MivaFen.Dictionary;
using MivaFen.Fonts;
using MivaFen.Glyphs.Opentype;
using MivaFen.Graphics;
using MivaFen.Graphics.Extended;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Graphics.Fonts.Type1.Cff;
using MivaFen.Interactive;
using MivaFen.IO;
using MivaFen.Outline;
using MivaFen.Packaging;
using MivaFen.Primitives;
using MivaFen.Security;

using Android.OS;
using Android.Content;
using Android.Content.Res;
using Java.IO;
using Java.Nio.Channels;
using Java.Lang;
using Android.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Text.Opentype;
using MivaFen.Glyphs;
using MivaFen.Logging;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ActivatorToken : TextFileQueue
    {
        /// <summary>
        /// This opens the first static group of dictionary, ushort array and jagged byte array; the
        /// same three-field shape repeats through the rest of the file. Because these are static,
        /// anything that fills or replaces them does so for every instance at once.
        /// </summary>
        private static Dictionary<string, int> filter;
        private static ushort[] lastHandler;
        private static byte[][] nodeInstance;
        private static Dictionary<string, int> sessionHandle;
        private static ushort[] generatorDisposed;
        private static byte[][] variableAvailable;
        private static Dictionary<string, int> managerEnabled;
        private static ushort[] variableID;
        private static byte[][] firstAddress;
        private static Dictionary<string, int> propStoreInstance;
        private static ushort[] lastWindow;
        private static byte[][] timerCache;
        /// <summary>
        /// This is the only string[][] field, so it falls outside the repeated three-field pattern.
        /// Like the others it is static and starts null.
        /// </summary>
        private static string[][] rootUserData;
        /// <summary>
        /// The next three fields are the only non-static ones. Each ActivatorToken gets its own
        /// copy, so values set through one object are not seen by another, unlike the surrounding
        /// static fields.
        /// </summary>
        private Dictionary<string, int> categoryCount;
        private byte[][] parentNames;
        /// <summary>
        /// This is the only field typed with EncodingRecord. It is per instance and null until
        /// assigned.
        /// </summary>
        private EncodingRecord[] nextLog;
        private static Dictionary<string, int> nextContainer;
        private static ushort[] rootNames;
        private static byte[][] filterList;
        private static Dictionary<string, int> firstMessage;
        private static ushort[] handlerCount;
        private static byte[][] lineHandle;
        private static Dictionary<string, int> parentData;
        private static ushort[] uriSet;
        private static byte[][] parentCategory;
        private static Dictionary<string, int> messageLength;
        private static ushort[] valuesHeader;
        private static byte[][] pathInitialized;
        private static Dictionary<string, int> fontMap;
        private static ushort[] captionPosition;
        private static byte[][] firstOutput;
        private static Dictionary<string, int> keywordsInstance;
        private static ushort[] versionCache;
        private static byte[][] cancelInitialized;
        private static Dictionary<string, int> currentHandler;
        private static ushort[] cancelMap;
        private static byte[][] generatorMap;
        private static Dictionary<string, int> queryHeader;
        private static ushort[] valuesSet;
        private static byte[][] colorToken;
        private static Dictionary<string, int> categorySet;
        private static ushort[] idID;
        private static byte[][] pathLength;
        private static Dictionary<string, int> fontPosition;
        private static ushort[] currentFont;
        private static byte[][] lastId;
    }
}
