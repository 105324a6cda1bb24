/*
 * Holds an image as a byte array with a fixed number of bytes per pixel, plus the rectangle it
 * covers in lockMap. BuildBitmap, reached from every constructor, allocates the array and sets the
 * fields the inherited members read. The methods work in place on each pixel group: filling,
 * replacing groups that pass a byte test, blending with a fixed value, and reordering bytes.
 * DetachRegistry, DetachVector, ClearResource and QuoteComponent copy groups out to a new
 * instance, a stream, a one-byte-per-pixel ImageSet, or a caller's buffer. All offsets, strides
 * and thresholds come from PaneManagerContextEditor.SaveLine.
 */
using System;

namespace MivaFen.Inspector
{
    public class VectorSet : ControlHelper
    {
        public VectorSet(int width, int height)
            : this(PaneManagerContextEditor.SaveLine(35797), PaneManagerContextEditor.SaveLine(35801), width, height)
        {
        }

        public VectorSet()
        {
            // All four position and size values come from the lookup, so the default image size is
            // fixed there.
            BuildBitmap(PaneManagerContextEditor.SaveLine(35805), PaneManagerContextEditor.SaveLine(35809), PaneManagerContextEditor.SaveLine(35813), PaneManagerContextEditor.SaveLine(35817));
        }

        internal VectorSet(int x, int y, int width, int height)
        {
            BuildBitmap(x, y, width, height);
        }

        /// <summary>
        /// Always allocates a fresh zeroed array of width*height times the per-pixel byte count,
        /// dropping any earlier contents. The rectangle runs from (x, y) to (x+width, y+height), so
        /// a 4x3 image at (10, 20) reaches (14, 23). LoadReference is the shown way to swap in
        /// another array.
        /// </summary>
        internal override void BuildBitmap(int x, int y, int width, int height)
        {
            currentName = PaneManagerContextEditor.SaveLine(35337) != 0;
            lineAvailable = new byte[width * height * PaneManagerContextEditor.SaveLine(35341)];
            addressAvailable = PaneManagerContextEditor.SaveLine(35345);
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(35349);
            lockMap = new PartitionAttribute(x, y, x + width, y + height);
        }

        /// <summary>
        /// Gives each of the count entries its own RgbaSurfaceRenderer, and each one is bound back to this
        /// buffer.
        /// </summary>
        internal override void ShowConnection(int count)
        {
            // Replaces any earlier array, so renderers made by a previous call are no longer held
            // here.
            messageCollection = new RgbaSurfaceRenderer[count];
            for (int index = PaneManagerContextEditor.SaveLine(35353); index < count; index += PaneManagerContextEditor.SaveLine(35357))
            {
                messageCollection[index] = new RgbaSurfaceRenderer(this);
            }
        }

        /// <summary>
        /// Builds a small pixel from color: one byte taken unshifted, two taken by shifts and
        /// masks, and any other slots left at zero. That pixel is copied over every group whose
        /// tested byte is above a lookup threshold. Groups at or below the threshold keep their
        /// bytes. The loop runs over SelectIcon*SaveDevice groups, not the array length, so it
        /// assumes the array matches those dimensions.
        /// </summary>
        public override void ChangeDomain(int color)
        {
            byte[] pixel = new byte[PaneManagerContextEditor.SaveLine(35361)];
            pixel[PaneManagerContextEditor.SaveLine(35365)] = (byte)(color & PaneManagerContextEditor.SaveLine(35369));
            pixel[PaneManagerContextEditor.SaveLine(35373)] = (byte)((color >> PaneManagerContextEditor.SaveLine(35377)) & PaneManagerContextEditor.SaveLine(35381));
            pixel[PaneManagerContextEditor.SaveLine(35385)] = (byte)((color >> PaneManagerContextEditor.SaveLine(35389)) & PaneManagerContextEditor.SaveLine(35393));
            for (int index = PaneManagerContextEditor.SaveLine(35397); index < SelectIcon * SaveDevice * PaneManagerContextEditor.SaveLine(35421); index += PaneManagerContextEditor.SaveLine(35417))
            {
                if (lineAvailable[index + PaneManagerContextEditor.SaveLine(35401)] > (uint)PaneManagerContextEditor.SaveLine(35405))
                {
                    Buffer.BlockCopy(pixel, PaneManagerContextEditor.SaveLine(35409), lineAvailable, index, PaneManagerContextEditor.SaveLine(35413));
                }
            }
        }

        /// <summary>
        /// Does nothing unless ExtractStub is set. Groups whose alpha byte is at or above a
        /// threshold are untouched. Below the threshold, one alpha value sets four bytes to a
        /// single fill. Any other alpha blends each channel as (alpha*channel + (K - alpha)*M)
        /// &gt;&gt; S and stores a constant in the alpha slot, with channels returned to the slots
        /// they came from.
        /// </summary>
        public override void CleanComponent()
        {
            if (ExtractStub)
            {
                for (int index = PaneManagerContextEditor.SaveLine(35425); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(35501))
                {
                    byte alpha = lineAvailable[index + PaneManagerContextEditor.SaveLine(35429)];
                    if (alpha < PaneManagerContextEditor.SaveLine(35433))
                    {
                        if (alpha == PaneManagerContextEditor.SaveLine(35437))
                        {
                            byte fill = (byte)PaneManagerContextEditor.SaveLine(35453);
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35449)] = fill;
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35445)] = fill;
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35441)] = fill;
                            lineAvailable[index] = fill;
                        }
                        else
                        {
                            byte first = lineAvailable[index];
                            byte second = lineAvailable[index + PaneManagerContextEditor.SaveLine(35457)];
                            byte third = lineAvailable[index + PaneManagerContextEditor.SaveLine(35461)];
                            int offset = (PaneManagerContextEditor.SaveLine(35465) - alpha) * PaneManagerContextEditor.SaveLine(35469);
                            // Each byte cast keeps only the low eight bits of the shifted result.
                            third = (byte)((alpha * third + offset) >> PaneManagerContextEditor.SaveLine(35473));
                            second = (byte)((alpha * second + offset) >> PaneManagerContextEditor.SaveLine(35477));
                            first = (byte)((alpha * first + offset) >> PaneManagerContextEditor.SaveLine(35481));
                            lineAvailable[index] = first;
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35485)] = second;
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35489)] = third;
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35493)] = (byte)PaneManagerContextEditor.SaveLine(35497);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same threshold, fill and blend as CleanComponent, but also reorders bytes. When
        /// ExtractStub is off it only reorders. Blended groups put the byte read from the third
        /// position into the first slot and the first byte into another lookup slot. Fill groups
        /// hold one value everywhere, so order does not matter for them.
        /// </summary>
        public override void CloneMenuItem()
        {
            if (ExtractStub)
            {
                for (int index = PaneManagerContextEditor.SaveLine(35505); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(35589))
                {
                    byte alpha = lineAvailable[index + PaneManagerContextEditor.SaveLine(35509)];
                    byte fill, first, second, third;
                    if (alpha < PaneManagerContextEditor.SaveLine(35513))
                    {
                        if (alpha == PaneManagerContextEditor.SaveLine(35517))
                        {
                            fill = (byte)PaneManagerContextEditor.SaveLine(35533);
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35529)] = fill;
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35525)] = fill;
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35521)] = fill;
                            lineAvailable[index] = fill;
                        }
                        else
                        {
                            first = lineAvailable[index];
                            second = lineAvailable[index + PaneManagerContextEditor.SaveLine(35537)];
                            third = lineAvailable[index + PaneManagerContextEditor.SaveLine(35541)];
                            int offset = (PaneManagerContextEditor.SaveLine(35545) - alpha) * PaneManagerContextEditor.SaveLine(35549);
                            first = (byte)((alpha * first + offset) >> PaneManagerContextEditor.SaveLine(35553));
                            second = (byte)((alpha * second + offset) >> PaneManagerContextEditor.SaveLine(35557));
                            third = (byte)((alpha * third + offset) >> PaneManagerContextEditor.SaveLine(35561));
                            lineAvailable[index] = third;
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35565)] = second;
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35569)] = first;
                            lineAvailable[index + PaneManagerContextEditor.SaveLine(35573)] = (byte)PaneManagerContextEditor.SaveLine(35577);
                        }
                    }
                    else
                    {
                        // Groups at or above the threshold skip the blend and just exchange two
                        // bytes, with third as the temporary.
                        third = lineAvailable[index];
                        lineAvailable[index] = lineAvailable[index + PaneManagerContextEditor.SaveLine(35581)];
                        lineAvailable[index + PaneManagerContextEditor.SaveLine(35585)] = third;
                    }
                }
            }
            else
            {
                // Without ExtractStub every group gets this two-byte exchange and nothing else.
                for (int index = PaneManagerContextEditor.SaveLine(35593); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(35605))
                {
                    byte first = lineAvailable[index];
                    lineAvailable[index] = lineAvailable[index + PaneManagerContextEditor.SaveLine(35597)];
                    lineAvailable[index + PaneManagerContextEditor.SaveLine(35601)] = first;
                }
            }
        }

        /// <summary>
        /// Works like LineStack's copy but in bytes: the pixel offset, the destination start and
        /// the length are all scaled by the per-pixel size k. With managerInitialized 10,
        /// lineAvailable 5, SelectIcon 100, x 7 and y 12, row 1 starts at ((12-10+1)*100 + 2) * k =
        /// 302k.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int x, int y, int width, int height, bool copyPixels)
        {
            var region = new VectorSet(x, y, width, height);
            if (copyPixels)
            {
                for (int row = PaneManagerContextEditor.SaveLine(35609); row < height; row += PaneManagerContextEditor.SaveLine(35625))
                {
                    Array.Copy(lineAvailable, ((y - lockMap.managerInitialized + row) * SelectIcon + (x - lockMap.lineAvailable)) * PaneManagerContextEditor.SaveLine(35613), region.lineAvailable, row * width * PaneManagerContextEditor.SaveLine(35617), width * PaneManagerContextEditor.SaveLine(35621));
                }
            }
            return region;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte red, byte green, byte blue, byte alpha)
        {
            for (int index = PaneManagerContextEditor.SaveLine(35629); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(35645))
            {
                lineAvailable[index] = red;
                lineAvailable[index + PaneManagerContextEditor.SaveLine(35633)] = green;
                lineAvailable[index + PaneManagerContextEditor.SaveLine(35637)] = blue;
                lineAvailable[index + PaneManagerContextEditor.SaveLine(35641)] = alpha;
            }
        }

        /// <summary>
        /// Writes SaveDevice rows of SelectIcon pixels, one Write per row. source is recomputed
        /// from the row number each time, so the rows must be stored exactly SelectIcon pixels
        /// apart. Within a row each group is reordered into row: one byte comes from source itself
        /// and three from lookup offsets.
        /// </summary>
        internal override void DetachVector(System.IO.Stream stream)
        {
            int source = PaneManagerContextEditor.SaveLine(35649);
            // The same buffer is reused for every row, and its full length is written each time.
            byte[] row = new byte[PaneManagerContextEditor.SaveLine(35653) * SelectIcon];
            for (int line = PaneManagerContextEditor.SaveLine(35657); line < SaveDevice; line += PaneManagerContextEditor.SaveLine(35721))
            {
                source = PaneManagerContextEditor.SaveLine(35661) * line * SelectIcon;
                for (int column = PaneManagerContextEditor.SaveLine(35665); column < SelectIcon; column += PaneManagerContextEditor.SaveLine(35713))
                {
                    row[PaneManagerContextEditor.SaveLine(35669) * column] = lineAvailable[source + PaneManagerContextEditor.SaveLine(35673)];
                    row[PaneManagerContextEditor.SaveLine(35677) * column + PaneManagerContextEditor.SaveLine(35681)] = lineAvailable[source + PaneManagerContextEditor.SaveLine(35685)];
                    row[PaneManagerContextEditor.SaveLine(35689) * column + PaneManagerContextEditor.SaveLine(35693)] = lineAvailable[source];
                    row[PaneManagerContextEditor.SaveLine(35697) * column + PaneManagerContextEditor.SaveLine(35701)] = lineAvailable[source + PaneManagerContextEditor.SaveLine(35705)];
                    source += PaneManagerContextEditor.SaveLine(35709);
                }
                stream.Write(row, PaneManagerContextEditor.SaveLine(35717), row.Length);
            }
        }

        /// <summary>
        /// Builds an ImageSet of the same dimensions and fills its TestOutline with one byte per
        /// source group. With average set, that byte is the sum of three bytes of the group divided
        /// by a lookup divisor, with integer division truncating. Otherwise it copies a single byte
        /// from each group. Three bytes sum to at most 765, so the int addition cannot overflow.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MenuItemTable ClearResource(bool average)
        {
            var result = new ImageSet(AddStub, DetachClient, SelectIcon, SaveDevice);
            if (average)
            {
                for (int index = PaneManagerContextEditor.SaveLine(35725); index < result.TestOutline.Length; index += PaneManagerContextEditor.SaveLine(35753))
                {
                    result.TestOutline[index] = (byte)((lineAvailable[PaneManagerContextEditor.SaveLine(35729) * index] + lineAvailable[PaneManagerContextEditor.SaveLine(35733) * index + PaneManagerContextEditor.SaveLine(35737)] + lineAvailable[PaneManagerContextEditor.SaveLine(35741) * index + PaneManagerContextEditor.SaveLine(35745)]) / PaneManagerContextEditor.SaveLine(35749));
                }
            }
            else
            {
                for (int index = PaneManagerContextEditor.SaveLine(35757); index < result.TestOutline.Length; index += PaneManagerContextEditor.SaveLine(35769))
                {
                    result.TestOutline[index] = lineAvailable[PaneManagerContextEditor.SaveLine(35761) * index + PaneManagerContextEditor.SaveLine(35765)];
                }
            }
            return result;
        }

        /// <summary>
        /// Same test as LineStack's, but the area is scaled by the per-pixel byte count before it
        /// is compared with the array length.
        /// </summary>
        internal override bool ViewVector(int width, int height)
        {
            return (width * height * PaneManagerContextEditor.SaveLine(35773) > lineAvailable.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(35777);
        }

        /// <summary>
        /// The object must be a byte[] or the cast throws. The rectangle is not updated, and
        /// methods that loop over SelectIcon and SaveDevice assume the new array matches it.
        /// </summary>
        internal override void LoadReference(object data)
        {
            lineAvailable = (byte[])data;
        }

        /// <summary>
        /// Copies one row of TestOutline to buffer at offset, then exchanges the byte at each
        /// group's start with the one at a lookup offset. rowSize is lockMap.ReplaceComponent times
        /// the per-pixel size, and buffer must have that many bytes after offset.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void QuoteComponent(int rowIndex, byte[] buffer, int offset, int length)
        {
            int rowSize = lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(35781);
            Buffer.BlockCopy(TestOutline, rowIndex * rowSize, buffer, offset, rowSize);
            for (int index = offset; index < rowSize + offset; index += PaneManagerContextEditor.SaveLine(35793))
            {
                byte temp = buffer[index + PaneManagerContextEditor.SaveLine(35785)];
                buffer[index + PaneManagerContextEditor.SaveLine(35789)] = buffer[index];
                buffer[index] = temp;
            }
        }
    }
}
