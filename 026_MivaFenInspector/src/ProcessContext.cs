/*
 * Parses an entry made of two 16-bit values and a declared byte length, followed by the raw bytes,
 * and exposes all of them through properties. The byte buffer is capped at what remains in the
 * stream. A length that claims more data than exists therefore yields a shorter array instead of
 * an oversized allocation.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    internal class ProcessContext : ViewCollection
    {
        private ushort childLog;
        private ushort urlPosition;
        private uint idSet;
        private byte[] nameDisposed;

        internal ProcessContext()
        {
        }

        internal ushort ResolveMenuItem
        {
            get
            {
                return this.childLog;
            }

            set
            {
                this.childLog = value;
            }
        }

        internal ushort CloneSelection
        {
            get
            {
                return this.urlPosition;
            }

            set
            {
                this.urlPosition = value;
            }
        }

        internal uint CloseStub
        {
            get
            {
                return this.idSet;
            }

            set
            {
                this.idSet = value;
            }
        }

        internal byte[] SelectDeployment
        {
            get
            {
                return this.nameDisposed;
            }

            set
            {
                this.nameDisposed = value;
            }
        }

        internal static ProcessContext QuotePackage(Stream lineAvailable, int managerInitialized)
        {
            ProcessContext content = new ProcessContext();

            if (managerInitialized > PaneManagerContextEditor.SaveLine(1626138))
            {
                content.BatchBuild = ((lineAvailable.Position + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626142);
            }

            content.childLog = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            content.urlPosition = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            content.idSet = ViewCollection.ReplaceTreeNode(lineAvailable, ref content.uriToken);
            // Math.Max with 0 keeps the remainder non-negative when Position is already past
            // Length.
            long remainingLength = Math.Max(0L, lineAvailable.Length - lineAvailable.Position);
            // Example: a declared length of 1000 with 600 bytes left gives a 600-byte buffer, and
            // 0 bytes left gives an empty array.
            content.nameDisposed = new byte[Math.Min((long)content.idSet, remainingLength)];
            // Fills the buffer from the current position, directly after the header.
            ViewCollection.BuildPlugin(lineAvailable, content.nameDisposed, ref content.uriToken);
            return content;
        }
    }
}
