/*
 * Holds field storage for a partial PluginService class that derives from DirectoryResolver, and
 * this part has no methods. Most fields are static and repeat as triples of a string-to-int
 * dictionary, an int array and an array of byte arrays, so each is shared by every instance. Three
 * fields are per instance. The using aliases make DP and NFloat mean double and NInt mean int in
 * this file.
 */
using MivaFen.Resources;
using UIKit;
using System;
using CoreGraphics;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Objects;
using MivaFen.Primitives;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Images;
using MivaFen.Graphics.Patterns;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts.Afm;
using MivaFen.Graphics.Fonts.Cff;
using MivaFen.Graphics.Fonts.Cmap;
using MivaFen.Graphics.Fonts.Cmf;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Pfb;
using MivaFen.Graphics.Fonts.Pfm;
using MivaFen.Graphics.Fonts.Ttf;
using MivaFen.Render;
using MivaFen.Render.Common;
using DP = System.Double;
using NInt = System.Int32;
using NFloat = System.Double;
using MivaFen.Drawing.Drivers.Common;
namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class PluginService : DirectoryResolver
    {
        /// <summary>
        /// No field here has an initializer, so each stays null until assigned. A static field
        /// holds one value for the whole process, not one per PluginService.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> versionCount;
        private static int[] nextNode;
        private static byte[][] generatorPosition;
        private static System.Collections.Generic.Dictionary<string, int> outputMap;
        private static int[] userDataCollection;
        private static byte[][] currentPath;
        private static System.Collections.Generic.Dictionary<string, int> variableHeader;
        private static int[] nextData;
        private static byte[][] variableLength;
        private static System.Collections.Generic.Dictionary<string, int> captionID;
        private static int[] propStorePosition;
        private static byte[][] nextName;
        /// <summary>
        /// The only jagged string array, breaking the triple pattern; it is also static.
        /// </summary>
        private static string[][] lastReason;
        /// <summary>
        /// Instance fields start here. Unlike the statics around them, each PluginService object
        /// gets its own copy, also null until assigned.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> timerToken;
        private byte[][] activeNode;
        /// <summary>
        /// The only field whose type comes from the imported font namespaces rather than from
        /// System.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] valuesHandle;
        /// <summary>
        /// The static triple of dictionary, int array and byte-array array resumes here and repeats
        /// to the end of the class.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> addressCache;
        private static int[] urlCollection;
        private static byte[][] previousWrapper;
        private static System.Collections.Generic.Dictionary<string, int> propStoreEnabled;
        private static int[] currentFont;
        private static byte[][] dataDisposed;
        private static System.Collections.Generic.Dictionary<string, int> generatorAvailable;
        private static int[] windowPosition;
        private static byte[][] urlEnabled;
        private static System.Collections.Generic.Dictionary<string, int> currentVersion;
        private static int[] colorEnabled;
        private static byte[][] timerMap;
        private static System.Collections.Generic.Dictionary<string, int> logHeader;
        private static int[] fontPosition;
        private static byte[][] idPosition;
        private static System.Collections.Generic.Dictionary<string, int> urlHeader;
        private static int[] managerList;
        private static byte[][] uriCount;
        private static System.Collections.Generic.Dictionary<string, int> filterMap;
        private static int[] rootOutput;
        private static byte[][] rootPath;
        private static System.Collections.Generic.Dictionary<string, int> fontInstance;
        private static int[] valuesList;
        private static byte[][] lineAvailable;
        private static System.Collections.Generic.Dictionary<string, int> captionCount;
        private static int[] nextReason;
        private static byte[][] firstValues;
        private static System.Collections.Generic.Dictionary<string, int> namesCache;
        private static int[] propStoreToken;
        /// <summary>
        /// Last field of the final triple. A byte[][] is jagged, so each inner array can have its
        /// own length or be null.
        /// </summary>
        private static byte[][] previousSession;
    }
}
