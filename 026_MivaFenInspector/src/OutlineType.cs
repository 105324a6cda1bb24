/*
 * Parses a record whose header holds two 16-bit values and up to four offsets, each pointing at an
 * optional substructure relative to the record start. The fourth offset is read only when the
 * second header value passes a test. Each substructure is parsed only when its offset exceeds a
 * SaveLine threshold, so any of them may stay null. AddPane looks a value up through the first
 * DialogContext, and in one case also through the second, then packs the result into a short.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class OutlineType : ViewCollection
    {
        /// <summary>
        /// Single-bit flags; captionDisposed, 112, is the union of 16, 32 and 64.
        /// </summary>
        internal const int node = 2;
        internal const int namesID = 4;
        internal const int syncObjectEnabled = 8;
        internal const int parentColor = 16;
        internal const int generatorID = 32;
        internal const int @lock = 64;
        internal const int captionDisposed = 112;

        private ushort lineAvailable;
        private ushort managerInitialized;
        /// <summary>
        /// The first DialogContext, present only when its offset passed the test; ToggleReference
        /// reports whether it was parsed.
        /// </summary>
        private DialogContext managerCount;
        private ActivatorToken rootLock;
        private ushort previousNode;
        /// <summary>
        /// The second DialogContext, used only by the third case in AddPane.
        /// </summary>
        private DialogContext categoryCollection;
        private ToolbarStack lastOptions;

        internal OutlineType()
        {
            this.dataLength = PaneManagerContextEditor.SaveLine(1626302);
        }

        internal ushort ReduceBitmap
        {
            get
            {
                return this.lineAvailable;
            }

            set
            {
                this.lineAvailable = value;
            }
        }

        internal ushort ReplaceConfig
        {
            get
            {
                return this.managerInitialized;
            }

            set
            {
                this.managerInitialized = value;
            }
        }

        internal DialogContext LoadSolution
        {
            get
            {
                return this.managerCount;
            }

            set
            {
                this.managerCount = value;
            }
        }

        internal ActivatorToken CloseDialog
        {
            get
            {
                return this.rootLock;
            }

            set
            {
                this.rootLock = value;
            }
        }

        internal ushort FindActivity
        {
            get
            {
                return this.previousNode;
            }

            set
            {
                this.previousNode = value;
            }
        }

        internal DialogContext BuildOptions
        {
            get
            {
                return this.categoryCollection;
            }

            set
            {
                this.categoryCollection = value;
            }
        }

        internal ToolbarStack SortDisk
        {
            get
            {
                return this.lastOptions;
            }

            set
            {
                this.lastOptions = value;
            }
        }

        /// <summary>
        /// AddPane dereferences managerCount without a check, so callers should test this property
        /// first.
        /// </summary>
        internal bool ToggleReference
        {
            get
            {
                return this.managerCount != null;
            }
        }

        internal static OutlineType QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            // The record start; all four offsets are added to it.
            long activeMessage = lineAvailable.Position;
            OutlineType content = new OutlineType();

            if (managerInitialized > PaneManagerContextEditor.SaveLine(1626218))
            {
                content.BatchBuild = ((activeMessage + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626222);
            }

            content.lineAvailable = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            content.managerInitialized = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            // childLog, urlPosition and idSet are the offsets of the first DialogContext, the
            // ActivatorToken and the second DialogContext. previousNode is read between them and
            // kept as a plain value.
            ushort childLog = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            ushort urlPosition = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            content.previousNode = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            ushort idSet = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            // Default for the fourth offset when the header does not carry it.
            ushort nameDisposed = (ushort)PaneManagerContextEditor.SaveLine(1626226);

            // The fourth offset is read only when comparing the second header value with a
            // SaveLine value gives the expected result, so the header's length varies with that
            // value.
            if ((content.managerInitialized < PaneManagerContextEditor.SaveLine(1626230) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626234))
            {
                nameDisposed = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            }

            if (childLog > PaneManagerContextEditor.SaveLine(1626238))
            {
                // Each block seeks to the start plus its offset and then parses, so the blocks do
                // not depend on where the previous parse left the stream.
                long slicePosition = lineAvailable.Seek(activeMessage + childLog, (SeekOrigin)PaneManagerContextEditor.SaveLine(1626242));
                content.managerCount = DialogContext.QuotePackage(lineAvailable);
            }

            if (urlPosition > PaneManagerContextEditor.SaveLine(1626246))
            {
                long parseState = lineAvailable.Seek(activeMessage + urlPosition, (SeekOrigin)PaneManagerContextEditor.SaveLine(1626250));
                content.rootLock = ActivatorToken.QuotePackage(lineAvailable);
            }

            if (idSet > PaneManagerContextEditor.SaveLine(1626258))
            {
                long imageIndex = lineAvailable.Seek(activeMessage + idSet, (SeekOrigin)PaneManagerContextEditor.SaveLine(1626262));
                content.categoryCollection = DialogContext.QuotePackage(lineAvailable);
            }

            if (nameDisposed > PaneManagerContextEditor.SaveLine(1626266))
            {
                long hasChanges = lineAvailable.Seek(activeMessage + nameDisposed, (SeekOrigin)PaneManagerContextEditor.SaveLine(1626270));
                content.lastOptions = ToolbarStack.QuotePackage(lineAvailable);
            }

            return content;
        }

        /// <summary>
        /// Requires managerCount to have been parsed; if it is null, this throws
        /// NullReferenceException.
        /// </summary>
        internal short AddPane(int lineAvailable)
        {
            int value = this.managerCount.ProcessForm(lineAvailable);

            // The looked-up value is reduced by a SaveLine base, so the EmulatorType labels 0, 1
            // and 2 stand for three consecutive values starting at that base.
            switch (value - PaneManagerContextEditor.SaveLine(1626274))
            {
                case EmulatorType.lineAvailable:
                    return (short)PaneManagerContextEditor.SaveLine(1626278);
                case EmulatorType.managerInitialized:
                    return (short)PaneManagerContextEditor.SaveLine(1626282);
                case EmulatorType.activeMessage:
                    // If categoryCollection was not parsed, the SaveLine default is used instead
                    // of a lookup.
                    value = PaneManagerContextEditor.SaveLine(1626286);
                    
                    if (this.categoryCollection != null)
                    {
                        value = this.categoryCollection.ProcessForm(lineAvailable);
                    }

                    // The value is shifted left by a SaveLine amount and ORed with a SaveLine
                    // constant, and the cast to short keeps only the low 16 bits.
                    return (short)(PaneManagerContextEditor.SaveLine(1626290) | (value << PaneManagerContextEditor.SaveLine(1626294)));
                default:
                    // Any value outside the three cases yields the same SaveLine result.
                    return (short)PaneManagerContextEditor.SaveLine(1626298);
            }
        }
    }
}
