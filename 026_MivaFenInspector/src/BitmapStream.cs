/*
 * Keeps a packed image in one flat byte array rather than in separate rows. Each row takes a
 * rounded byte count worked out from the width, and the rows lie one after another. BuildBitmap
 * allocates that array, sets a default ActivatorStream and records the rectangle in lockMap. The
 * other members fill, write, encode, copy rows out of or replace that array, and CheckAddin
 * reports its expected size.
 */
using System;
using System.Drawing.Imaging;
using System.IO;

namespace MivaFen.Inspector
{
    public class BitmapStream : ControlHelper
    {
        /// <summary>
        /// Backs AttachBitmap; BuildBitmap sets it to a new ActionLoader, and the setter refuses
        /// null.
        /// </summary>
        private ActivatorStream childVariable;

        public BitmapStream(int lineAvailable, int managerInitialized)
            : this(PaneManagerContextEditor.SaveLine(38865), PaneManagerContextEditor.SaveLine(38869), lineAvailable, managerInitialized)
        {
        }

        /// <summary>
        /// Calls BuildBitmap directly, with all four values from the lookup table, instead of
        /// chaining to another constructor.
        /// </summary>
        public BitmapStream()
        {
            BuildBitmap(PaneManagerContextEditor.SaveLine(38873), PaneManagerContextEditor.SaveLine(38877), PaneManagerContextEditor.SaveLine(38881), PaneManagerContextEditor.SaveLine(38885));
        }

        internal BitmapStream(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            BuildBitmap(lineAvailable, managerInitialized, activeMessage, lastPropStore);
        }

        internal override long CheckAddin
        {
            // Uses the same rounded row size as the allocation in BuildBitmap, multiplied by the
            // height, so it matches the buffer length until LoadReference swaps the buffer.
            get { return (lockMap.ReplaceComponent + PaneManagerContextEditor.SaveLine(38789)) / PaneManagerContextEditor.SaveLine(38793) * lockMap.AttachDrive; }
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
            currentName = PaneManagerContextEditor.SaveLine(38797) != 0;
            childVariable = new ActionLoader();

            // The buffer length is the rounded bytes per row times the row count, and
            // QuoteComponent relies on that layout when it works out row offsets.
            this.lineAvailable = new byte[(activeMessage + PaneManagerContextEditor.SaveLine(38801)) / PaneManagerContextEditor.SaveLine(38805) * lastPropStore];

            addressAvailable = PaneManagerContextEditor.SaveLine(38809);
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(38813);

            // The rectangle is stored as two corners: an origin of 2,3 with a size of 10 by 5
            // gives 2,3,12,8.
            lockMap = new PartitionAttribute(lineAvailable, managerInitialized, lineAvailable + activeMessage, managerInitialized + lastPropStore);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte lineAvailable, byte managerInitialized, byte activeMessage, byte lastPropStore)
        {
            // The fill byte is one of two lookup constants, chosen by whether the first three
            // arguments are all zero; every byte in the buffer gets it.
            byte value = (byte)(lineAvailable == 0 && activeMessage == 0 && managerInitialized == 0 ? PaneManagerContextEditor.SaveLine(38821) : PaneManagerContextEditor.SaveLine(38817));

            for (int systemProp = PaneManagerContextEditor.SaveLine(38825); systemProp < this.lineAvailable.Length; systemProp += PaneManagerContextEditor.SaveLine(38829))
            {
                this.lineAvailable[systemProp] = value;
            }
        }

        internal override void DetachVector(Stream lineAvailable)
        {
            // Writes the whole buffer in a single call, with no per-row offsets.
            lineAvailable.Write(this.lineAvailable, PaneManagerContextEditor.SaveLine(38833), this.lineAvailable.Length);
        }

        internal override ImageBufferStream CreateStream()
        {
            return new FlatImageStream(this);
        }

        internal override bool ViewVector(int lineAvailable, int managerInitialized)
        {
            // Compares the size the requested width and height would need with the current buffer
            // length.
            return ((lineAvailable + PaneManagerContextEditor.SaveLine(38837)) / PaneManagerContextEditor.SaveLine(38841) * managerInitialized > this.lineAvailable.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(38845);
        }

        internal override void LoadReference(object lineAvailable)
        {
            // Replaces the buffer without changing lockMap. The cast throws InvalidCastException
            // if the object is not a byte[].
            this.lineAvailable = (byte[])lineAvailable;
        }

        internal override int LoadCommand()
        {
            return PaneManagerContextEditor.SaveLine(38849);
        }

        internal override void FormatTeltanex(Stream lineAvailable, int[] managerInitialized, int[] activeMessage)
        {
            byte[] file = TestOutline;

            MemoryStream pending = new MemoryStream(file);

            // The whole buffer is encoded as one image using lockMap's width and height.
            Group4Encoder directoryList = new Group4Encoder(lockMap.ReplaceComponent, lockMap.AttachDrive, pending, PaneManagerContextEditor.SaveLine(38853) != 0);
            TeltanexManager tableRow = directoryList.Encode();
            tableRow.WriteTo(lineAvailable);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void QuoteComponent(int lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore)
        {
            int bytesInOneLine = (lockMap.ReplaceComponent + PaneManagerContextEditor.SaveLine(38857)) / PaneManagerContextEditor.SaveLine(38861);
            // The row offset is the row index times the rounded row size, which matches the
            // packing set up by BuildBitmap.
            Buffer.BlockCopy(TestOutline, lineAvailable * bytesInOneLine, managerInitialized, activeMessage, bytesInOneLine);
        }
    }
}
