/*
 * Base for lookup tables read from a font stream. AttachCommand fills the shared header fields:
 * the kind value, flags, subtable offsets and an optional extra value. Derived types such as
 * ToolboxDictionary then parse the subtables. UpdateEditor and ConnectPlugin throw
 * NotSupportedException unless a derived type overrides them.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class DirectoryContext : OtfTable
    {
        /// <summary>
        /// Value read first; ToolboxDictionary chooses each subtable's parser from it.
        /// </summary>
        protected ushort childCancel;
        protected ContextInfo namesSet;
        protected ushort lockInstance;
        protected ushort[] childUri;
        protected ushort childOptions;

        internal DirectoryContext()
        {
        }

        internal ushort CopyReference
        {
            get { return childCancel; }
            set { childCancel = value; }
        }

        internal ContextInfo InsertRegistry
        {
            get { return namesSet; }
            set { namesSet = value; }
        }

        internal ushort TestBuilder
        {
            get { return lockInstance; }
            set { lockInstance = value; }
        }

        internal ushort[] EnableConnection
        {
            get { return childUri; }
            set { childUri = value; }
        }

        internal ushort AllocateServer
        {
            get { return childOptions; }
            set { childOptions = value; }
        }

        internal int NavigateNode()
        {
            // Puts the flags in the low bits and, when ContextInfo.colorAvailable is set, puts
            // childOptions at bit 16 and above. Example: childOptions 2 with the flag set gives (2
            // << 16) | flags, which is 131072 plus the flags.
            int releaseMessage = (int)namesSet;
            if ((namesSet & ContextInfo.colorAvailable) == ContextInfo.colorAvailable)
            {
                releaseMessage = (childOptions << 16) | releaseMessage;
            }

            return releaseMessage;
        }

        internal virtual bool UpdateEditor()
        {
            throw new NotSupportedException();
        }

        internal virtual bool ConnectPlugin(int activeMessage)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the header in order from the current stream position: kind, flags, subtable count,
        /// that many offsets, and the extra value only when the flag is set. The caller must seek
        /// to the table start first. All reads share the target's isValid by reference.
        /// </summary>
        internal static void AttachCommand(DirectoryContext activeMessage, Stream nextReason)
        {
            activeMessage.childCancel = OtfTable.SearchNetwork(nextReason, ref activeMessage.isValid);
            activeMessage.namesSet = (ContextInfo)OtfTable.SearchNetwork(nextReason, ref activeMessage.isValid);
            activeMessage.lockInstance = OtfTable.SearchNetwork(nextReason, ref activeMessage.isValid);
            activeMessage.childUri = new ushort[activeMessage.lockInstance];
            OtfTable.NavigateProject(nextReason, activeMessage.childUri, ref activeMessage.isValid);
            if ((activeMessage.InsertRegistry & ContextInfo.colorAvailable) == ContextInfo.colorAvailable)
            {
                activeMessage.childOptions = OtfTable.SearchNetwork(nextReason, ref activeMessage.isValid);
            }
        }
    }
}
