/*
 * Holds a rectangular image region as a flat byte array split into fixed-size pixel groups, and
 * edits, copies and writes that array. Every constructor ends in BuildBitmap, which allocates the
 * array and records the region's corners in lockMap. The other methods walk the same shared array
 * group by group: they reorder bytes and scale colour by alpha, fill it with one colour, copy a
 * sub-rectangle into a new instance, or stream rows out with their bytes reordered. LoadReference
 * swaps in a whole new array, and later calls work on that array.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    internal class BitmapType : ControlHelper
    {
        /// <summary>
        /// Chains to the four-argument constructor with a fixed origin, so only the size comes from
        /// the caller.
        /// </summary>
        internal BitmapType(int width, int height) : this(PaneManagerContextEditor.SaveLine(34941), PaneManagerContextEditor.SaveLine(34945), width, height) { }

        internal BitmapType()
        {
            // Origin and size both come from fixed values here, not from arguments.
            BuildBitmap(PaneManagerContextEditor.SaveLine(34949), PaneManagerContextEditor.SaveLine(34953), PaneManagerContextEditor.SaveLine(34957), PaneManagerContextEditor.SaveLine(34961));
        }

        internal BitmapType(int x, int y, int width, int height)
        {
            BuildBitmap(x, y, width, height);
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void BuildBitmap(int x, int y, int width, int height)
        {
            // Runs from every constructor. The array holds width * height groups of a fixed
            // per-pixel size, so width 3 and height 2 give six groups. A negative product makes
            // the allocation throw OverflowException.
            currentName = PaneManagerContextEditor.SaveLine(34649) != 0;
            this.lineAvailable = new byte[width * height * PaneManagerContextEditor.SaveLine(34653)];
            addressAvailable = PaneManagerContextEditor.SaveLine(34657);
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(34661);
            // The region is kept as start and end corners, so x 5, y 2, width 3 and height 4 build
            // a PartitionAttribute from (5, 2, 8, 6).
            lockMap = new PartitionAttribute(x, y, x + width, y + height);
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void ShowConnection(int count)
        {
            // Replaces any earlier collection with a new array of count slots. The slots the loop
            // visits each get a renderer bound to this bitmap.
            messageCollection = new RgbaSurfaceRenderer[count];

            for (int index = PaneManagerContextEditor.SaveLine(34665); index < count; index += PaneManagerContextEditor.SaveLine(34669))
            {
                messageCollection[index] = new RgbaSurfaceRenderer(this);
            }
        }

        public override void CloneMenuItem()
        {
            // Makes two passes over the shared array. The first walks it in pixel groups and
            // rearranges the bytes inside each group. temp holds one byte while the others move,
            // then that byte lands in the group's first position.
            int index = PaneManagerContextEditor.SaveLine(34673);
            byte temp;

            for (; index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(34701))
            {
                temp = lineAvailable[index + PaneManagerContextEditor.SaveLine(34677)];
                lineAvailable[index + PaneManagerContextEditor.SaveLine(34681)] = lineAvailable[index + PaneManagerContextEditor.SaveLine(34685)];
                lineAvailable[index + PaneManagerContextEditor.SaveLine(34689)] = lineAvailable[index + PaneManagerContextEditor.SaveLine(34693)];
                lineAvailable[index + PaneManagerContextEditor.SaveLine(34697)] = lineAvailable[index];
                lineAvailable[index] = temp;
            }

            // The second pass runs only when ExtractStub is set. It reads each group's byte at
            // offset as alpha and leaves groups whose alpha is at or above a fixed limit
            // untouched.
            if (ExtractStub)
            {
                for (int offset = PaneManagerContextEditor.SaveLine(34705); offset < lineAvailable.Length; offset += PaneManagerContextEditor.SaveLine(34781))
                {
                    byte alpha = lineAvailable[offset];

                    if (alpha < PaneManagerContextEditor.SaveLine(34709))
                    {
                        // One alpha value takes this branch, which writes a single fixed value
                        // into all four bytes of the group instead of scaling them.
                        if (alpha == PaneManagerContextEditor.SaveLine(34713))
                        {
                            lineAvailable[offset + PaneManagerContextEditor.SaveLine(34717)] = lineAvailable[offset + PaneManagerContextEditor.SaveLine(34721)] = lineAvailable[offset + PaneManagerContextEditor.SaveLine(34725)] = lineAvailable[offset] = (byte)PaneManagerContextEditor.SaveLine(34729);
                        }
                        else
                        {
                            byte first = lineAvailable[offset + PaneManagerContextEditor.SaveLine(34733)];
                            byte second = lineAvailable[offset + PaneManagerContextEditor.SaveLine(34737)];
                            temp = lineAvailable[offset + PaneManagerContextEditor.SaveLine(34741)];

                            // rounding depends only on alpha, so the three colour bytes in a group
                            // get the same bias. Each byte becomes (alpha * byte + rounding)
                            // shifted right by a fixed amount.
                            int rounding = (PaneManagerContextEditor.SaveLine(34745) - alpha) * PaneManagerContextEditor.SaveLine(34749);

                            first = (byte)((alpha * first + rounding) >> PaneManagerContextEditor.SaveLine(34753));
                            second = (byte)((alpha * second + rounding) >> PaneManagerContextEditor.SaveLine(34757));
                            temp = (byte)((alpha * temp + rounding) >> PaneManagerContextEditor.SaveLine(34761));

                            // The alpha byte is overwritten after scaling, so a later call reads
                            // the new value rather than the original alpha.
                            lineAvailable[offset] = (byte)PaneManagerContextEditor.SaveLine(34765);
                            lineAvailable[offset + PaneManagerContextEditor.SaveLine(34769)] = first;
                            lineAvailable[offset + PaneManagerContextEditor.SaveLine(34773)] = second;
                            lineAvailable[offset + PaneManagerContextEditor.SaveLine(34777)] = temp;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int x, int y, int width, int height, bool copyData)
        {
            // The result owns a new array sized from width and height. Without copyData it is
            // returned with every byte zero.
            BitmapType result = new BitmapType(x, y, width, height);

            if (copyData)
            {
                for (int row = PaneManagerContextEditor.SaveLine(34785); row < height; row += PaneManagerContextEditor.SaveLine(34801))
                {
                    // Each source row start is made relative to this region's stored corner
                    // fields, with the row stride set by SelectIcon. For example, y offset 2, row
                    // 1, SelectIcon 10 and x offset 3 give pixel (2 + 1) * 10 + 3 = 33, which is
                    // then scaled by the group size. An area that reaches outside the array makes
                    // Array.Copy throw.
                    Array.Copy(lineAvailable, ((y - lockMap.managerInitialized + row) * SelectIcon + (x - lockMap.lineAvailable)) * PaneManagerContextEditor.SaveLine(34789), result.lineAvailable, row * width * PaneManagerContextEditor.SaveLine(34793), width * PaneManagerContextEditor.SaveLine(34797));
                }
            }

            return result;
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte red, byte green, byte blue, byte alpha)
        {
            // Every group the loop visits gets the same four bytes, written red, green, blue,
            // alpha at their offsets from the group start.
            for (int index = PaneManagerContextEditor.SaveLine(34805); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(34821))
            {
                lineAvailable[index] = red;
                lineAvailable[index + PaneManagerContextEditor.SaveLine(34809)] = green;
                lineAvailable[index + PaneManagerContextEditor.SaveLine(34813)] = blue;
                lineAvailable[index + PaneManagerContextEditor.SaveLine(34817)] = alpha;
            }
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void DetachVector(Stream stream)
        {
            int offset = PaneManagerContextEditor.SaveLine(34825);
            // line holds one output row of SelectIcon columns. It is refilled for each of
            // SaveDevice rows and written at its full length each time.
            byte[] line = new byte[PaneManagerContextEditor.SaveLine(34829) * SelectIcon];

            for (int row = PaneManagerContextEditor.SaveLine(34833); row < SaveDevice; row += PaneManagerContextEditor.SaveLine(34897))
            {
                // offset is recomputed from row on every row, not carried over from the column
                // loop, so each row starts at its own place in the array.
                offset = PaneManagerContextEditor.SaveLine(34837) * row * SelectIcon;

                for (int column = PaneManagerContextEditor.SaveLine(34841); column < SelectIcon; column += PaneManagerContextEditor.SaveLine(34889))
                {
                    // Each source group's bytes are placed in the output in a different order. The
                    // group's first byte goes to the last output slot filled in this body.
                    line[PaneManagerContextEditor.SaveLine(34845) * column] = this.lineAvailable[offset + PaneManagerContextEditor.SaveLine(34849)];
                    line[PaneManagerContextEditor.SaveLine(34853) * column + PaneManagerContextEditor.SaveLine(34857)] = this.lineAvailable[offset + PaneManagerContextEditor.SaveLine(34861)];
                    line[PaneManagerContextEditor.SaveLine(34865) * column + PaneManagerContextEditor.SaveLine(34869)] = this.lineAvailable[offset + PaneManagerContextEditor.SaveLine(34873)];
                    line[PaneManagerContextEditor.SaveLine(34877) * column + PaneManagerContextEditor.SaveLine(34881)] = this.lineAvailable[offset];
                    offset += PaneManagerContextEditor.SaveLine(34885);
                }

                stream.Write(line, PaneManagerContextEditor.SaveLine(34893), line.Length);
            }
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override bool ViewVector(int width, int height)
        {
            // The comparison of the requested byte count against the stored length becomes 0 or 1
            // and is then compared with a fixed value. The result depends only on whether width *
            // height times the group size exceeds the array length.
            return (width * height * PaneManagerContextEditor.SaveLine(34901) > this.lineAvailable.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(34905);
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void LoadReference(object data)
        {
            // Replaces the pixel store with the given object. Anything that is not a byte[] throws
            // InvalidCastException at the cast.
            this.lineAvailable = (byte[])data;
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void QuoteComponent(int row, byte[] buffer, int offset, int length)
        {
            // The number of bytes copied is size, taken from lockMap.ReplaceComponent times the
            // group size. The row's data starts at row * size in the source.
            int size = lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(34909);

            Buffer.BlockCopy(TestOutline, row * size, buffer, offset, size);

            for (int index = offset; index < size + offset; index += PaneManagerContextEditor.SaveLine(34937))
            {
                // After the copy, the bytes of each group in buffer are rotated in place. temp
                // carries the first byte to a later offset while the others shift toward the
                // front.
                byte temp = buffer[index];
                buffer[index] = buffer[index + PaneManagerContextEditor.SaveLine(34913)];
                buffer[index + PaneManagerContextEditor.SaveLine(34917)] = buffer[index + PaneManagerContextEditor.SaveLine(34921)];
                buffer[index + PaneManagerContextEditor.SaveLine(34925)] = buffer[index + PaneManagerContextEditor.SaveLine(34929)];
                buffer[index + PaneManagerContextEditor.SaveLine(34933)] = temp;
            }
        }
    }
}
