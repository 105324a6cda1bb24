/*
 * Declares one part of a partial class deriving from MenuScope, and it holds fields only, with no
 * methods. Forty-three fields are static, so every instance and thread shares one copy. Three are
 * instance fields that each object holds on its own.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.ColorSpace;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Otf.OtfMath;
using MivaFen.Graphics.Image;
using MivaFen.Graphics.Text;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class XmlFileService : MenuScope
    {
        /// <summary>
        /// None of these fields has an initializer, so each stays null until assigned. The static
        /// ones come in repeating groups of three: a string-to-int dictionary, an int array and a
        /// jagged byte array.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> nameDisposed;
        private static int[] generatorPosition;
        private static byte[][] rootPath;
        private static System.Collections.Generic.Dictionary<string, int> valuesCollection;
        private static int[] generatorDisposed;
        private static byte[][] managerMap;
        private static System.Collections.Generic.Dictionary<string, int> filterLength;
        private static int[] nodeEnabled;
        private static byte[][] previousFont;
        private static System.Collections.Generic.Dictionary<string, int> handlerID;
        private static int[] childCategory;
        private static byte[][] rootVariable;
        /// <summary>
        /// This one breaks the three-field pattern by holding jagged string arrays rather than
        /// bytes, and like its neighbours it is shared by all instances.
        /// </summary>
        private static string[][] firstData;

        /// <summary>
        /// This is an instance field, so each object has its own dictionary, unlike the shared
        /// static tables around it.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> firstKeywords;

        private byte[][] timerToken;

        /// <summary>
        /// Holds one OpenType encoding record table per element for this instance, and it is null
        /// until assigned.
        /// </summary>
        private OtfEncodingRecordTable[] versionCache;

        /// <summary>
        /// A second run of ten static groups begins here, following the same dictionary, int array
        /// and byte array order.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> filterMap;
        private static int[] managerAvailable;
        private static byte[][] nextCategory;
        private static System.Collections.Generic.Dictionary<string, int> optionsID;
        private static int[] activeContainer;
        private static byte[][] activeVersion;
        private static System.Collections.Generic.Dictionary<string, int> fontList;
        private static int[] rootAddress;
        private static byte[][] urlInstance;
        private static System.Collections.Generic.Dictionary<string, int> reasonHeader;
        private static int[] uriToken;
        private static byte[][] propStoreInstance;
        private static System.Collections.Generic.Dictionary<string, int> urlHeader;
        private static int[] urlCount;
        private static byte[][] childUri;
        private static System.Collections.Generic.Dictionary<string, int> syncObjectDisposed;
        private static int[] cancelCollection;
        private static byte[][] propStoreList;
        private static System.Collections.Generic.Dictionary<string, int> rootColor;
        private static int[] messageCollection;
        private static byte[][] logHandle;
        private static System.Collections.Generic.Dictionary<string, int> logCollection;
        private static int[] firstUri;
        private static byte[][] pathEnabled;
        private static System.Collections.Generic.Dictionary<string, int> lastName;
        private static int[] handlerEnabled;
        private static byte[][] nameEnabled;
        private static System.Collections.Generic.Dictionary<string, int> firstCaption;
        private static int[] generator;
        private static byte[][] queryDisposed;
    }
}
