/*
 * Declares the fields of EditorAttribute, a TemplateTree subtype, and nothing else. Three fields
 * belong to each instance, and the rest are static tables that every instance shares. None of the
 * fields has an initializer, so each one is null until it is assigned, and any use before that
 * throws.
 */
using MivaFen.Effects;
using MivaFen;
using MivaFen.Security;
using MivaFen.Functions;
using System.Collections.Generic;
using MivaFen.Functions.TensorProduct;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics;
using MivaFen.Actions;
using MivaFen.Graphics.Color;
using MivaFen.Interactive.AnnotationHandlers;
using MivaFen.Rendering;
using MivaFen.Interactive.Action.EventOptions;
using MivaFen.Rendering.Native;
using Rendering = MivaFen.Rendering;
using MivaFen.Interactive;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class EditorAttribute : TemplateTree
    {
        /// <summary>
        /// Maps string keys to integers for this instance only. Reading it before it is assigned
        /// throws a NullReferenceException.
        /// </summary>
        private Dictionary<string, int> lastGenerator;

        /// <summary>
        /// This is a jagged array, so each inner byte array can have its own length. After the
        /// outer array is allocated, each inner array is still null until it is allocated on its
        /// own.
        /// </summary>
        private byte[][] valuesPosition;

        /// <summary>
        /// Holds this instance's array of OtfEncodingRecordTable values, which comes from the font
        /// namespace. It is null until assigned.
        /// </summary>
        private Graphics.Fonts.Otf.OtfEncodingRecordTable[] windowSet;

        /// <summary>
        /// Every field from here to the end is static. One copy is shared by all EditorAttribute
        /// instances, so a change made through one instance is seen by every other.
        /// </summary>
        private static Dictionary<string, int> namesDisposed;
        private static int[] queryDisposed;
        private static byte[][] activeLine;
        private static Dictionary<string, int> containerDisposed;
        private static int[] variableAvailable;
        private static byte[][] childAddress;
        private static Dictionary<string, int> wrapperEnabled;
        private static int[] categoryInstance;
        private static byte[][] categorySet;
        private static Dictionary<string, int> currentOptions;
        private static int[] nameAvailable;
        private static byte[][] addressCount;
        /// <summary>
        /// This is the only string[][] field. It breaks the repeating dictionary, int array and
        /// jagged byte array pattern that runs on both sides of it.
        /// </summary>
        private static string[][] timerEnabled;
        private static Dictionary<string, int> lockLength;
        private static int[] firstUri;
        private static byte[][] firstCategory;
        private static Dictionary<string, int> reasonToken;
        private static int[] childCaption;
        private static byte[][] parentTimer;
        private static Dictionary<string, int> pathCache;
        private static int[] captionCount;
        private static byte[][] parentId;
        private static Dictionary<string, int> sessionCollection;
        private static int[] syncObjectCount;
        private static byte[][] userDataList;
        private static Dictionary<string, int> childVersion;
        private static int[] idAvailable;
        private static byte[][] logCache;
        private static Dictionary<string, int> logAvailable;
        private static int[] userDataPosition;
        private static byte[][] lockList;
        private static Dictionary<string, int> wrapperHandle;
        private static int[] optionsAvailable;
        private static byte[][] timerAvailable;
        private static Dictionary<string, int> logPosition;
        private static int[] currentManager;
        private static byte[][] sessionInstance;
        private static Dictionary<string, int> lastName;
        private static int[] nextPropStore;
        private static byte[][] logCount;
        private static Dictionary<string, int> containerCount;
        private static int[] nodeLength;
        /// <summary>
        /// This ends the fourteenth dictionary, int array and jagged byte array group, making 42
        /// static fields besides timerEnabled.
        /// </summary>
        private static byte[][] reasonDisposed;
    }
}
