/*
 * Parses a three-value entry whose third value is an offset, then follows that offset to parse a
 * ProcessContext. The offset is added to a base position supplied by the caller, not to this
 * entry's own start, so the caller decides what the offset is relative to.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class DriveService : ViewCollection
    {
        private uint lastQuery;
        private uint syncObjectCache;
        private uint parentSession;
        private ProcessContext windowInstance;

        internal DriveService()
        {
        }

        internal uint AddWindow
        {
            get
            {
                return this.lastQuery;
            }

            set
            {
                this.lastQuery = value;
            }
        }

        internal uint ConnectCondition
        {
            get
            {
                return this.syncObjectCache;
            }

            set
            {
                this.syncObjectCache = value;
            }
        }

        internal uint PrintForm
        {
            get
            {
                return this.parentSession;
            }

            set
            {
                this.parentSession = value;
            }
        }

        internal ProcessContext EditDockingPane
        {
            get
            {
                return this.windowInstance;
            }

            set
            {
                this.windowInstance = value;
            }
        }

        /// <summary>
        /// activeMessage is the caller's base position; managerInitialized is the declared entry
        /// size and serves only the bound check.
        /// </summary>
        internal static DriveService QuotePackage(Stream lineAvailable, int managerInitialized, long activeMessage)
        {
            DriveService content = new DriveService();

            if (managerInitialized > PaneManagerContextEditor.SaveLine(1626122))
            {
                content.BatchBuild = ((lineAvailable.Position + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626126);
            }

            // Three 32-bit reads in a fixed order; parentSession is read last because it is the
            // offset used next.
            content.lastQuery = ViewCollection.ReplaceTreeNode(lineAvailable, ref content.uriToken);
            content.syncObjectCache = ViewCollection.ReplaceTreeNode(lineAvailable, ref content.uriToken);
            content.parentSession = ViewCollection.ReplaceTreeNode(lineAvailable, ref content.uriToken);
            // Seeks to the base plus the offset. Example: base 200 and parentSession 64 move the
            // stream to 264 before ProcessContext is read.
            long seekPosition = lineAvailable.Seek(activeMessage + content.parentSession, (SeekOrigin)PaneManagerContextEditor.SaveLine(1626130));
            // Leaves the stream positioned after the ProcessContext data, not after this entry's
            // header.
            content.windowInstance = ProcessContext.QuotePackage(lineAvailable, PaneManagerContextEditor.SaveLine(1626134));
            return content;
        }
    }
}
