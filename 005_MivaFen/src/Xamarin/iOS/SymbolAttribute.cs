/*
 * Groups static and instance fields with a virtual stream hook; every constructor body is empty,
 * so each field keeps its default of zero or null until other code assigns it.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class SymbolAttribute
    {
        #region Constructors

        internal SymbolAttribute()
        {
        }

        internal SymbolAttribute(byte[] data)
        {
        }

        static SymbolAttribute()
        {
        }

        #endregion

        #region Fields

        /// <summary>
        /// Static readonly fields can be set only in an initializer or the static constructor, and
        /// neither sets these, so each always reads zero.
        /// </summary>
        private static readonly int outputCollection;

        private static readonly int windowInitialized;

        private static readonly int cancelMap;

        private static readonly int cancelEnabled;

        private static readonly int uriHeader;

        private static readonly int reasonToken;

        private static readonly int versionToken;

        private static readonly int nextCaption;

        private static readonly int outputCache;

        private static readonly int activeUri;

        private static readonly int currentNode;

        private static readonly int managerInitialized;

        private static readonly int nextCategory;

        private static readonly int currentKeywords;

        private static readonly int activeFilter;

        private static readonly int previousCancel;

        private static readonly int propStoreHeader;
        /// <summary>
        /// These three statics are not readonly; the two internal ones may be changed by any code
        /// in the assembly, and all instances share the change.
        /// </summary>
        internal static int fontEnabled;
        internal static int childUri;
        private static int reasonHeader;





        internal SelectionQueue optionsMap;
        internal int nameDisposed;

        internal int nextLine;

        internal int dataID;

        internal int messageLength;

        internal int previousTimer;

        internal int messageDisposed;

        internal int lastGenerator;

        internal int containerDisposed;
        internal int childUrl;

        internal int currentNames;
        internal int lockMap;

        internal int previousQuery;

        internal int dataHeader;
        internal int syncObjectInstance;

        internal TreeNodeProvider nextWindow;

        internal BuilderStack currentOptions;






        internal byte[] firstCaption;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Virtual so a derived class can consume the stream; this base version neither reads nor
        /// closes it.
        /// </summary>
        internal virtual void OpenNetwork(Stream stream)
        {
        }

        #endregion
    }
}
