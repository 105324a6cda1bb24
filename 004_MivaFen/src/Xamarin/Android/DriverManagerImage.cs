/*
 * Parses two count-prefixed integer layouts from a stream and also defines a set of numeric
 * constants. NetworkCollection and DatabaseLayout each build themselves through a static
 * DisconnectOptions method. That method consumes the stream strictly in order with no seeking, so
 * the stream must already sit at the start of the structure. Each count comes from FormatContext
 * and each array goes to CheckVector. Both calls share the builder's isValid flag by ref, so a
 * failure anywhere marks the result invalid while the remaining reads still run.
 */
using System.IO;
namespace MivaFen.Xamarin.Android
{
    internal class NetworkCollection : Graphics.Fonts.Otf.OtfTable
    {
        private int[] dataCollection;
        private ushort handlerHeader;
        private int[] dataDisposed;
        private int[] nextId;
        private int[] queryInitialized;
        public NetworkCollection() : base()
        { }
        internal int[] RegisterResource
        {
            get
            {
                return this.dataCollection;
            }
        }
        internal int[] ClearDomain
        {
            get
            {
                return this.dataDisposed;
            }
        }
        internal int[] JoinTemplate
        {
            get
            {
                return this.nextId;
            }
        }
        internal int[] LoadDevice
        {
            get
            {
                return this.queryInitialized;
            }
        }
        internal static NetworkCollection DisconnectOptions(Stream lockHeader)
        {
            NetworkCollection builder = new NetworkCollection();
            ushort loginType = Graphics.Fonts.Otf.OtfTable.FormatContext(lockHeader, ref builder.isValid);
            // The first count sizes the first array; a count of 0 gives an empty array rather than
            // an error.
            builder.dataCollection = new int[loginType];
            Graphics.Fonts.Otf.OtfTable.CheckVector(lockHeader, builder.dataCollection, ref builder.isValid);
            builder.handlerHeader = Graphics.Fonts.Otf.OtfTable.FormatContext(lockHeader, ref builder.isValid);
            // A zero second count is rejected as invalid, but parsing carries on with the
            // remaining fields instead of returning early.
            if (builder.handlerHeader == 0)
            {
                builder.isValid = false;
            }
            // This block holds one entry fewer than its count, so 5 gives 4 entries. The guard
            // stops a zero count from producing a negative array size, which would throw.
            builder.dataDisposed = new int[builder.handlerHeader > 0 ? builder.handlerHeader - 1 : 0];
            Graphics.Fonts.Otf.OtfTable.CheckVector(lockHeader, builder.dataDisposed, ref builder.isValid);
            ushort remark = Graphics.Fonts.Otf.OtfTable.FormatContext(lockHeader, ref builder.isValid);
            builder.nextId = new int[remark];
            Graphics.Fonts.Otf.OtfTable.CheckVector(lockHeader, builder.nextId, ref builder.isValid);
            ushort precision = Graphics.Fonts.Otf.OtfTable.FormatContext(lockHeader, ref builder.isValid);
            // The last block holds two values per counted item, so a count of 3 allocates 6
            // entries.
            builder.queryInitialized = new int[precision * 2];
            Graphics.Fonts.Otf.OtfTable.CheckVector(lockHeader, builder.queryInitialized, ref builder.isValid);
            return builder;
        }
    }
    internal class DatabaseLayout:Graphics.Fonts.Otf.OtfTable
    {
        private ushort handlerHeader;
        private int[] dataDisposed;
        private int[] queryInitialized;
        public DatabaseLayout():base()
        { }
        internal int[] ClearDomain
        {
            get
            {
                return this.dataDisposed;
            }
        }
        internal int[] LoadDevice
        {
            get
            {
                return this.queryInitialized;
            }
        }
        internal static DatabaseLayout DisconnectOptions(Stream lockHeader)
        {
            DatabaseLayout builder = new DatabaseLayout();
            builder.handlerHeader = Graphics.Fonts.Otf.OtfTable.FormatContext(lockHeader, ref builder.isValid);
            // Both counts are taken before either array, unlike NetworkCollection, where each
            // count directly precedes its block. Reordering these reads would misalign every later
            // value.
            ushort port = Graphics.Fonts.Otf.OtfTable.FormatContext(lockHeader, ref builder.isValid);
            if (builder.handlerHeader == 0)
            {
                builder.isValid = false;
            }
            builder.dataDisposed = new int[builder.handlerHeader > 0 ? builder.handlerHeader - 1 : 0];
            Graphics.Fonts.Otf.OtfTable.CheckVector(lockHeader, builder.dataDisposed, ref builder.isValid);
            builder.queryInitialized = new int[port * 2];
            Graphics.Fonts.Otf.OtfTable.CheckVector(lockHeader, builder.queryInitialized, ref builder.isValid);
            return builder;
        }
    }
    internal class BookmarkLoader
    {
        /// <summary>
        /// The class holds only the consecutive constants 1 through 8 and has no instance state.
        /// </summary>
        internal const ushort lockHeader = 1;
        internal const ushort lastVariable = 2;
        internal const ushort activeSession = 3;
        internal const ushort session = 4;
        internal const ushort containerDisposed = 5;
        internal const ushort nodeDisposed = 6;
        internal const ushort activeReason = 7;
        internal const ushort wrapperCount = 8;
        public BookmarkLoader() : base()
        { }
    }
}
