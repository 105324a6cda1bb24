/*
 * Reads layout tables from a font stream, with each static ViewStream method parsing from the
 * stream's current position. StreamSite reads a lookup header, seeks to its subtable and passes
 * the stream to the reader chosen by lookup type, returning the result as a PackageDictionary.
 * DeploymentManager and ContextResolver read a count, then read one record per entry, locating
 * each record by an offset from a base position they saved first. Each OtfTable read helper takes
 * a validity flag by reference.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    #region Layout tables

    /// <summary>
    /// A table holding a list of records.
    /// </summary>
    internal class DeploymentManager : OtfTable
    {
        private ComponentList[] records;

        #region Constructor

        /// <summary>
        /// Creates instance of the table.
        /// </summary>
        internal DeploymentManager()
            : base()
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets array of records.
        /// </summary>
        internal ComponentList[] CopyLine
        {
            get { return records; }
            set { records = value; }
        }
        #endregion Properties

        internal static DeploymentManager ViewStream(Stream stream)
        {
            // Record offsets are relative to where this table starts; for example, a table at
            // position 500 with an offset of 12 makes the seek land on 512.
            long startPos = stream.Position;

            DeploymentManager table = null;
            // The format is read into a local flag because no table object exists yet to hold a
            // validity result.
            bool isValid = true;
            ushort format = EditResource(stream, ref isValid);

            // Any format other than 1 returns null, so callers must handle a null table.
            if (format == 1)
            {
                table = new DeploymentManager();

                ushort recordsCount = EditResource(stream, ref table.isValid);

                uint[] recordsOffsets = new uint[recordsCount];

                // All 32-bit offsets are read in one pass before any seek, because seeking moves
                // the stream away from the offset array.
                ResolveDockingPane(stream, recordsOffsets, ref table.isValid);

                table.CopyLine = new ComponentList[recordsCount];

                for (int i = 0; i < recordsCount; i++)
                {
                    // The position is not restored after the loop, so the stream is left after the
                    // last record read.
                    long pos = stream.Seek(startPos + recordsOffsets[i], SeekOrigin.Begin);

                    table.CopyLine[i] = ComponentList.ViewStream(stream);
                }
            }

            return table;
        }
    }

    internal class PackageDictionary : OtfTable
    {

        private int propStoreDisposed;



        public PackageDictionary()
        {
        }



        internal int ToggleDrive
        {
            get { return propStoreDisposed; }

            set { propStoreDisposed = value; }
        }



        /// <summary>
        /// The base versions either throw NotSupportedException, return -1 or return null;
        /// subclasses override the members they support.
        /// </summary>
        internal virtual bool ListDeployment() { throw new NotSupportedException(); }
        internal virtual bool ResolveBitmap(int value) { throw new NotSupportedException(); }
        internal virtual int ClearClient(int value) { return -1; }
        internal virtual ushort[] ChangeProcess(params ushort[] values) { return null; }
    }

    internal class StreamSite : PackageDictionary
    {



        public StreamSite()
        {
        }



        internal static PackageDictionary ViewStream(System.IO.Stream stream, OptionsAttribute options, out ushort lookupType)
        {
            // The subtable offset is relative to the header start; for example, a header at 1000
            // with an offset of 8 makes the seek land on 1008.
            long startOffset = stream.Position;

            bool isValid = true;
            // The version value only advances the stream and is not checked.
            ushort majVersion = OtfTable.EditResource(stream, ref isValid);
            lookupType = OtfTable.EditResource(stream, ref isValid);
            uint offset = OtfTable.FormatMenu(stream, ref isValid);

            long pos = stream.Seek(startOffset + offset, SeekOrigin.Begin);

            // lookupType is set through the out parameter before the switch, so the caller gets it
            // even when the method returns null, as it does for any value outside 1 to 8. Cases 7
            // and 8 pass null as their second argument.
            switch (lookupType)
            {
                case 1:
                    return DeviceDictionary.ViewStream(stream);

                case 2:
                    return StreamManager.ViewStream(stream);

                case 3:
                    return ReferenceStack.ViewStream(stream);

                case 4:
                    return EmulatorResolver.ViewStream(stream);

                case 5:
                    return AssemblyTable.ViewStream(stream);

                case 6:
                    return BookmarkOptions.ViewStream(stream);

                case 7:
                    return ContextContext.ViewStream(stream, null);

                case 8:
                    return SelectionTable.ViewStream(stream, null);
            }

            return null;
        }


        public override string ToString()
        {
            return QueueTree.EditDockingPane(131579);
        }



    }

    /// <summary>
    /// Contains the lookup type identifiers.
    /// </summary>
    internal class SelectionList
    {
        /// <summary>
        /// These values match the switch in StreamSite.ViewStream for 1 to 8; that switch has no
        /// case for 9.
        /// </summary>
        internal const ushort handlerID = 1;

        internal const ushort wrapperHandle = 2;

        internal const ushort previousReason = 3;

        internal const ushort fontHeader = 4;

        internal const ushort pathCount = 5;

        internal const ushort idPosition = 6;

        internal const ushort activeOptions = 7;

        internal const ushort sessionDisposed = 8;

        internal const ushort keywordsSet = 9;
    }

    internal class ContextResolver : OtfTable
    {
        public ContextResolver()
        {
        }

        internal static ClientStack[] ViewStream(Stream stream)
        {
            ClientStack[] dictionary = null;
            bool isValid = true;
            // The position of the count is the base for every record's data offset.
            uint stringOffset = (uint)stream.Position;
            ushort version = EditResource(stream, ref isValid);

            // A count of zero yields an empty array, and no record is read.
            dictionary = new ClientStack[version];

            for (Int32 i = 0; i < version; i++)
            {
                dictionary[i] = ClientStack.ViewStream(stream, stringOffset);
            }

            return dictionary;
        }
    }

    internal class ClientStack : OtfTable
    {
        private int versionMap;



        private BitmapStream uri;



        public ClientStack()
        {
        }



        internal int FreeLine
        {
            get { return versionMap; }
        }



        internal BitmapStream QuoteAspect
        {
            get { return uri; }
        }



        internal static ClientStack ViewStream(Stream stream, uint stringOffset)
        {
            ClientStack ruleDictElem = new ClientStack();

            // The 16-bit value returned by EditResource is widened to int.
            ruleDictElem.versionMap = EditResource(stream, ref ruleDictElem.isValid);

            ushort infoLenth = EditResource(stream, ref ruleDictElem.isValid);

            if (infoLenth != 0) // If there is data available, parse it
            {
                // The position is saved so that the caller's loop continues at the next fixed-size
                // record.
                long lastPos = stream.Position;

                // infoLenth is used as an offset from stringOffset; for example, a stringOffset of
                // 200 and an infoLenth of 30 make the seek land on 230.
                long infoPosition = stream.Seek(stringOffset + (uint)infoLenth, SeekOrigin.Begin);

                ruleDictElem.uri = BitmapStream.ViewStream(stream);

                stream.Position = lastPos; // Restore stream to previous position
            }

            return ruleDictElem;
        }
    }

    #endregion Layout Tables
}
