/*
 * Holds an image as one packed int per pixel in lineAvailable, with lockMap recording the
 * rectangle the pixels cover. Every constructor ends in TestSelection, which either adopts a
 * caller's array or allocates width*height ints, then sets the fields the inherited members read.
 * SelectProcess rewrites the packed values in place. DetachRegistry copies sub-rectangles into new
 * instances, measured from lockMap's origin. DetachVector and QuoteComponent turn pixels into
 * bytes for a stream or a caller's buffer, with all shifts, masks and sizes taken from
 * PaneManagerContextEditor.SaveLine.
 */
using System;
using System.Linq;

namespace MivaFen.Inspector
{
    internal class LineStack : ControlSerializer
    {
        internal LineStack(int width, int height)
            : this(PaneManagerContextEditor.SaveLine(36133), PaneManagerContextEditor.SaveLine(36137), width, height)
        {
        }

        internal LineStack()
        {
            BuildBitmap(PaneManagerContextEditor.SaveLine(36141), PaneManagerContextEditor.SaveLine(36145), PaneManagerContextEditor.SaveLine(36149), PaneManagerContextEditor.SaveLine(36153));
        }

        internal LineStack(int x, int y, int width, int height)
        {
            BuildBitmap(x, y, width, height);
        }

        /// <summary>
        /// The caller's array is kept by reference, not copied, and its length is not checked
        /// against width*height here.
        /// </summary>
        internal LineStack(int[] pixels, int x, int y, int width, int height)
        {
            TestSelection(pixels, x, y, width, height);
        }

        /// <summary>
        /// Passing null makes TestSelection allocate a new zeroed array sized to the rectangle.
        /// </summary>
        internal override void BuildBitmap(int x, int y, int width, int height)
        {
            TestSelection(null, x, y, width, height);
        }

        /// <summary>
        /// Shared initializer for every constructor. lockMap runs from the origin to the corner
        /// x+width, y+height, so a 4x3 image at (10, 20) gives the corner (14, 23).
        /// </summary>
        internal void TestSelection(int[] pixels, int x, int y, int width, int height)
        {
            currentName = PaneManagerContextEditor.SaveLine(35821) != 0;
            lineAvailable = pixels;
            if (pixels == null)
            {
                lineAvailable = new int[width * height];
            }
            addressAvailable = PaneManagerContextEditor.SaveLine(35825);
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(35829);
            lockMap = new PartitionAttribute(x, y, x + width, y + height);
        }

        /// <summary>
        /// Rewrites every packed value in place, by one of two conversions chosen by ExtractStub.
        /// Both unpack four bytes with the lookup's shifts and masks and repack them with a second
        /// set of shifts, so the output layout comes from that second set.
        /// </summary>
        internal override void SelectProcess()
        {
            int index;
            byte first, second, third, alpha;
            if (ExtractStub)
            {
                index = PaneManagerContextEditor.SaveLine(35833);
                for (; index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(35909))
                {
                    first = (byte)((lineAvailable[index] >> PaneManagerContextEditor.SaveLine(35837)) & PaneManagerContextEditor.SaveLine(35841));
                    second = (byte)((lineAvailable[index] >> PaneManagerContextEditor.SaveLine(35845)) & PaneManagerContextEditor.SaveLine(35849));
                    third = (byte)(lineAvailable[index] & PaneManagerContextEditor.SaveLine(35853));
                    // No mask is needed here: the byte cast keeps only the low eight bits of the
                    // shifted int.
                    alpha = (byte)(lineAvailable[index] >> PaneManagerContextEditor.SaveLine(35857));
                    if (alpha < PaneManagerContextEditor.SaveLine(35861))
                    {
                        if (alpha == PaneManagerContextEditor.SaveLine(35865))
                        {
                            int fill = PaneManagerContextEditor.SaveLine(35869);
                            third = (byte)fill;
                            second = (byte)fill;
                            first = (byte)fill;
                        }
                        else
                        {
                            // Blend: each channel becomes (alpha*channel + (K - alpha)*M) >> S,
                            // with K, M and S from the lookup. This weights the channel by alpha
                            // and a fixed value by its complement. One alpha value skips the blend
                            // above and takes a single fill instead.
                            int offset = (PaneManagerContextEditor.SaveLine(35873) - alpha) * PaneManagerContextEditor.SaveLine(35877);
                            first = (byte)((alpha * first + offset) >> PaneManagerContextEditor.SaveLine(35881));
                            second = (byte)((alpha * second + offset) >> PaneManagerContextEditor.SaveLine(35885));
                            third = (byte)((alpha * third + offset) >> PaneManagerContextEditor.SaveLine(35889));
                        }
                    }
                    // The parts are added, not ORed, so the shifts must put them in separate bit
                    // ranges or they carry into each other. The alpha byte is replaced by a
                    // constant here.
                    lineAvailable[index] = (third << PaneManagerContextEditor.SaveLine(35893)) + (second << PaneManagerContextEditor.SaveLine(35897)) + (first << PaneManagerContextEditor.SaveLine(35901)) + PaneManagerContextEditor.SaveLine(35905);
                }
            }
            else
            {
                // This conversion only reorders and does no blending. The alpha byte is added back
                // unshifted, as the lowest part.
                for (int position = PaneManagerContextEditor.SaveLine(35913); position < lineAvailable.Length; position += PaneManagerContextEditor.SaveLine(35957))
                {
                    alpha = (byte)((lineAvailable[position] >> PaneManagerContextEditor.SaveLine(35917)) & PaneManagerContextEditor.SaveLine(35921));
                    first = (byte)((lineAvailable[position] >> PaneManagerContextEditor.SaveLine(35925)) & PaneManagerContextEditor.SaveLine(35929));
                    second = (byte)((lineAvailable[position] >> PaneManagerContextEditor.SaveLine(35933)) & PaneManagerContextEditor.SaveLine(35937));
                    third = (byte)(lineAvailable[position] & PaneManagerContextEditor.SaveLine(35941));
                    lineAvailable[position] = (third << PaneManagerContextEditor.SaveLine(35945)) + (second << PaneManagerContextEditor.SaveLine(35949)) + (first << PaneManagerContextEditor.SaveLine(35953)) + alpha;
                }
            }
        }

        /// <summary>
        /// Copies rows using lockMap's stored origin and SelectIcon as the row stride. With
        /// managerInitialized 10, lineAvailable 5, SelectIcon 100, x 7 and y 12, row 0 starts at
        /// (12-10)*100 + (7-5) = 202. A rectangle reaching outside this buffer makes Array.Copy
        /// throw.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int x, int y, int width, int height, bool copyPixels)
        {
            var region = new LineStack(x, y, width, height);
            if (copyPixels)
            {
                for (int row = PaneManagerContextEditor.SaveLine(35961); row < height; row += PaneManagerContextEditor.SaveLine(35965))
                {
                    Array.Copy(lineAvailable, (y - lockMap.managerInitialized + row) * SelectIcon + (x - lockMap.lineAvailable), region.lineAvailable, row * width, width);
                }
            }
            return region;
        }

        /// <summary>
        /// Packs the four bytes once and stores the same int in every element, so the whole image
        /// becomes one colour.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte red, byte green, byte blue, byte alpha)
        {
            int color = (alpha << PaneManagerContextEditor.SaveLine(35969)) + (red << PaneManagerContextEditor.SaveLine(35973)) + (green << PaneManagerContextEditor.SaveLine(35977)) + blue;
            for (int index = PaneManagerContextEditor.SaveLine(35981); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(35985))
            {
                lineAvailable[index] = color;
            }
        }

        /// <summary>
        /// Streams pixels in chunks of at most a lookup limit. Each pixel is split into four bytes
        /// in buffer, and the chunk goes out in one Write. The next chunk is the smaller of the
        /// limit and what remains, so 10 pixels with a limit of 4 would go out as 4, 4 and 2.
        /// buffer must hold a full chunk's bytes.
        /// </summary>
        internal override void DetachVector(System.IO.Stream stream)
        {
            int chunk = Math.Min(PaneManagerContextEditor.SaveLine(35989), lineAvailable.Length);
            int remaining = lineAvailable.Length;
            int source = PaneManagerContextEditor.SaveLine(35993);
            int count = PaneManagerContextEditor.SaveLine(35997);
            byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(36001)];
            while (remaining > PaneManagerContextEditor.SaveLine(36093))
            {
                // count restarts for each chunk because it indexes buffer, while source keeps
                // advancing through the pixels.
                count = PaneManagerContextEditor.SaveLine(36005);
                for (int index = PaneManagerContextEditor.SaveLine(36009); index < chunk; index += PaneManagerContextEditor.SaveLine(36077))
                {
                    buffer[PaneManagerContextEditor.SaveLine(36013) * count] = (byte)((lineAvailable[source] >> PaneManagerContextEditor.SaveLine(36017)) & PaneManagerContextEditor.SaveLine(36021));
                    buffer[PaneManagerContextEditor.SaveLine(36025) * count + PaneManagerContextEditor.SaveLine(36029)] = (byte)((lineAvailable[source] >> PaneManagerContextEditor.SaveLine(36033)) & PaneManagerContextEditor.SaveLine(36037));
                    buffer[PaneManagerContextEditor.SaveLine(36041) * count + PaneManagerContextEditor.SaveLine(36045)] = (byte)((lineAvailable[source] >> PaneManagerContextEditor.SaveLine(36049)) & PaneManagerContextEditor.SaveLine(36053));
                    buffer[PaneManagerContextEditor.SaveLine(36057) * count + PaneManagerContextEditor.SaveLine(36061)] = (byte)(lineAvailable[source] & PaneManagerContextEditor.SaveLine(36065));
                    source += PaneManagerContextEditor.SaveLine(36069);
                    count += PaneManagerContextEditor.SaveLine(36073);
                }
                stream.Write(buffer, PaneManagerContextEditor.SaveLine(36081), count * PaneManagerContextEditor.SaveLine(36085));
                remaining -= chunk;
                chunk = Math.Min(PaneManagerContextEditor.SaveLine(36089), remaining);
            }
        }

        /// <summary>
        /// The lookup value decides whether "fits" or "too large" yields true. width*height is
        /// unchecked int arithmetic.
        /// </summary>
        internal override bool ViewVector(int width, int height)
        {
            return (width * height > lineAvailable.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(36097);
        }

        /// <summary>
        /// The object must be an int[] or the cast throws. lockMap is left as it was.
        /// </summary>
        internal override void LoadReference(object data)
        {
            lineAvailable = (int[])data;
        }

        /// <summary>
        /// Copies one row of TestOutline to buffer at offset, then rotates bytes within each group:
        /// the first byte is saved, slots are refilled from lookup offsets, and the saved byte
        /// lands at a fourth offset. rowSize is in bytes, as Buffer.BlockCopy counts.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void QuoteComponent(int rowIndex, byte[] buffer, int offset, int length)
        {
            int rowSize = lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(36101);
            Buffer.BlockCopy(TestOutline, rowIndex * rowSize, buffer, offset, rowSize);
            for (int index = offset; index < rowSize + offset; index += PaneManagerContextEditor.SaveLine(36129))
            {
                byte temp = buffer[index];
                buffer[index] = buffer[index + PaneManagerContextEditor.SaveLine(36105)];
                buffer[index + PaneManagerContextEditor.SaveLine(36109)] = buffer[index + PaneManagerContextEditor.SaveLine(36113)];
                buffer[index + PaneManagerContextEditor.SaveLine(36117)] = buffer[index + PaneManagerContextEditor.SaveLine(36121)];
                buffer[index + PaneManagerContextEditor.SaveLine(36125)] = temp;
            }
        }
    }
}
