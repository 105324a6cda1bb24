/*
 * Parses a table record from a stream into an object holding two DriveToken subtables, a
 * StreamTree array and a ragged matrix of DirectoryCollection entries, each found by a 16-bit
 * offset from the record's start. UnregisterDomain does all the reading in one pass. The getters
 * and AttachBuilder only read the parsed state afterwards, and CheckRegistry forwards to the first
 * DriveToken.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Primitive;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// The isValid flag inherited from Menu is passed by reference into every OtfTable read made
    /// while parsing.
    /// </summary>
    internal class ActionInvoker : Menu
    {

        /// <summary>
        /// The first header value is stored as read and exposed through OrderAssistant, whose
        /// setter can overwrite it.
        /// </summary>
        protected ushort addressSet = default(ushort);
        private DriveToken lastSession;
        private DriveToken childName;
        /// <summary>
        /// These stay null when their header offsets are zero, and handlerLength also stays null
        /// when the matrix would not fit in the rest of the stream.
        /// </summary>
        private StreamTree[] activeVariable = null;
        private DirectoryCollection[][] handlerLength = null;


        public ActionInvoker()
        {
        }
        internal ushort OrderAssistant
        {
            get { return addressSet; }
            set { addressSet = value; }
        }

        internal DriveToken IncreaseStub
        {
            get { return lastSession; }
        }

        internal DriveToken EditStore
        {
            get { return childName; }
        }

        internal StreamTree[] SplitDialog
        {
            get { return activeVariable; }
        }

        internal DirectoryCollection[][] ShowServer
        {
            get { return handlerLength; }
        }

        /// <summary>
        /// Expects the stream to be positioned at the record start, because every offset is added
        /// to that saved position. The stream is left wherever the last read ended and is not
        /// restored.
        /// </summary>
        internal static ActionInvoker UnregisterDomain(Stream rootSyncObject)
        {
            long position = rootSyncObject.Position;
            ActionInvoker exerciseHandler = new ActionInvoker();

            exerciseHandler.addressSet = OtfTable.EnableProject(rootSyncObject, ref exerciseHandler.isValid);
            // The header is six consecutive ushorts: the stored value, two DriveToken offsets, the
            // column count serverSize, the StreamTree offset and the matrix offset. A zero offset
            // means that part is absent.
            ushort sdkVersionCode = OtfTable.EnableProject(rootSyncObject, ref exerciseHandler.isValid);
            ushort categoryName = OtfTable.EnableProject(rootSyncObject, ref exerciseHandler.isValid);
            ushort serverSize = OtfTable.EnableProject(rootSyncObject, ref exerciseHandler.isValid);
            ushort factoryAssistant = OtfTable.EnableProject(rootSyncObject, ref exerciseHandler.isValid);
            ushort railLength = OtfTable.EnableProject(rootSyncObject, ref exerciseHandler.isValid);

            if (sdkVersionCode > 0)
            {
                long seek = rootSyncObject.Seek(position + sdkVersionCode, SeekOrigin.Begin);
                exerciseHandler.lastSession = DriveToken.UnregisterDomain(rootSyncObject);
            }

            if (categoryName > 0)
            {
                rootSyncObject.Seek(position + categoryName, SeekOrigin.Begin);
                exerciseHandler.childName = DriveToken.UnregisterDomain(rootSyncObject);
            }

            if (factoryAssistant > 0)
            {
                rootSyncObject.Seek(position + factoryAssistant, SeekOrigin.Begin);
                exerciseHandler.activeVariable = MemoryStream.UnregisterDomain(rootSyncObject);
            }


            if (railLength > 0)
            {
                long seek = rootSyncObject.Seek(position + railLength, SeekOrigin.Begin);

                ushort numberOfPlatformID = OtfTable.EnableProject(rootSyncObject, ref exerciseHandler.isValid);
                // Row count times column count is computed in long, so even 65535 × 65535 cannot
                // overflow; for example, 3 rows and 2 columns give 6 offsets.
                long entryCount = (long)numberOfPlatformID * serverSize;
                long remaining = rootSyncObject.Length - rootSyncObject.Position;
                // Each offset is two bytes, so 6 entries need 12 bytes after the row count; if
                // fewer remain, the matrix is skipped and handlerLength stays null.
                if (entryCount * sizeof(ushort) <= remaining)
                {
                    ushort[] platformID = new ushort[entryCount];
                    OtfTable.AllocateDomain(rootSyncObject, platformID, ref exerciseHandler.isValid);

                    // columns for each row are not required to be equal, so instead of 2d array array of arrays is used.
                    exerciseHandler.handlerLength = new DirectoryCollection[numberOfPlatformID][];

                    for (int i = 0; i < numberOfPlatformID; i++)
                    {
                        exerciseHandler.handlerLength[i] = new DirectoryCollection[serverSize];
                        for (int j = 0; j < serverSize; j++)
                        {
                            // Offsets are stored row-major, so with 2 columns the cell at row 1,
                            // column 1 is index 1*2+1 = 3. A zero offset leaves that cell null.
                            if (platformID[i * serverSize + j] != 0)
                            {
                                // Cell offsets are relative to the matrix start (position +
                                // railLength), not to the record start.
                                long subtableSeek = rootSyncObject.Seek(position + railLength + platformID[i * serverSize + j], SeekOrigin.Begin);
                                exerciseHandler.handlerLength[i][j] = DirectoryCollection.UnregisterDomain(rootSyncObject);
                            }

                        }
                    }
                }
            }

            return exerciseHandler;
        }

        /// <summary>
        /// Returns null when the matrix was not parsed, when a row or column index is at or past
        /// its bound, or when the cell's offset was zero.
        /// </summary>
        internal DirectoryCollection AttachBuilder(int rootSyncObject, int childReason)
        {
            DirectoryCollection collection = null;
            if (this.handlerLength != null && rootSyncObject < this.handlerLength.Length)
            {
                if (this.handlerLength[rootSyncObject] != null && childReason < this.handlerLength[rootSyncObject].Length)
                {
                    collection = this.handlerLength[rootSyncObject][childReason];
                }
            }
            return collection;
        }



        /// <summary>
        /// lastSession is only set when the first header offset was nonzero.
        /// </summary>
        internal override bool CheckRegistry(int rootSyncObject)
        {
            return this.lastSession.CheckRegistry(rootSyncObject);
        }

        /// <summary>
        /// The text comes from TemplateToken.ListMethod with a fixed key, not from the parsed data.
        /// </summary>
        public override string ToString()
        {
            return MivaFen.Xamarin.Android.TemplateToken.ListMethod(131494);
        }
    }
}
