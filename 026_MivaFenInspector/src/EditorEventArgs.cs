/*
 * Wraps a System.Drawing Font and pulls byte blocks from it. DisposeMethod obtains two native
 * handles, one of them from the font, runs the inherited JoinEmulator step, and passes both
 * handles to two ConditionType calls in a finally block. EditSymbol asks AttachNetwork for the
 * block named by an integer key and exposes it as a MemoryStream, whose length ExitAssistant
 * reports. AttachNetwork calls the same native routine twice: first to get the size, then to fill
 * a buffer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security;

namespace MivaFen.Inspector
{
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class EditorEventArgs : ConditionType
    {
        private Font lineAvailable;

        private nint managerInitialized;
        private nint activeMessage;

        /// <summary>
        /// Passes the default int array ConditionType.lastPropStore to the base constructor.
        /// </summary>
        internal EditorEventArgs(Font lineAvailable) : this(lineAvailable, ConditionType.lastPropStore)
        {
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public EditorEventArgs(Font lineAvailable, int[] managerInitialized) : base(managerInitialized)
        {
            this.lineAvailable = lineAvailable;
        }

        [SecuritySafeCritical]
        internal override void DisposeMethod(AssemblyService lineAvailable)
        {
            try
            {
                // Both handles are stored in fields so that the finally block can still reach them
                // if a later step throws.
                this.managerInitialized = ConditionType.CopyLine(IconConverterContextEditor.NavigateXmlFile(179403), null, null, IntPtr.Zero);
                this.activeMessage = this.lineAvailable.ToHfont();

                nint childVariable = ConditionType.DetachStore(this.managerInitialized, this.activeMessage);
                this.JoinEmulator(lineAvailable);
            }
            finally
            {
                // Runs even when JoinEmulator or an earlier call throws; if CopyLine threw, the
                // fields still hold their earlier values.
                int lastPropStore = ConditionType.HidePartition(this.activeMessage);
                int currentProperty = ConditionType.ReplaceTextFile(this.managerInitialized);
            }
        }

        protected override uint ExitAssistant(int lineAvailable)
        {
            // Valid only after EditSymbol has stored a stream in messageCollection.
            return (uint)this.messageCollection.Length;
        }

        protected override bool EditSymbol(int lineAvailable)
        {
            byte[] x86Name = this.AttachNetwork(lineAvailable);

            // A null result means no block came back for this key; EditSymbol then returns the
            // SaveLine-derived result without touching messageCollection.
            if (x86Name == null)
            {
                return PaneManagerContextEditor.SaveLine(1626146) != 0;
            }

            // Replaces any previous stream, so ExitAssistant reports the size of the most recent
            // block.
            this.messageCollection = new MemoryStream(x86Name);
            return PaneManagerContextEditor.SaveLine(1626150) != 0;
        }

        [SecuritySafeCritical]
        private byte[] AttachNetwork(int lineAvailable)
        {
            // Splits the key into four fields with masks and unsigned shifts, then packs them back
            // at new bit positions to form cid.
            uint xbits = (uint)(lineAvailable & PaneManagerContextEditor.SaveLine(1626154));
            uint cyBits = (uint)((lineAvailable >>> PaneManagerContextEditor.SaveLine(1626158)) & PaneManagerContextEditor.SaveLine(1626162));
            uint cBits = (uint)((lineAvailable >>> PaneManagerContextEditor.SaveLine(1626166)) & PaneManagerContextEditor.SaveLine(1626170));
            uint cBitsPixel = (uint)((lineAvailable >>> PaneManagerContextEditor.SaveLine(1626174)) & PaneManagerContextEditor.SaveLine(1626178));
            uint cid = (xbits << PaneManagerContextEditor.SaveLine(1626182)) + (cyBits << PaneManagerContextEditor.SaveLine(1626186)) + (cBits << PaneManagerContextEditor.SaveLine(1626190)) + cBitsPixel;
            // The first call passes a null buffer to obtain the block's size.
            uint size = ConditionType.PublishReference(this.managerInitialized, cid, (uint)PaneManagerContextEditor.SaveLine(1626194), null, (uint)PaneManagerContextEditor.SaveLine(1626198));

            // Continues only when the size passes the test against a SaveLine value; otherwise the
            // method returns null.
            if (((int)size == PaneManagerContextEditor.SaveLine(1626202) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626206))
            {
                // The buffer holds size plus an extra amount from SaveLine, and the second call
                // writes at most size bytes into it.
                byte[] pdwFontData = new byte[size + PaneManagerContextEditor.SaveLine(1626210)];
                uint result = ConditionType.PublishReference(this.managerInitialized, cid, (uint)PaneManagerContextEditor.SaveLine(1626214), pdwFontData, size);
                return pdwFontData;
            }

            return null;
        }
    }
}
