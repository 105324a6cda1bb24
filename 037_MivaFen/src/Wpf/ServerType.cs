/*
 * Holds the header shared by every lookup: its type, flag bits, subtable count and offsets, and
 * one extra value that is present only when the lockMap flag is set. RemoveControl fills these
 * fields from the stream in header order. FunctionQueue builds on this type to parse the subtables
 * that the offsets point to.
 */
using System;


namespace MivaFen.Wpf
{
    #pragma warning disable
    internal class ServerType : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        #region Protected Fields

        protected ushort versionID;
        protected TextFileLayout rootCancel;
        protected ushort dataInitialized;
        /// <summary>
        /// Subtable offsets relative to the lookup start, one element for each subtable counted in
        /// dataInitialized.
        /// </summary>
        protected ushort[] containerList;
        protected ushort messageHandle;
        #endregion Protected Fields

        #region Internal Constructors

        internal ServerType()
            : base()
        {
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal ushort ProcessDevice
        {
            get
            {
                return versionID;
            }
            set
            {
                versionID = value;
            }
        }

        internal TextFileLayout AllocateDisk
        {
            get
            {
                return rootCancel;
            }
            set
            {
                rootCancel = value;
            }
        }

        internal ushort HideServer
        {
            get
            {
                return dataInitialized;
            }
            set
            {
                dataInitialized = value;
            }
        }

        internal ushort[] ReduceBitmap
        {
            get
            {
                return containerList;
            }
            set
            {
                containerList = value;
            }
        }

        internal ushort LoadToolbox
        {
            get
            {
                return messageHandle;
            }
            set
            {
                messageHandle = value;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// Packs the flags into the low 16 bits and, when lockMap is set, messageHandle into the
        /// high 16 bits. For example, messageHandle 2 gives 0x20000 OR'd with the flags.
        /// </summary>
        internal int UnregisterForm()
        {
            int returnValue = (int)rootCancel;
            if ((rootCancel & TextFileLayout.lockMap) == TextFileLayout.lockMap)
            {
                returnValue = (messageHandle << 16) | returnValue;
            }
            return returnValue;
        }

        internal virtual bool ConnectClient()
        {
            throw new NotImplementedException();
        }

        internal virtual bool CloneTextFile(int glyph)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads in a fixed order: type, flags, count, then that many offsets, and the extra value
        /// last only when lockMap is set. The stream must therefore be positioned at the lookup
        /// start.
        /// </summary>
        internal static void RemoveControl(ServerType lookup, System.IO.Stream stream)
        {
            lookup.versionID = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref lookup.isValid);
            lookup.rootCancel = (TextFileLayout)MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref lookup.isValid);
            lookup.dataInitialized = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref lookup.isValid);

            lookup.containerList = new ushort[lookup.dataInitialized];
            MivaFen.Graphics.Fonts.Otf.OtfTable.EnableMethod(stream, lookup.containerList, ref lookup.isValid);

            if ((lookup.AllocateDisk & TextFileLayout.lockMap) == TextFileLayout.lockMap)
            {
                lookup.messageHandle = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref lookup.isValid);
            }
        }
        #endregion Internal Methods
    }
}
