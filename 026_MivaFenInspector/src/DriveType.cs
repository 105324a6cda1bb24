/*
 * A concrete surface with three bytes per pixel, storing each row as width * 3 bytes. It provides
 * a fill, a check of whether the buffer is too small, a copy of a region into a four-channel
 * surface with opaque alpha, and row-by-row writers that record where each row lands in a stream.
 * One writer stores rows raw, and the other compresses them through StubService for PNG or
 * EditorStack otherwise.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    public class DriveType : DiskSet<byte>
    {
        public DriveType(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public DriveType()
            : this(0, 0, 0, 0)
        {
        }

        internal DriveType(int width, int height, int stride, int elementsPerPixel)
            : this((byte[][])null, width, height, stride, elementsPerPixel)
        {
        }

        internal DriveType(byte[][] elements, int width, int height, int stride, int elementsPerPixel)
            : base(elements, width, height, stride, elementsPerPixel)
        {
            this.activeManager = ImageResolver.Rgb;
            // Must be set before BuildBitmap, because the row length is width * categorySet.
            this.categorySet = 3;
            // A supplied array is used as it is. Only a null one triggers allocation.
            if (elements == null)
            {
                this.BuildBitmap(width, height, stride, elementsPerPixel);
            }

            this.currentName = true;
            this.addressAvailable = 8;
        }

        internal override void ShowConnection(int length)
        {
            // Replaces the base class's RGBA strip renderers with ToolbarList renderers.
            this.messageCollection = new ToolbarList[length];
            for (int i = 0; i < length; i += 1)
            {
                this.messageCollection[i] = new ToolbarList(this);
            }
        }

        internal override void BuildBitmap(int width, int height, int stride, int elementsPerPixel)
        {
            base.BuildBitmap(width, height, stride, elementsPerPixel);
        }

        public override void ResolveNetwork(byte r, byte g, byte b, byte a)
        {
            // Alpha is ignored because pixels have only three bytes. Every element of every row is
            // filled, whatever the partition says.
            var elements = this.TestOutline;
            for (int i = 0; i < elements.Length; i += 1)
            {
                var data = elements[i];
                for (int j = 0; j < data.Length; j += 3)
                {
                    data[j] = r;
                    data[j + 1] = g;
                    data[j + 2] = b;
                }
            }
        }

        internal override void RemoveGroup()
        {
        }

        internal override bool ViewVector(int width, int height)
        {
            var elements = this.TestOutline;
            // True when the buffer is too small: fewer rows than height, or a first row shorter
            // than width * 3. A 10x5 buffer has rows of 30, so ViewVector(11, 5) gives 30 < 33,
            // which is true. Only the first row's length is checked.
            return elements.Length < height || elements[0].Length < width * this.categorySet;
        }

        public override FormAttribute DetachRegistry(int x, int y, int width, int height, bool deepCopy)
        {
            // Without deepCopy, otherElements is never written here.
            var other = new ToolboxManager<byte>(x, y, width, height);
            if (deepCopy)
            {
                var index = 0;
                var ind = 0;
                var elements = this.TestOutline;
                var otherElements = other.TestOutline;
                for (int i = 0; i < height; i += 1)
                {
                    for (int j = 0; j < width; j += 1)
                    {
                        // Converts from 3 to 4 bytes per pixel. For j = 2 and x = 5, the source
                        // index is 21 and the target index is 8.
                        ind = 3 * (j + x);
                        index = 4 * j;
                        otherElements[i][index + 0] = elements[i + y][ind + 0];
                        otherElements[i][index + 1] = elements[i + y][ind + 1];
                        otherElements[i][index + 2] = elements[i + y][ind + 2];

                        otherElements[i][index + 3] = 255;
                    }
                }
            }

            return other;
        }

        internal override void FormatTeltanex(Stream stream, int[] bufferOffsets, int[] bufferSizes)
        {
            // Each row is ReplaceComponent * 3 bytes, and AttachDrive rows are written. Both
            // arrays need at least that many entries.
            var bufferSize = this.lockMap.ReplaceComponent * 3;
            var numBuf = this.lockMap.AttachDrive;
            var elements = this.TestOutline;
            for (int i = 0; i < numBuf; i += 1)
            {
                // Records where each row starts, so the rows can later be found by offset and
                // size.
                bufferOffsets[i] = (int)stream.Position;
                stream.Write(elements[i], 0, bufferSize);
                bufferSizes[i] = bufferSize;
            }
        }

        internal override void IncreaseDockingPane(Stream stream, LineInfo format, int[] ruleOffsets, int[] ruleNumPixels)
        {
            var numBuf = this.lockMap.AttachDrive;
            var elements = this.TestOutline;
            if (format == LineInfo.PNG)
            {
                for (int i = 0; i < numBuf; i += 1)
                {
                    ruleOffsets[i] = (int)stream.Position;
                    var ms = new MemoryStream(elements[i]);
                    long time = StubService.DisposeMethod(ms, stream);
                    // Moves the stream position to the start offset plus the returned count,
                    // instead of relying on where the call left it.
                    stream.Position = ruleOffsets[i] + time;
                    ruleNumPixels[i] = (int)time;
                }
            }
            else
            {
                for (int i = 0; i < numBuf; i += 1)
                {
                    ruleOffsets[i] = (int)stream.Position;
                    var ms = new MemoryStream(elements[i]);
                    var ds = new EditorStack(new AddinHelper());
                    ds.ReduceDialog(ms, stream);
                    // Here the stored size is measured from how far the stream moved.
                    ruleNumPixels[i] = (int)(stream.Position - ruleOffsets[i]);
                }
            }
        }

        public override void QuoteComponent(int index, byte[] buffer, int offset, int count)
        {
            var elements = this.TestOutline;
            // The copy length always comes from the partition width times 3.
            Buffer.BlockCopy(elements[index], 0, buffer, offset, this.lockMap.ReplaceComponent * 3);
        }
    }
}
