/*
 * Keeps an image as one flat byte array (lineAvailable) with a fixed byte count per pixel, plus a
 * bounds object (lockMap) built from an origin and a size. BuildBitmap sets up both, and every
 * constructor path reaches it, either directly or by chaining to the internal constructor. The
 * other members work on that state: DetachRegistry crops into a QueueInvoker, ResolveNetwork fills
 * with a colour, ViewVector and LoadReference check or replace the buffer, and DetachVector writes
 * it to a stream. FormatTeltanex, IncreaseDockingPane and QuoteComponent read TestOutline and take
 * their sizes from lockMap.
 */
using System;

namespace MivaFen.Inspector
{
    public class ProjectStack : ControlHelper
    {
        /// <summary>
        /// Chains to the internal constructor with an origin taken from constants, so the buffer
        /// exists before currentName is set from another constant.
        /// </summary>
        public ProjectStack(Int32 width, Int32 height) : this(PaneManagerContextEditor.SaveLine(41285), PaneManagerContextEditor.SaveLine(41289), width, height)
        {
            currentName = PaneManagerContextEditor.SaveLine(41293) != 0;
        }        

        public ProjectStack() : base()
        {
            // Unlike the sized constructors, this one takes both the origin and the size from
            // constants.
            BuildBitmap(PaneManagerContextEditor.SaveLine(41297), PaneManagerContextEditor.SaveLine(41301), PaneManagerContextEditor.SaveLine(41305), PaneManagerContextEditor.SaveLine(41309));
        }

        internal ProjectStack(Int32 x, Int32 y, Int32 width, Int32 height) : base()
        {
            BuildBitmap(x, y, width, height);
        }

        internal override void BuildBitmap(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            // The buffer holds width*height pixels times a fixed per-pixel byte count, so a 3x2
            // image gets six times that count. Calling this again replaces the array, and earlier
            // pixels are lost.
            lineAvailable = new Byte[width * height * PaneManagerContextEditor.SaveLine(41153)];
            addressAvailable = PaneManagerContextEditor.SaveLine(41157);
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(41161);
            // Bounds are stored as x, y, x+width, y+height: origin (5,7) with size 10x4 gives
            // (5,7,15,11).
            lockMap = new PartitionAttribute(x, y, (x + width), (y + height));
        }

        internal override void ShowConnection(Int32 height)
        {
            // Allocates height slots and fills the slots the loop reaches with ControlInvoker
            // objects that each hold a reference to this instance.
            messageCollection = new ControlInvoker[height];
            for (Int32 y = PaneManagerContextEditor.SaveLine(41165); y < height; y += PaneManagerContextEditor.SaveLine(41169))
            {
                messageCollection[y] = new ControlInvoker(this);
            }
        }       

        internal override Int32 LoadCommand()
        {
            // The result is the product of lockMap's AttachDrive, its ReplaceComponent and a
            // per-pixel factor.
            return lockMap.AttachDrive * lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(41173);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(Int32 x, Int32 y, Int32 width, Int32 height, Boolean copyPixels)
        {
            // The result is sized to the requested region. Without copyPixels, its pixels stay as
            // QueueInvoker creates them.
            QueueInvoker result = new QueueInvoker(x, y, width, height);

            if (copyPixels)
            {
                Int32 resultIndex = PaneManagerContextEditor.SaveLine(41177), imageIndex = PaneManagerContextEditor.SaveLine(41181);
                for (Int32 resultY = PaneManagerContextEditor.SaveLine(41185); resultY < height; resultY += PaneManagerContextEditor.SaveLine(41229))
                {
                    for (Int32 resultX = PaneManagerContextEditor.SaveLine(41189); resultX < width; resultX += PaneManagerContextEditor.SaveLine(41225))
                    {
                        // The source offset uses the full row width SelectIcon plus the region
                        // offset, and the destination uses the region width. With a region at
                        // (2,1) in a 10-pixel-wide image, result pixel (0,0) comes from source
                        // pixel 1*10+2 = 12, times the per-pixel factor.
                        imageIndex = PaneManagerContextEditor.SaveLine(41193) * ((resultY + y) * SelectIcon + (resultX + x));
                        resultIndex = PaneManagerContextEditor.SaveLine(41197) * (resultY * width + resultX);
                        // Three channel bytes are copied from the source, and the fourth
                        // destination byte gets a constant instead.
                        result.TestOutline[resultIndex] = lineAvailable[imageIndex];
                        result.TestOutline[resultIndex + PaneManagerContextEditor.SaveLine(41201)] = lineAvailable[imageIndex + PaneManagerContextEditor.SaveLine(41205)];
                        result.TestOutline[resultIndex + PaneManagerContextEditor.SaveLine(41209)] = lineAvailable[imageIndex + PaneManagerContextEditor.SaveLine(41213)];
                        result.TestOutline[resultIndex + PaneManagerContextEditor.SaveLine(41217)] = (Byte)PaneManagerContextEditor.SaveLine(41221);
                    }
                }
            }

            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ResolveNetwork(Byte byte1, Byte byte2, Byte byte3, Byte byte4)
        {
            // Steps through the buffer one pixel group at a time and writes the first three
            // arguments into each group. Bytes of a group that are not written here keep their
            // values.
            for (Int32 index = PaneManagerContextEditor.SaveLine(41233); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(41245))
            {
                lineAvailable[index] = byte1;
                lineAvailable[index + PaneManagerContextEditor.SaveLine(41237)] = byte2;
                lineAvailable[index + PaneManagerContextEditor.SaveLine(41241)] = byte3;
            }
        }        

        internal override void DetachVector(System.IO.Stream image)
        {
            // Writes SelectIcon*SaveDevice pixels' worth of bytes from a fixed offset, which
            // advances the stream position by that count.
            image.Write(lineAvailable, PaneManagerContextEditor.SaveLine(41249), SelectIcon * SaveDevice * PaneManagerContextEditor.SaveLine(41253));
        }

        internal override Boolean ViewVector(Int32 width, Int32 height)
        {
            // True when width*height pixels at the per-pixel factor need more bytes than
            // lineAvailable holds. A buffer of exactly the needed size returns false.
            return width * height * PaneManagerContextEditor.SaveLine(41257) > lineAvailable.Length;
        }

        internal override void LoadReference(object pixelDataObject)
        {
            // The caller's array becomes the buffer itself, with no copy. Null is accepted, and
            // any object that is not a Byte[] throws InvalidCastException.
            lineAvailable = (Byte[])pixelDataObject;
        }

        internal override void FormatTeltanex(System.IO.Stream image, int[] pictureAddresses, int[] pictureSizes)
        {
            // Writes AttachDrive rows of ReplaceComponent pixels as a single block from the start
            // of TestOutline.
            Int32 length = lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(41265);
            Int32 count = lockMap.AttachDrive;
            Byte[] pictureArray = TestOutline;
            image.Write(pictureArray, PaneManagerContextEditor.SaveLine(41269), length * count);
        }

        internal override void IncreaseDockingPane(System.IO.Stream image, LineInfo imageAttributesMode, int[] pictureAddresses, int[] pictureSizes)
        {
            Byte[] pictureArray = TestOutline;

            if (imageAttributesMode == LineInfo.None)
            {
                // The start position is saved so the stream can be placed just after the byte
                // count DisposeMethod reports, whatever position the call leaves behind.
                Int64 pictureAddres = image.Position;
                System.IO.MemoryStream picture = new System.IO.MemoryStream(pictureArray);
                Int64 bytesWritten = StubService.DisposeMethod(picture, image);
                image.Position = pictureAddres + bytesWritten;
            }
            else
            {
                // Any mode other than None goes through EditorStack.ReduceDialog with a fresh
                // AddinHelper, which reads the whole TestOutline array.
                System.IO.MemoryStream Stream = new System.IO.MemoryStream(pictureArray);

                EditorStack picturaeAttributes = new EditorStack(new AddinHelper());
                picturaeAttributes.ReduceDialog(Stream, image);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void QuoteComponent(int x, Byte[] data, Int32 index, Int32 length)
        {
            Byte[] imagePixelData = TestOutline;

            // One row is ReplaceComponent pixels times the per-pixel byte count, and row x starts
            // at x times that. For example, with 8-byte rows, x=3 copies bytes 24 to 31 into data
            // starting at index.
            Int32 indexCount = lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(41281);

            Buffer.BlockCopy(imagePixelData, x * indexCount, data, index, indexCount);
        }
    }
}
