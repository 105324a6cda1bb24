/*
 * Holds an image region as one int per pixel, with alpha and colour packed into shifted fields.
 * Every constructor ends in TestSelection, which stores or allocates the int array and records the
 * region's corners in lockMap. The other methods work on that shared array. They recolour or
 * rescale packed fields, scale colour by alpha through SelectProcess (reached from CleanComponent
 * and from the inherited RemoveGroup), fill the region, copy a sub-rectangle into a new instance,
 * and convert to a byte image. They also split each int into bytes, either into a stream in chunks
 * or into a caller's row buffer.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    public class TreeNodeToken : ControlSerializer
    {
        /// <summary>
        /// Chains to the four-argument constructor with a fixed origin, so only the size comes from
        /// the caller.
        /// </summary>
        public TreeNodeToken(int width, int height) : this(PaneManagerContextEditor.SaveLine(35313), PaneManagerContextEditor.SaveLine(35317), width, height) { }

        public TreeNodeToken()
        {
            BuildBitmap(PaneManagerContextEditor.SaveLine(35321), PaneManagerContextEditor.SaveLine(35325), PaneManagerContextEditor.SaveLine(35329), PaneManagerContextEditor.SaveLine(35333));
        }

        internal TreeNodeToken(int x, int y, int width, int height)
        {
            BuildBitmap(x, y, width, height);
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TreeNodeToken(int[] pixels, int x, int y, int width, int height)
        {
            // The caller's array becomes the pixel store itself and is not copied, so later
            // changes on either side are shared.
            TestSelection(pixels, x, y, width, height);
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void BuildBitmap(int x, int y, int width, int height)
        {
            // Allocates a zero-filled width * height array and passes it on, so every non-pixel
            // constructor goes through TestSelection.
            TestSelection(new int[width * height], x, y, width, height);
        }

        internal void TestSelection(int[] pixels, int x, int y, int width, int height)
        {
            currentName = PaneManagerContextEditor.SaveLine(34965) != 0;
            this.lineAvailable = pixels;

            // A null array is replaced by a fresh width * height one. A non-null array is kept
            // even if its length differs from width * height.
            if (pixels == null)
            {
                this.lineAvailable = new int[width * height];
            }

            addressAvailable = PaneManagerContextEditor.SaveLine(34969);
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(34973);
            // The corners are stored as start and end, so x 1, y 1, width 4 and height 2 give (1,
            // 1, 5, 3).
            lockMap = new PartitionAttribute(x, y, x + width, y + height);
        }

        public override void ChangeDomain(int color)
        {
            // For each pixel whose masked bits exceed a threshold, keeps the bits chosen by one
            // mask and adds the bits of color chosen by another. Other pixels stay as they are.
            // The bound is SelectIcon * SaveDevice, not the array length.
            for (int index = PaneManagerContextEditor.SaveLine(34977); index < SelectIcon * SaveDevice; index += PaneManagerContextEditor.SaveLine(34997))
            {
                if ((this.lineAvailable[index] & (uint)PaneManagerContextEditor.SaveLine(34981)) > PaneManagerContextEditor.SaveLine(34985))
                {
                    this.lineAvailable[index] = (int)((this.lineAvailable[index] & (uint)PaneManagerContextEditor.SaveLine(34989)) + (color & PaneManagerContextEditor.SaveLine(34993)));
                }
            }
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void FreeView(byte opacity)
        {
            byte alpha = (byte)PaneManagerContextEditor.SaveLine(35001);

            for (int index = PaneManagerContextEditor.SaveLine(35005); index < this.lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(35029))
            {
                // One byte is taken from each int by a right shift and scaled as (fixed value +
                // byte * opacity) shifted right. It is then added back at its shifted position to
                // the masked rest of the pixel.
                alpha = (byte)(this.lineAvailable[index] >> PaneManagerContextEditor.SaveLine(35009));
                alpha = (byte)((PaneManagerContextEditor.SaveLine(35013) + alpha * opacity) >> PaneManagerContextEditor.SaveLine(35017));
                this.lineAvailable[index] = ((alpha << PaneManagerContextEditor.SaveLine(35021))) + (this.lineAvailable[index] & PaneManagerContextEditor.SaveLine(35025));
            }
        }

        public override void CleanComponent()
        {
            // This is the same routine the inherited RemoveGroup reaches.
            SelectProcess();
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void SelectProcess()
        {
            // Runs only when ExtractStub is set. Alpha is the byte taken by a right shift of each
            // int, and pixels at or above a fixed limit are skipped.
            if (ExtractStub)
            {
                for (int index = PaneManagerContextEditor.SaveLine(35033); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(35097))
                {
                    byte alpha = (byte)(lineAvailable[index] >> PaneManagerContextEditor.SaveLine(35037));

                    if (alpha < PaneManagerContextEditor.SaveLine(35041))
                    {
                        if (alpha == PaneManagerContextEditor.SaveLine(35045))
                        {
                            // One alpha value takes this branch, which keeps only the masked bits
                            // of the pixel plus a fixed value instead of scaling.
                            lineAvailable[index] = PaneManagerContextEditor.SaveLine(35049) + (lineAvailable[index] & PaneManagerContextEditor.SaveLine(35053));
                        }
                        else
                        {
                            // The (byte) cast keeps the low eight bits of each shifted value, so
                            // no mask is needed to isolate a colour byte.
                            byte red = (byte)(lineAvailable[index] >> PaneManagerContextEditor.SaveLine(35057));
                            byte green = (byte)(lineAvailable[index] >> PaneManagerContextEditor.SaveLine(35061));
                            byte blue = (byte)lineAvailable[index];

                            // rounding depends only on alpha, so the three colour bytes get the
                            // same bias before the right shift.
                            int rounding = (PaneManagerContextEditor.SaveLine(35065) - alpha) * PaneManagerContextEditor.SaveLine(35069);

                            red = (byte)((alpha * red + rounding) >> PaneManagerContextEditor.SaveLine(35073));
                            green = (byte)((alpha * green + rounding) >> PaneManagerContextEditor.SaveLine(35077));
                            blue = (byte)((alpha * blue + rounding) >> PaneManagerContextEditor.SaveLine(35081));

                            // The pixel is rebuilt by adding a fixed value and the shifted colour
                            // bytes. This addition acts like a bitwise OR only while the shifted
                            // fields do not overlap.
                            lineAvailable[index] = PaneManagerContextEditor.SaveLine(35085) + (red << PaneManagerContextEditor.SaveLine(35089)) + (green << PaneManagerContextEditor.SaveLine(35093)) + blue;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int x, int y, int width, int height, bool copyData)
        {
            // The result owns a new array sized from width and height, filled with zeros until
            // rows are copied in.
            TreeNodeToken result = new TreeNodeToken(x, y, width, height);

            // When copyData is false, the outcome rests on a fixed value. When it is true, it
            // rests on comparing a fixed value with whether this array is shorter than the new
            // one.
            if ((!copyData ? PaneManagerContextEditor.SaveLine(35105) : ((this.lineAvailable.Length < result.TestOutline.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(35101) ? 1 : 0)) != 0)
            {
                for (int row = PaneManagerContextEditor.SaveLine(35109); row < height; row += PaneManagerContextEditor.SaveLine(35113))
                {
                    // Offsets count ints here, not bytes. For example, y offset 2, row 1,
                    // SelectIcon 10 and x offset 3 start the copy at index 33 and copy width ints.
                    Array.Copy(this.lineAvailable, ((y - lockMap.managerInitialized + row) * SelectIcon + (x - lockMap.lineAvailable)), result.lineAvailable, row * width, width);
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
            // Packs the four channel bytes into one int by shifting and adding, then stores that
            // same value in every pixel the loop visits.
            int color = (alpha << PaneManagerContextEditor.SaveLine(35117)) + (red << PaneManagerContextEditor.SaveLine(35121)) + (green << PaneManagerContextEditor.SaveLine(35125)) + blue;

            for (int index = PaneManagerContextEditor.SaveLine(35129); index < this.lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(35133))
            {
                this.lineAvailable[index] = color;
            }
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void DetachVector(Stream stream)
        {
            // Converts the pixels to bytes in chunks so one fixed-size buffer is reused. The first
            // chunk is at most a fixed count, but never more than the array length.
            int chunk = Math.Min(PaneManagerContextEditor.SaveLine(35137), this.lineAvailable.Length);
            int remaining = this.lineAvailable.Length;
            int source = PaneManagerContextEditor.SaveLine(35141);
            int count = PaneManagerContextEditor.SaveLine(35145);
            byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(35149)];

            while (remaining > PaneManagerContextEditor.SaveLine(35241))
            {
                count = PaneManagerContextEditor.SaveLine(35153);

                for (int i = PaneManagerContextEditor.SaveLine(35157); i < chunk; i += PaneManagerContextEditor.SaveLine(35225))
                {
                    // Each int is split into four bytes by shifts and masks, and the unshifted low
                    // byte fills the third slot. count tracks how many pixels the buffer holds, so
                    // the write length scales with it.
                    buffer[PaneManagerContextEditor.SaveLine(35161) * count] = (byte)((this.lineAvailable[source] >> PaneManagerContextEditor.SaveLine(35165)) & PaneManagerContextEditor.SaveLine(35169));
                    buffer[PaneManagerContextEditor.SaveLine(35173) * count + PaneManagerContextEditor.SaveLine(35177)] = (byte)((this.lineAvailable[source] >> PaneManagerContextEditor.SaveLine(35181)) & PaneManagerContextEditor.SaveLine(35185));
                    buffer[PaneManagerContextEditor.SaveLine(35189) * count + PaneManagerContextEditor.SaveLine(35193)] = (byte)(this.lineAvailable[source] & PaneManagerContextEditor.SaveLine(35197));
                    buffer[PaneManagerContextEditor.SaveLine(35201) * count + PaneManagerContextEditor.SaveLine(35205)] = (byte)((this.lineAvailable[source] >> PaneManagerContextEditor.SaveLine(35209)) & PaneManagerContextEditor.SaveLine(35213));
                    source += PaneManagerContextEditor.SaveLine(35217);
                    count += PaneManagerContextEditor.SaveLine(35221);
                }

                stream.Write(buffer, PaneManagerContextEditor.SaveLine(35229), count * PaneManagerContextEditor.SaveLine(35233));

                // The next chunk shrinks to what remains, so the last write covers only the
                // leftover pixels.
                remaining -= chunk;
                chunk = Math.Min(PaneManagerContextEditor.SaveLine(35237), remaining);
            }
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override bool ViewVector(int width, int height)
        {
            // Compares whether width * height exceeds the stored int count with a fixed value, so
            // the size is measured in pixels, not bytes.
            return (width * height > this.lineAvailable.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(35245);
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void LoadReference(object data)
        {
            // Replaces the pixel store with the given object. Anything that is not an int[] throws
            // InvalidCastException at the cast.
            this.lineAvailable = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MenuItemTable ClearResource(bool grayscale)
        {
            // The new byte image is built from AddStub, DetachClient, SelectIcon and SaveDevice.
            // Its array length, not this one's, bounds both loops, with one output byte per source
            // int.
            ImageSet result = new ImageSet(AddStub, DetachClient, SelectIcon, SaveDevice);

            if (grayscale)
            {
                for (int index = PaneManagerContextEditor.SaveLine(35249); index < result.TestOutline.Length; index += PaneManagerContextEditor.SaveLine(35277))
                {
                    // The grayscale byte is the sum of three masked, shifted fields of the pixel
                    // divided by a fixed divisor.
                    result.TestOutline[index] = (byte)((((this.lineAvailable[index] >> PaneManagerContextEditor.SaveLine(35253)) & PaneManagerContextEditor.SaveLine(35257)) + ((this.lineAvailable[index] >> PaneManagerContextEditor.SaveLine(35261)) & PaneManagerContextEditor.SaveLine(35265)) + (this.lineAvailable[index] & PaneManagerContextEditor.SaveLine(35269))) / PaneManagerContextEditor.SaveLine(35273));
                }
            }
            else
            {
                for (int index = PaneManagerContextEditor.SaveLine(35281); index < result.TestOutline.Length; index += PaneManagerContextEditor.SaveLine(35293))
                {
                    // Without grayscale, the output byte is a single masked field shifted out of
                    // each pixel.
                    result.TestOutline[index] = (byte)((this.lineAvailable[index] >> PaneManagerContextEditor.SaveLine(35285)) & PaneManagerContextEditor.SaveLine(35289));
                }
            }

            return result;
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void QuoteComponent(int row, byte[] buffer, int offset, int length)
        {
            // Buffer.BlockCopy counts bytes even though TestOutline is int[], so row * size is a
            // byte offset into the int array.
            int size = lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(35297);

            Buffer.BlockCopy(TestOutline, row * size, buffer, offset, size);

            for (int index = offset; index < size + offset; index += PaneManagerContextEditor.SaveLine(35309))
            {
                // Swaps two bytes at a time within the copied range, stepping by a fixed stride
                // through buffer.
                byte temp = buffer[index + PaneManagerContextEditor.SaveLine(35301)];
                buffer[index + PaneManagerContextEditor.SaveLine(35305)] = buffer[index];
                buffer[index] = temp;
            }
        }
    }
}
