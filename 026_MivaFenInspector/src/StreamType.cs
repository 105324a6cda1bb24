/*
 * Stores a packed image as an array of byte rows built on DiskSet<byte>, with each row's length
 * rounded up from the width. The constructors chain to the five-argument one, which calls
 * BuildBitmap to allocate rows only when none are passed in. Each FormatTeltanex pass encodes one
 * row on its own with Group4Encoder and records that row's stream offset and length. DetachVector
 * writes the rows raw, and CreateStream wraps the store in a RowImageStream.
 */
using System;
using System.Drawing.Imaging;
using System.IO;

namespace MivaFen.Inspector
{
    public class StreamType : DiskSet<byte>
    {
        /// <summary>
        /// Backs AttachBitmap; BuildBitmap sets it to a new ActionLoader, and the setter refuses
        /// null.
        /// </summary>
        private ActivatorStream childVariable;

        public StreamType(int lineAvailable, int managerInitialized)
            : this(PaneManagerContextEditor.SaveLine(39013), PaneManagerContextEditor.SaveLine(39017), lineAvailable, managerInitialized)
        {

        }

        public StreamType()
            : this(PaneManagerContextEditor.SaveLine(39021), PaneManagerContextEditor.SaveLine(39025), PaneManagerContextEditor.SaveLine(39029), PaneManagerContextEditor.SaveLine(39033))
        {
        }

        internal StreamType(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
            : this((byte[][])null, lineAvailable, managerInitialized, activeMessage, lastPropStore)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal StreamType(byte[][] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
            : base(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable)
        {
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(39037);
            categorySet = PaneManagerContextEditor.SaveLine(39041);

            if (lineAvailable == null)
            {
                BuildBitmap(managerInitialized, activeMessage, lastPropStore, childVariable);
            }
            // These fields are set after the optional BuildBitmap call, which also sets them, so
            // the constructor's values are the ones that stick.
            currentName = PaneManagerContextEditor.SaveLine(39045) != 0;

            addressAvailable = PaneManagerContextEditor.SaveLine(39049);
        }

        internal override long CheckAddin
        {
            // The rounded bytes per row times the row count from lockMap.
            get { return (lockMap.ReplaceComponent + PaneManagerContextEditor.SaveLine(38889)) / PaneManagerContextEditor.SaveLine(38893) * lockMap.AttachDrive; }
        }

        public ActivatorStream AttachBitmap
        {
            get
            {
                return childVariable;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(34422));
                }

                childVariable = value;
            }
        }

        internal override void BuildBitmap(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            currentName = PaneManagerContextEditor.SaveLine(38897) != 0;
            childVariable = new ActionLoader();

            // Every row gets the same rounded length, which ViewVector, DetachVector and
            // QuoteComponent recompute with their own lookup constants.
            int bytesInOneLine = (activeMessage + PaneManagerContextEditor.SaveLine(38901)) / PaneManagerContextEditor.SaveLine(38905);

            byte[][] indentationSpaces = new byte[lastPropStore][];

            for (int systemProp = PaneManagerContextEditor.SaveLine(38909); systemProp < lastPropStore; systemProp += PaneManagerContextEditor.SaveLine(38913))
            {
                indentationSpaces[systemProp] = new byte[bytesInOneLine];
            }

            this.lineAvailable = indentationSpaces;

            addressAvailable = PaneManagerContextEditor.SaveLine(38917);
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(38921);

            // lockMap holds the origin and the opposite corner, where the opposite corner is the
            // origin plus the size.
            lockMap = new PartitionAttribute(lineAvailable, managerInitialized, lineAvailable + activeMessage, managerInitialized + lastPropStore);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte lineAvailable, byte managerInitialized, byte activeMessage, byte lastPropStore)
        {
            // The fill byte is one of two lookup constants, chosen by whether the first three
            // arguments are all zero.
            byte value = (byte)(lineAvailable == 0 && activeMessage == 0 && managerInitialized == 0 ? PaneManagerContextEditor.SaveLine(38929) : PaneManagerContextEditor.SaveLine(38925));
            byte[][] outline = TestOutline;

            for (int pageLink = PaneManagerContextEditor.SaveLine(38933); pageLink < outline.Length; pageLink += PaneManagerContextEditor.SaveLine(38941))
            {
                byte[] tableList = outline[pageLink];

                // The step is categorySet, so in each row only the bytes at multiples of
                // categorySet are written.
                for (int controlService = PaneManagerContextEditor.SaveLine(38937); controlService < tableList.Length; controlService += categorySet)
                {
                    tableList[controlService] = value;
                }
            }
        }

        internal override bool ViewVector(int lineAvailable, int managerInitialized)
        {
            byte[][] outline = TestOutline;

            // The row size comes from SelectIcon rather than from the lineAvailable argument, so
            // the requested width has no effect on the result.
            int bytesInOneLine = (SelectIcon + PaneManagerContextEditor.SaveLine(38945)) / PaneManagerContextEditor.SaveLine(38949);

            return outline.Length < managerInitialized
                ? PaneManagerContextEditor.SaveLine(38961) != 0
                : (outline[PaneManagerContextEditor.SaveLine(38953)].Length < bytesInOneLine ? 1 : 0) == PaneManagerContextEditor.SaveLine(38957);
        }

        internal override void DetachVector(Stream lineAvailable)
        {
            byte[][] outline = TestOutline;

            int bytesInOneLine = (SelectIcon + PaneManagerContextEditor.SaveLine(38965)) / PaneManagerContextEditor.SaveLine(38969);

            // Writes the first SaveDevice rows one after another, each cut to the computed row
            // length, with no separators or offsets.
            for (int pageLink = PaneManagerContextEditor.SaveLine(38973); pageLink < SaveDevice; pageLink += PaneManagerContextEditor.SaveLine(38981))
            {
                lineAvailable.Write(outline[pageLink], PaneManagerContextEditor.SaveLine(38977), bytesInOneLine);
            }
        }

        internal override ImageBufferStream CreateStream()
        {
            return new RowImageStream(this);
        }

        internal override void FormatTeltanex(Stream lineAvailable, int[] managerInitialized, int[] activeMessage)
        {
            byte[][] outline = TestOutline;

            for (int pageLink = PaneManagerContextEditor.SaveLine(38985); pageLink < SaveDevice; pageLink += PaneManagerContextEditor.SaveLine(38997))
            {
                // The row's start offset is recorded before encoding, so managerInitialized needs
                // at least SaveDevice entries.
                managerInitialized[pageLink] = (int)lineAvailable.Position;

                MemoryStream file = new MemoryStream(outline[pageLink]);
                // Each row is encoded as its own image, with the width from SelectIcon and a fixed
                // height from the lookup table.
                Group4Encoder directoryList = new Group4Encoder(SelectIcon, PaneManagerContextEditor.SaveLine(38989), file, PaneManagerContextEditor.SaveLine(38993) != 0);
                DirectoryContext tableRow = directoryList.Encode() as DirectoryContext;
                // The length is taken from the encoded result before it is written, not from the
                // change in stream position.
                activeMessage[pageLink] = (int)tableRow.Length;
                tableRow.WriteTo(lineAvailable);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void QuoteComponent(int lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore)
        {
            int bytesInOneLine = (lockMap.ReplaceComponent + PaneManagerContextEditor.SaveLine(39001)) / PaneManagerContextEditor.SaveLine(39005);
            // Copies the first rounded-row-size bytes of the chosen row into the caller's buffer
            // at offset activeMessage.
            Buffer.BlockCopy(TestOutline[lineAvailable], PaneManagerContextEditor.SaveLine(39009), managerInitialized, activeMessage, bytesInOneLine);
        }
    }
}
