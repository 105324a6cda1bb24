/*
 * Converts byte-per-pixel images into packed one-bit-per-pixel images using three thresholding
 * schemes, and supplies fixed-point integer helpers for blending values and colors. PageToken
 * spreads each pixel's quantization error into neighboring pixels through a kernel of integer
 * weights. ComponentTable compares each pixel with a tiled threshold matrix, and EmulatorScope
 * compares it with one fixed threshold. Each converter overrides ToggleDatabase twice: once for a
 * flat buffer (ControlHelper into BitmapStream) and once for jagged row arrays (PaneDesigner into
 * StreamType). In every converter SaveDevice is the row count and SelectIcon the width, and output
 * bits are only ever ORed in, never cleared. PageSerializer is a stateless set of static
 * arithmetic functions.
 */
using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Error-diffusion converter. Each pixel is thresholded against lineAvailable, and the
    /// difference between its value and its output level is spread by EditConfig into neighbors of
    /// the source buffer before those neighbors are read.
    /// </summary>
    public class PageToken : ActivatorStream
    {
        /// <summary>
        /// Threshold byte that each source pixel is compared with; set only by the private
        /// constructor.
        /// </summary>
        private byte lineAvailable;
        /// <summary>
        /// Diffusion kernel stored as rows of integer weights. Kernel rows may differ in length,
        /// because EditConfig reads each row's own Length.
        /// </summary>
        private int[][] managerInitialized;
        /// <summary>
        /// Divisor for every diffused share: a SaveLine starting value plus the sum of all kernel
        /// entries. If this total is zero, the integer division in EditConfig throws
        /// DivideByZeroException.
        /// </summary>
        private int activeMessage;

        /// <summary>
        /// Chaining to this constructor from the protected one means the threshold is always set
        /// before the kernel is stored.
        /// </summary>
        private PageToken()
        {
            lineAvailable = (byte)PaneManagerContextEditor.SaveLine(42392);
        }

        /// <summary>
        /// The kernel array is kept by reference, not copied, so later changes the caller makes to
        /// it change the weights and row lengths used by EditConfig. The divisor, however, is
        /// computed once here and does not follow such changes.
        /// </summary>
        protected PageToken(int[][] lineAvailable)
            : this()
        {
            managerInitialized = lineAvailable;
            activeMessage = PaneManagerContextEditor.SaveLine(42396);
            // Adds every kernel entry into activeMessage, so each share in EditConfig is weight /
            // total. For a kernel with entries 7, 3, 5, 1 the entries add 16 to the starting
            // value.
            for (int row = PaneManagerContextEditor.SaveLine(42400); row < lineAvailable.Length; row += PaneManagerContextEditor.SaveLine(42412))
            {
                for (int column = PaneManagerContextEditor.SaveLine(42404); column < lineAvailable[row].Length; column += PaneManagerContextEditor.SaveLine(42408))
                {
                    activeMessage += lineAvailable[row][column];
                }
            }
        }

        /// <summary>
        /// Flat-buffer conversion. The source is indexed row * SelectIcon + column, and the target
        /// by a packed stride. Source pixels to the side of and after the current one are
        /// overwritten with diffused error, so the caller's source image is changed in place.
        /// </summary>
        internal override void ToggleDatabase(ControlHelper lineAvailable, BitmapStream managerInitialized)
        {
            byte packed = (byte)PaneManagerContextEditor.SaveLine(42056);
            byte pixel = (byte)PaneManagerContextEditor.SaveLine(42060);
			byte bit = (byte)PaneManagerContextEditor.SaveLine(42064);
			int error = PaneManagerContextEditor.SaveLine(42068);
			// Bytes per packed target row, derived from the target's SelectIcon rather than the
			// source's. The source and target widths must be consistent, or the packed indices
			// drift from row to row.
			int stride = (managerInitialized.SelectIcon + PaneManagerContextEditor.SaveLine(42072)) / PaneManagerContextEditor.SaveLine(42076);
            for (int row = PaneManagerContextEditor.SaveLine(42080); row < lineAvailable.SaveDevice; row += PaneManagerContextEditor.SaveLine(42132))
            {
                for (int column = PaneManagerContextEditor.SaveLine(42084); column < lineAvailable.SelectIcon; column += PaneManagerContextEditor.SaveLine(42128))
                {
                    pixel = lineAvailable.TestOutline[row * lineAvailable.SelectIcon + column];
                    // The threshold test picks one of two output-bit and error pairs. In one
                    // branch the error is the pixel minus a SaveLine constant, in the other the
                    // pixel value itself.
                    if ((pixel < this.lineAvailable ? 1 : 0) == PaneManagerContextEditor.SaveLine(42088))
                    {
                        bit = (byte)PaneManagerContextEditor.SaveLine(42092);
                        error = pixel - PaneManagerContextEditor.SaveLine(42096);
                    }
                    else
                    {
                        bit = (byte)PaneManagerContextEditor.SaveLine(42100);
                        error = pixel;
                    }
                    // The error is diffused before the bit is written. Writing does not depend on
                    // neighbors, but the diffusion must happen while this pixel is current, so
                    // that later pixels read their adjusted values.
                    EditConfig(error, lineAvailable.TestOutline, column, row, lineAvailable.SelectIcon, lineAvailable.SaveDevice);
                    // Only the matching bit value touches the target. The other value leaves the
                    // byte as it was, so the target must start with those bits cleared.
                    if (bit == PaneManagerContextEditor.SaveLine(42104))
                    {
                        packed = managerInitialized.TestOutline[row * stride + column / PaneManagerContextEditor.SaveLine(42108)];
                        // The bit's position inside the packed byte comes from the column's
                        // remainder, shifted by a SaveLine offset and masked. The byte is read,
                        // ORed and stored back, so neighboring pixels in the same byte keep their
                        // bits.
                        packed = (byte)(packed | (bit << (PaneManagerContextEditor.SaveLine(42112) - column % PaneManagerContextEditor.SaveLine(42116) & PaneManagerContextEditor.SaveLine(42120))));
                        managerInitialized.TestOutline[row * stride + column / PaneManagerContextEditor.SaveLine(42124)] = packed;
                    }
                }
            }
        }

        /// <summary>
        /// Spreads error lineAvailable from pixel (column activeMessage, row lastPropStore) of a
        /// flat buffer that is childVariable wide and messageCollection high. The first loop writes
        /// along the current row with one kernel row. The second loop walks the kernel rows for the
        /// following image rows.
        /// </summary>
        internal void EditConfig(int lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore, int childVariable, int messageCollection)
        {
            // The kernel row used for the current image row is picked by a SaveLine index, not by
            // position, so it may be any row of the kernel.
            int[] kernelRow = this.managerInitialized[PaneManagerContextEditor.SaveLine(42136)];
            int offset = PaneManagerContextEditor.SaveLine(42140);
			int index = PaneManagerContextEditor.SaveLine(42144);
			int length = kernelRow.Length;
			int value;
			for (; index < length; offset += PaneManagerContextEditor.SaveLine(42168), index += PaneManagerContextEditor.SaveLine(42172))
			{
				// Horizontal bound check against the image width. When it fires, the rest of this
				// kernel row is dropped rather than wrapped onto the next image row.
				if ((activeMessage + offset < childVariable ? 1 : 0) == PaneManagerContextEditor.SaveLine(42148))
				{
					break;
				}
				// Each neighbor receives error * weight / total, using integer division that
				// truncates toward zero. For example, an error of 100 with weight 7 and total 16
				// adds 43.
				value = managerInitialized[lastPropStore * childVariable + activeMessage + offset] + lineAvailable * kernelRow[index] / this.activeMessage;
				// The result is clamped between SaveLine bounds before the narrowing cast, so that
				// the cast does not wrap out-of-range sums.
				value = value < PaneManagerContextEditor.SaveLine(42152) ? PaneManagerContextEditor.SaveLine(42164) : value > PaneManagerContextEditor.SaveLine(42156) ? PaneManagerContextEditor.SaveLine(42160) : value;
				managerInitialized[lastPropStore * childVariable + activeMessage + offset] = (byte)value;
			}
            for (int rowIndex = PaneManagerContextEditor.SaveLine(42176); rowIndex < this.managerInitialized.Length; rowIndex += PaneManagerContextEditor.SaveLine(42228))
            {
                // Vertical bound check. It compares the already advanced lastPropStore plus
                // rowIndex with the height, and when it fires the method returns, skipping all
                // remaining kernel rows.
                if ((lastPropStore + rowIndex < messageCollection ? 1 : 0) == PaneManagerContextEditor.SaveLine(42180)) return;
				// lastPropStore is advanced on each pass and never reset, so each successive
				// kernel row writes to a successively later image row.
				lastPropStore += PaneManagerContextEditor.SaveLine(42184);
                kernelRow = this.managerInitialized[rowIndex];
                int kernelIndex = PaneManagerContextEditor.SaveLine(42188);
                int rowLength = kernelRow.Length;
                // Starts the kernel row at minus half its length (by a right shift), which centers
                // the row on the current column. For example, a row of length 5 with a shift of 1
                // spans offsets -2 to +2.
                int columnOffset = -(rowLength >> PaneManagerContextEditor.SaveLine(42192));
                while (kernelIndex < rowLength)
                {
                    if ((activeMessage + columnOffset < childVariable ? 1 : 0) == PaneManagerContextEditor.SaveLine(42196))
                    {
                        break;
                    }
                    // Offsets that fall past the left side are skipped individually, without
                    // leaving the loop, so the offsets to their right are still written.
                    if (activeMessage + columnOffset < PaneManagerContextEditor.SaveLine(42200))
                    {
					}
                    else
                    {
                        value = managerInitialized[lastPropStore * childVariable + activeMessage + columnOffset] + lineAvailable * kernelRow[kernelIndex] / this.activeMessage;
                        value = value < PaneManagerContextEditor.SaveLine(42204) ? PaneManagerContextEditor.SaveLine(42216) : value > PaneManagerContextEditor.SaveLine(42208) ? PaneManagerContextEditor.SaveLine(42212) : value;
                        managerInitialized[lastPropStore * childVariable + activeMessage + columnOffset] = (byte)value;
                    }
                    // Offset and kernel index advance together, so weight kernelIndex always lands
                    // at the column that matches it.
                    columnOffset += PaneManagerContextEditor.SaveLine(42220);
                    kernelIndex += PaneManagerContextEditor.SaveLine(42224);
                }
            }
        }

		/// <summary>
		/// Jagged-buffer version of the error-diffusion conversion. It follows the same steps as
		/// the flat overload, but source[row][column] and target[row][...] replace the computed
		/// flat offsets. The stride variable is computed here but never used in indexing.
		/// </summary>
		internal override void ToggleDatabase(PaneDesigner lineAvailable, StreamType managerInitialized)
        {
	        int stride = (managerInitialized.SelectIcon + PaneManagerContextEditor.SaveLine(42232)) / PaneManagerContextEditor.SaveLine(42236);
	        byte[][] source = lineAvailable.TestOutline;
	        byte[][] target = managerInitialized.TestOutline;
	        for (int row = PaneManagerContextEditor.SaveLine(42240); row < lineAvailable.SaveDevice; row += PaneManagerContextEditor.SaveLine(42292))
	        {
		        for (int column = PaneManagerContextEditor.SaveLine(42244); column < lineAvailable.SelectIcon; column += PaneManagerContextEditor.SaveLine(42288))
		        {
			        byte pixel = source[row][column];
			        byte bit;
			        int error;
			        // Same two-way threshold choice as the flat overload: one branch subtracts a
			        // SaveLine constant from the pixel to get the error, the other uses the pixel
			        // as it is.
			        if ((pixel < this.lineAvailable ? 1 : 0) == PaneManagerContextEditor.SaveLine(42248))
			        {
				        bit = (byte)PaneManagerContextEditor.SaveLine(42252);
				        error = pixel - PaneManagerContextEditor.SaveLine(42256);
			        }
			        else
			        {
				        bit = (byte)PaneManagerContextEditor.SaveLine(42260);
				        error = pixel;
			        }
			        // Diffuses into the jagged source arrays in place, before the output bit is
			        // written, matching the flat overload.
			        EditConfig(error, source, column, row, lineAvailable.SelectIcon, lineAvailable.SaveDevice);
                    if (bit == PaneManagerContextEditor.SaveLine(42264))
                    {
				        // Each target row is its own array, so the byte index is just column
				        // divided by a SaveLine value. There is no row * stride term.
				        byte packed = target[row][column / PaneManagerContextEditor.SaveLine(42268)];
				        packed = (byte)(packed | (bit << (PaneManagerContextEditor.SaveLine(42272) - column % PaneManagerContextEditor.SaveLine(42276) & PaneManagerContextEditor.SaveLine(42280))));
				        target[row][column / PaneManagerContextEditor.SaveLine(42284)] = packed;
			        }
		        }
	        }
        }

        /// <summary>
        /// Jagged-array twin of the flat EditConfig. The arithmetic, clamping and edge handling are
        /// the same; only the element access is managerInitialized[row][column] instead of a flat
        /// offset.
        /// </summary>
        internal void EditConfig(int lineAvailable, byte[][] managerInitialized, int activeMessage, int lastPropStore, int childVariable, int messageCollection)
        {
            int[] kernelRow = this.managerInitialized[PaneManagerContextEditor.SaveLine(42296)];
            int offset = PaneManagerContextEditor.SaveLine(42300);
            int index = PaneManagerContextEditor.SaveLine(42304);
            int length = kernelRow.Length;
            int value;
            for (; index < length; offset += PaneManagerContextEditor.SaveLine(42328), index += PaneManagerContextEditor.SaveLine(42332))
            {
				if ((activeMessage + offset < childVariable ? 1 : 0) == PaneManagerContextEditor.SaveLine(42308))
				{
					break;
				}
				// Adds the truncated share error * weight / total to the neighbor on the current
				// image row.
				value = managerInitialized[lastPropStore][activeMessage + offset] + lineAvailable * kernelRow[index] / this.activeMessage;
				value = value < PaneManagerContextEditor.SaveLine(42312) ? PaneManagerContextEditor.SaveLine(42324) : value > PaneManagerContextEditor.SaveLine(42316) ? PaneManagerContextEditor.SaveLine(42320) : value;
				managerInitialized[lastPropStore][activeMessage + offset] = (byte)value;
			}
			for (int rowIndex = PaneManagerContextEditor.SaveLine(42336); rowIndex < this.managerInitialized.Length; rowIndex += PaneManagerContextEditor.SaveLine(42388))
			{
				// Returns as soon as the advanced row plus rowIndex fails the height test, so no
				// later kernel row is applied.
				if ((lastPropStore + rowIndex < messageCollection ? 1 : 0) == PaneManagerContextEditor.SaveLine(42340))
				{
					return;
				}
				lastPropStore += PaneManagerContextEditor.SaveLine(42344);
                kernelRow = this.managerInitialized[rowIndex];
                int kernelIndex = PaneManagerContextEditor.SaveLine(42348);
                int rowLength = kernelRow.Length;
                // Centers this kernel row on the current column by starting at minus half its
                // length.
                int columnOffset = -(rowLength >> PaneManagerContextEditor.SaveLine(42352));
                while (kernelIndex < rowLength)
                {
                    if ((activeMessage + columnOffset < childVariable ? 1 : 0) == PaneManagerContextEditor.SaveLine(42356))
                    {
                        break;
                    }
                    // Skips only the columns that fall outside on the left and keeps iterating, so
                    // the in-range weights of this kernel row are still applied.
                    if (activeMessage + columnOffset < PaneManagerContextEditor.SaveLine(42360))
                    {
					}
                    else
                    {
                        value = managerInitialized[lastPropStore][activeMessage + columnOffset] + lineAvailable * kernelRow[kernelIndex] / this.activeMessage;
                        value = value < PaneManagerContextEditor.SaveLine(42364) ? PaneManagerContextEditor.SaveLine(42376) : value > PaneManagerContextEditor.SaveLine(42368) ? PaneManagerContextEditor.SaveLine(42372) : value;
                        managerInitialized[lastPropStore][activeMessage + columnOffset] = (byte)value;
                    }
                    columnOffset += PaneManagerContextEditor.SaveLine(42380);
                    kernelIndex += PaneManagerContextEditor.SaveLine(42384);
                }
            }
        }
    }

    /// <summary>
    /// Ordered-threshold converter. Each pixel is compared with an entry of a threshold matrix that
    /// repeats across the image, so the same input value can yield different bits at different
    /// positions.
    /// </summary>
    public class ComponentTable : ActivatorStream
    {
        /// <summary>
        /// Threshold matrix, visible to subclasses. It is indexed [row % childVariable, column %
        /// messageCollection].
        /// </summary>
        protected byte[,] lastPropStore;
        /// <summary>
        /// Matrix length along the dimension used for wrapping rows.
        /// </summary>
        private int childVariable;
        /// <summary>
        /// Matrix length along the dimension used for wrapping columns.
        /// </summary>
        private int messageCollection;

        /// <summary>
        /// Builds a default matrix with SaveLine dimensions and fills it through
        /// PaneManagerContextEditor.ToggleDatabase before storing it. The two modulus fields come
        /// from SaveLine as well, not from the matrix itself.
        /// </summary>
        public ComponentTable()
        {
            ComponentTable table = this;
            byte[,] matrix = new byte[PaneManagerContextEditor.SaveLine(42663), PaneManagerContextEditor.SaveLine(42667)];
            PaneManagerContextEditor.ToggleDatabase(matrix, 42671);
            table.lastPropStore = matrix;
            childVariable = PaneManagerContextEditor.SaveLine(42688);
            messageCollection = PaneManagerContextEditor.SaveLine(42692);
        }

        /// <summary>
        /// Uses the caller's matrix by reference. Both moduli are read from its dimensions, so they
        /// always match its shape. An empty dimension would make the modulus zero and throw in
        /// ToggleDatabase.
        /// </summary>
        internal ComponentTable(byte[,] lineAvailable)
        {
            lastPropStore = lineAvailable;
            childVariable = lineAvailable.GetLength(PaneManagerContextEditor.SaveLine(42696));
            messageCollection = lineAvailable.GetLength(PaneManagerContextEditor.SaveLine(42700));
        }

        internal override void ToggleDatabase(ControlHelper lineAvailable, BitmapStream managerInitialized)
        {
            byte packed = (byte)PaneManagerContextEditor.SaveLine(42543);
            byte bit = (byte)PaneManagerContextEditor.SaveLine(42547);
			int stride = (managerInitialized.SelectIcon + PaneManagerContextEditor.SaveLine(42551)) / PaneManagerContextEditor.SaveLine(42555);
			for (int row = PaneManagerContextEditor.SaveLine(42559); row < lineAvailable.SaveDevice; row += PaneManagerContextEditor.SaveLine(42603))
			{
				for (int column = PaneManagerContextEditor.SaveLine(42563); column < lineAvailable.SelectIcon; column += PaneManagerContextEditor.SaveLine(42599))
				{
					// Tiles the matrix over the image. With a 4 by 4 matrix, the pixel at row 9,
					// column 6 is compared with entry [1, 2]. A pixel at or above that entry takes
					// one SaveLine bit value, otherwise the other.
					bit = (byte)(lineAvailable.TestOutline[row * lineAvailable.SelectIcon + column] >= lastPropStore[row % childVariable, column % messageCollection] ? PaneManagerContextEditor.SaveLine(42571) : PaneManagerContextEditor.SaveLine(42567));
					if (bit == PaneManagerContextEditor.SaveLine(42575))
					{
						// The packed target byte is read, ORed with the shifted bit and written
						// back, so earlier bits in the same byte are kept. This class never alters
						// the source image.
						packed = managerInitialized.TestOutline[row * stride + column / PaneManagerContextEditor.SaveLine(42579)];
						packed = (byte)(packed | (bit << (PaneManagerContextEditor.SaveLine(42583) - column % PaneManagerContextEditor.SaveLine(42587) & PaneManagerContextEditor.SaveLine(42591))));
						managerInitialized.TestOutline[row * stride + column / PaneManagerContextEditor.SaveLine(42595)] = packed;
					}
				}
			}
		}

	/// <summary>
	/// Jagged-buffer version of the ordered conversion. It has the same tiling and packing, but
	/// indexes source[row][column] and target[row][column / SaveLine]. The stride it computes is
	/// not used.
	/// </summary>
	internal override void ToggleDatabase(PaneDesigner lineAvailable, StreamType managerInitialized)
        {
	        int stride = (managerInitialized.SelectIcon + PaneManagerContextEditor.SaveLine(42607)) / PaneManagerContextEditor.SaveLine(42611);
	        byte[][] source = lineAvailable.TestOutline;
	        byte[][] target = managerInitialized.TestOutline;
	        for (int row = PaneManagerContextEditor.SaveLine(42615); row < lineAvailable.SaveDevice; row += PaneManagerContextEditor.SaveLine(42659))
	        {
		        for (int column = PaneManagerContextEditor.SaveLine(42619); column < lineAvailable.SelectIcon; column += PaneManagerContextEditor.SaveLine(42655))
		        {
			        // The bit comes from the comparison of the pixel with its tiled matrix entry.
			        // Equal values fall on the "at or above" side.
			        byte bit = (byte)(source[row][column] >= lastPropStore[row % childVariable, column % messageCollection] ? PaneManagerContextEditor.SaveLine(42627) : PaneManagerContextEditor.SaveLine(42623));
			        if (bit == PaneManagerContextEditor.SaveLine(42631))
			        {
				        byte packed = target[row][column / PaneManagerContextEditor.SaveLine(42635)];
				        packed = (byte)(packed | (bit << (PaneManagerContextEditor.SaveLine(42639) - column % PaneManagerContextEditor.SaveLine(42643) & PaneManagerContextEditor.SaveLine(42647))));
				        target[row][column / PaneManagerContextEditor.SaveLine(42651)] = packed;
			        }
		        }
	        }
        }
    }

    /// <summary>
    /// Single-threshold converter. Every pixel is compared with the same byte, so its output
    /// depends only on that pixel's own value.
    /// </summary>
    public class EmulatorScope : ActivatorStream
    {
        /// <summary>
        /// Threshold fixed at construction.
        /// </summary>
        private byte lineAvailable;
        public EmulatorScope(byte lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        internal override void ToggleDatabase(ControlHelper lineAvailable, BitmapStream managerInitialized)
        {
            byte packed = (byte)PaneManagerContextEditor.SaveLine(42969);
            byte bit = (byte)PaneManagerContextEditor.SaveLine(42973);
			int stride = (managerInitialized.SelectIcon + PaneManagerContextEditor.SaveLine(42977)) / PaneManagerContextEditor.SaveLine(42981);
			for (int row = PaneManagerContextEditor.SaveLine(42985); row < lineAvailable.SaveDevice; row += PaneManagerContextEditor.SaveLine(43029))
			{
				for (int column = PaneManagerContextEditor.SaveLine(42989); column < lineAvailable.SelectIcon; column += PaneManagerContextEditor.SaveLine(43025))
				{
					// A pixel equal to the threshold falls on the "at or above" side and takes
					// that SaveLine bit value.
					bit = (byte)(lineAvailable.TestOutline[row * lineAvailable.SelectIcon + column] >= this.lineAvailable ? PaneManagerContextEditor.SaveLine(42997) : PaneManagerContextEditor.SaveLine(42993));
					if (bit == PaneManagerContextEditor.SaveLine(43001))
					{
						// The target is read, ORed and written back, which keeps bits already set
						// in the same packed byte.
						packed = managerInitialized.TestOutline[row * stride + column / PaneManagerContextEditor.SaveLine(43005)];
						packed = (byte)(packed | (bit << (PaneManagerContextEditor.SaveLine(43009) - column % PaneManagerContextEditor.SaveLine(43013) & PaneManagerContextEditor.SaveLine(43017))));
						managerInitialized.TestOutline[row * stride + column / PaneManagerContextEditor.SaveLine(43021)] = packed;
					}
				}
			}
		}

        /// <summary>
        /// Jagged-array form of the fixed-threshold conversion, writing into target[row] by column
        /// / SaveLine.
        /// </summary>
        internal override void ToggleDatabase(PaneDesigner lineAvailable, StreamType managerInitialized)
        {
	        int stride = (managerInitialized.SelectIcon + PaneManagerContextEditor.SaveLine(43033)) / PaneManagerContextEditor.SaveLine(43037);
	        byte[][] source = lineAvailable.TestOutline;
	        byte[][] target = managerInitialized.TestOutline;
	        for (int row = PaneManagerContextEditor.SaveLine(43041); row < lineAvailable.SaveDevice; row += PaneManagerContextEditor.SaveLine(43085))
	        {
		        for (int column = PaneManagerContextEditor.SaveLine(43045); column < lineAvailable.SelectIcon; column += PaneManagerContextEditor.SaveLine(43081))
		        {
			        byte bit = (byte)(source[row][column] >= this.lineAvailable ? PaneManagerContextEditor.SaveLine(43053) : PaneManagerContextEditor.SaveLine(43049));
			        if (bit == PaneManagerContextEditor.SaveLine(43057))
			        {
				        byte packed = target[row][column / PaneManagerContextEditor.SaveLine(43061)];
				        packed = (byte)(packed | (bit << (PaneManagerContextEditor.SaveLine(43065) - column % PaneManagerContextEditor.SaveLine(43069) & PaneManagerContextEditor.SaveLine(43073))));
				        target[row][column / PaneManagerContextEditor.SaveLine(43077)] = packed;
			        }
		        }
	        }
        }
    }

    /// <summary>
    /// Static fixed-point helpers. Each one computes in int with shifts and SaveLine constants, so
    /// callers must keep operands small enough that products do not overflow int.
    /// </summary>
    internal class PageSerializer
    {
        public PageSerializer() { }
        /// <summary>
        /// Adds a right-shifted copy of the value to itself, scaling it up by a fraction set by the
        /// shift amount.
        /// </summary>
        internal static int OrderPartition(int value) { return value + (value >> PaneManagerContextEditor.SaveLine(43089)); }
		/// <summary>
		/// Fixed-point multiply: the product is shifted right, so factor acts as a fraction. For
		/// example, with a shift of 8, factor 128 halves the value.
		/// </summary>
		internal static int NavigateXmlFile(int value, int factor) { return value * factor >> PaneManagerContextEditor.SaveLine(43093); }
        /// <summary>
        /// Weighted sum of two values. Each term is shifted right on its own, so each term
        /// truncates separately before the two are added.
        /// </summary>
        internal static int SaveLine(int first, int firstWeight, int second, int secondWeight) { return (first * firstWeight >> PaneManagerContextEditor.SaveLine(43097)) + (second * secondWeight >> PaneManagerContextEditor.SaveLine(43101)); }
        /// <summary>
        /// Splits each input into four channels by shift and mask, weights each channel pair, and
        /// truncates each channel sum to a byte before repacking. The byte cast wraps a channel sum
        /// that exceeds a byte instead of saturating it.
        /// </summary>
        internal static int RebuildAddin(int first, int firstWeight, int second, int secondWeight) { byte channel3 = (byte)(((first >> PaneManagerContextEditor.SaveLine(43105) & PaneManagerContextEditor.SaveLine(43109)) * firstWeight >> PaneManagerContextEditor.SaveLine(43113)) + ((second >> PaneManagerContextEditor.SaveLine(43117) & PaneManagerContextEditor.SaveLine(43121)) * secondWeight >> PaneManagerContextEditor.SaveLine(43125))); byte channel2 = (byte)(((first >> PaneManagerContextEditor.SaveLine(43129) & PaneManagerContextEditor.SaveLine(43133)) * firstWeight >> PaneManagerContextEditor.SaveLine(43137)) + ((second >> PaneManagerContextEditor.SaveLine(43141) & PaneManagerContextEditor.SaveLine(43145)) * secondWeight >> PaneManagerContextEditor.SaveLine(43149))); byte channel1 = (byte)(((first >> PaneManagerContextEditor.SaveLine(43153) & PaneManagerContextEditor.SaveLine(43157)) * firstWeight >> PaneManagerContextEditor.SaveLine(43161)) + ((second >> PaneManagerContextEditor.SaveLine(43165) & PaneManagerContextEditor.SaveLine(43169)) * secondWeight >> PaneManagerContextEditor.SaveLine(43173))); byte channel0 = (byte)(((first & PaneManagerContextEditor.SaveLine(43177)) * firstWeight >> PaneManagerContextEditor.SaveLine(43181)) + ((second & PaneManagerContextEditor.SaveLine(43185)) * secondWeight >> PaneManagerContextEditor.SaveLine(43189))); return (channel3 << PaneManagerContextEditor.SaveLine(43193)) + (channel2 << PaneManagerContextEditor.SaveLine(43197)) + (channel1 << PaneManagerContextEditor.SaveLine(43201)) + channel0; }
        /// <summary>
        /// Same per-channel weighted-sum structure as RebuildAddin, but it draws its shifts and
        /// masks from its own SaveLine entries.
        /// </summary>
        internal static int ReplaceComponent(int first, int firstWeight, int second, int secondWeight) { byte channel3 = (byte)(((first >> PaneManagerContextEditor.SaveLine(43205) & PaneManagerContextEditor.SaveLine(43209)) * firstWeight >> PaneManagerContextEditor.SaveLine(43213)) + ((second >> PaneManagerContextEditor.SaveLine(43217) & PaneManagerContextEditor.SaveLine(43221)) * secondWeight >> PaneManagerContextEditor.SaveLine(43225))); byte channel2 = (byte)(((first >> PaneManagerContextEditor.SaveLine(43229) & PaneManagerContextEditor.SaveLine(43233)) * firstWeight >> PaneManagerContextEditor.SaveLine(43237)) + ((second >> PaneManagerContextEditor.SaveLine(43241) & PaneManagerContextEditor.SaveLine(43245)) * secondWeight >> PaneManagerContextEditor.SaveLine(43249))); byte channel1 = (byte)(((first >> PaneManagerContextEditor.SaveLine(43253) & PaneManagerContextEditor.SaveLine(43257)) * firstWeight >> PaneManagerContextEditor.SaveLine(43261)) + ((second >> PaneManagerContextEditor.SaveLine(43265) & PaneManagerContextEditor.SaveLine(43269)) * secondWeight >> PaneManagerContextEditor.SaveLine(43273))); byte channel0 = (byte)(((first & PaneManagerContextEditor.SaveLine(43277)) * firstWeight >> PaneManagerContextEditor.SaveLine(43281)) + ((second & PaneManagerContextEditor.SaveLine(43285)) * secondWeight >> PaneManagerContextEditor.SaveLine(43289))); return (channel3 << PaneManagerContextEditor.SaveLine(43293)) + (channel2 << PaneManagerContextEditor.SaveLine(43297)) + (channel1 << PaneManagerContextEditor.SaveLine(43301)) + channel0; }
        /// <summary>
        /// Interpolates from end toward start in fixed point. With weight 0 the result is (end
        /// &lt;&lt; k) &gt;&gt; k, which is end itself (as long as the shift does not overflow).
        /// </summary>
        internal static int AttachDrive(int start, int end, int weight) { return (start - end) * weight + (end << PaneManagerContextEditor.SaveLine(43305)) >> PaneManagerContextEditor.SaveLine(43309); }
        /// <summary>
        /// Rounded fixed-point product. A bias is added, the product is increased by a shifted copy
        /// of itself, and the result is shifted down. EditConfig, RemoveProcess and EditSymbol
        /// build on this function.
        /// </summary>
        internal static int ToggleDatabase(int first, int second) { int product = first * second + PaneManagerContextEditor.SaveLine(43313); product += product >> PaneManagerContextEditor.SaveLine(43317); return product >> PaneManagerContextEditor.SaveLine(43321); }
		/// <summary>
		/// Computes a + b minus their rounded product, so the result is never below the larger
		/// input as long as that product does not exceed the smaller input.
		/// </summary>
		internal static int EditConfig(int first, int second) { return first + second - ToggleDatabase(first, second); }
        /// <summary>
        /// Doubles the source by a shift, then picks a branch from a comparison with a SaveLine
        /// value. One branch takes the rounded product with the doubled source; the other takes the
        /// EditConfig combination with the doubled source minus a constant.
        /// </summary>
        internal static int RemoveProcess(int backdrop, int source) { int doubled = source << PaneManagerContextEditor.SaveLine(43325); return (source > PaneManagerContextEditor.SaveLine(43329) ? 1 : 0) == PaneManagerContextEditor.SaveLine(43333) ? ToggleDatabase(backdrop, doubled) : EditConfig(backdrop, doubled - PaneManagerContextEditor.SaveLine(43441)); }
        /// <summary>
        /// Inverts the source against a SaveLine constant first. Two special cases return constants
        /// directly, and only the remaining case divides by the inverted source shifted left.
        /// </summary>
        internal static int DisposeMethod(int backdrop, int source) { source = PaneManagerContextEditor.SaveLine(43337) - source; return backdrop == PaneManagerContextEditor.SaveLine(43341) ? PaneManagerContextEditor.SaveLine(43345) : (backdrop < source ? 1 : 0) == PaneManagerContextEditor.SaveLine(43349) ? PaneManagerContextEditor.SaveLine(43353) : (PaneManagerContextEditor.SaveLine(43357) * backdrop + source) / (source << PaneManagerContextEditor.SaveLine(43361)); }
        /// <summary>
        /// Mirror image of DisposeMethod: the backdrop, not the source, is inverted. The final
        /// quotient is subtracted from a constant.
        /// </summary>
        internal static int ExitAssistant(int backdrop, int source) { backdrop = PaneManagerContextEditor.SaveLine(43365) - backdrop; return backdrop == PaneManagerContextEditor.SaveLine(43369) ? PaneManagerContextEditor.SaveLine(43373) : (backdrop < source ? 1 : 0) == PaneManagerContextEditor.SaveLine(43377) ? PaneManagerContextEditor.SaveLine(43381) : PaneManagerContextEditor.SaveLine(43385) - (PaneManagerContextEditor.SaveLine(43389) * backdrop + source) / (source << PaneManagerContextEditor.SaveLine(43393)); }
        /// <summary>
        /// Three-way formula. A low source darkens the backdrop by a product term. Otherwise the
        /// backdrop moves toward a root value, which is a polynomial for small backdrops and
        /// Math.Sqrt above that bound.
        /// </summary>
        internal static int EditSymbol(int backdrop, int source)
        {
            if (source < PaneManagerContextEditor.SaveLine(43397))
            {
                return backdrop - ToggleDatabase(ToggleDatabase(PaneManagerContextEditor.SaveLine(43401) - (source << PaneManagerContextEditor.SaveLine(43405)), backdrop), PaneManagerContextEditor.SaveLine(43409) - backdrop);
            }
            int root;
            if (backdrop < PaneManagerContextEditor.SaveLine(43413))
            {
                root = ToggleDatabase(ToggleDatabase((backdrop << PaneManagerContextEditor.SaveLine(43417)) - PaneManagerContextEditor.SaveLine(43421), backdrop) + PaneManagerContextEditor.SaveLine(43425), backdrop);
            }
            else
            {
                // The square root is taken of the backdrop scaled by
                // PaneManagerContextEditor.AttachDrive, and the fractional part is dropped by the
                // int cast.
                root = (int)Math.Sqrt(PaneManagerContextEditor.AttachDrive(43429) * backdrop);
            }
            // Moves the backdrop toward root by the rounded product of the shifted source offset
            // and the distance root - backdrop.
            return backdrop + ToggleDatabase((source << PaneManagerContextEditor.SaveLine(43437)) - PaneManagerContextEditor.SaveLine(43441), root - backdrop);
        }
        /// <summary>
        /// Swaps the argument order for JoinEmulator, so the result keeps the base color's hue and
        /// spread but takes the luminosity of the red, green, blue triple.
        /// </summary>
        internal static void AttachNetwork(int red, int green, int blue, int baseRed, int baseGreen, int baseBlue, out int resultRed, out int resultGreen, out int resultBlue) { JoinEmulator(baseRed, baseGreen, baseBlue, red, green, blue, out resultRed, out resultGreen, out resultBlue); }
        /// <summary>
        /// Two steps: first the base is given the triple's luminosity, then CopyLine gives that
        /// result the channel spread of the triple.
        /// </summary>
        internal static void ReduceDialog(int red, int green, int blue, int baseRed, int baseGreen, int baseBlue, out int resultRed, out int resultGreen, out int resultBlue) { int tempRed, tempGreen, tempBlue; JoinEmulator(baseRed, baseGreen, baseBlue, red, green, blue, out tempRed, out tempGreen, out tempBlue); CopyLine(tempRed, tempGreen, tempBlue, red, green, blue, out resultRed, out resultGreen, out resultBlue); }
        internal static void JoinEmulator(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue) {
            // Weighted luminosity difference, with a rounding bias before the shift. It is added
            // equally to all three channels, which keeps the differences between channels.
            int delta = (lumRed - red) * PaneManagerContextEditor.SaveLine(43445) + (lumGreen - green) * PaneManagerContextEditor.SaveLine(43449) + (lumBlue - blue) * PaneManagerContextEditor.SaveLine(43453) + PaneManagerContextEditor.SaveLine(43457) >> PaneManagerContextEditor.SaveLine(43461);
            int newRed = red + delta; int newGreen = green + delta; int newBlue = blue + delta;
            // ORing the channels and masking catches any channel outside the allowed bits,
            // including negatives, whose sign bits survive the mask, in one test.
            if ((uint)((newRed | newGreen | newBlue) & PaneManagerContextEditor.SaveLine(43465)) > (uint)PaneManagerContextEditor.SaveLine(43469))
            {
                int luminosity = lumRed * PaneManagerContextEditor.SaveLine(43473) + lumGreen * PaneManagerContextEditor.SaveLine(43477) + lumBlue * PaneManagerContextEditor.SaveLine(43481) + PaneManagerContextEditor.SaveLine(43485) >> PaneManagerContextEditor.SaveLine(43489);
                int scale;
                if (delta > PaneManagerContextEditor.SaveLine(43493))
                {
                    // When the shift was upward, the scale pulls the highest channel onto the
                    // upper bound. The channels are then scaled about the luminosity, so
                    // luminosity is kept while the top is clipped.
                    int highest = Math.Max(newRed, Math.Max(newGreen, newBlue)); scale = (PaneManagerContextEditor.SaveLine(43497) - luminosity << PaneManagerContextEditor.SaveLine(43501)) / (highest - luminosity);
                }
                else
                {
                    // When the shift was downward, the scale pulls the lowest channel up to the
                    // lower bound, scaling about the same luminosity.
                    int lowest = Math.Min(newRed, Math.Min(newGreen, newBlue)); scale = (luminosity << PaneManagerContextEditor.SaveLine(43505)) / (luminosity - lowest);
                }
                // Rescales each channel's distance from luminosity by the fixed-point scale, with
                // rounding, so that the luminosity itself stays fixed.
                newRed = luminosity + ((newRed - luminosity) * scale + PaneManagerContextEditor.SaveLine(43509) >> PaneManagerContextEditor.SaveLine(43513));
                newGreen = luminosity + ((newGreen - luminosity) * scale + PaneManagerContextEditor.SaveLine(43517) >> PaneManagerContextEditor.SaveLine(43521));
                newBlue = luminosity + ((newBlue - luminosity) * scale + PaneManagerContextEditor.SaveLine(43525) >> PaneManagerContextEditor.SaveLine(43529));
            }
            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
        }
        /// <summary>
        /// Gives the first color the channel spread (maximum minus minimum) of the sat color while
        /// keeping the first color's luminosity, then clips back into range.
        /// </summary>
        internal static void CopyLine(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int lowest = Math.Min(red, Math.Min(green, blue));
            int highest = Math.Max(red, Math.Max(green, blue));
            // A gray input has no spread to scale, and the division below would be by zero. Green
            // is copied to all three outputs instead.
            if (lowest == highest)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }
            int satLowest = Math.Min(satRed, Math.Min(satGreen, satBlue));
            int satHighest = Math.Max(satRed, Math.Max(satGreen, satBlue));
            // Fixed-point ratio of the target spread to the current spread. For example, spreads
            // of 50 and 100 with a shift of 8 give 128, which halves each distance from
            // luminosity.
            int scale = (satHighest - satLowest << PaneManagerContextEditor.SaveLine(43533)) / (highest - lowest);
            int luminosity = red * PaneManagerContextEditor.SaveLine(43537) + green * PaneManagerContextEditor.SaveLine(43541) + blue * PaneManagerContextEditor.SaveLine(43545) + PaneManagerContextEditor.SaveLine(43549) >> PaneManagerContextEditor.SaveLine(43553);
            int newRed = luminosity + ((red - luminosity) * scale + PaneManagerContextEditor.SaveLine(43557) >> PaneManagerContextEditor.SaveLine(43561)); int newGreen = luminosity + ((green - luminosity) * scale + PaneManagerContextEditor.SaveLine(43565) >> PaneManagerContextEditor.SaveLine(43569)); int newBlue = luminosity + ((blue - luminosity) * scale + PaneManagerContextEditor.SaveLine(43573) >> PaneManagerContextEditor.SaveLine(43577));
            // Same out-of-range test as JoinEmulator. Both a low-side and a high-side scale are
            // computed, and the smaller one is applied, so that the channel furthest outside
            // decides how far all channels are pulled toward luminosity.
            if ((uint)((newRed | newGreen | newBlue) & PaneManagerContextEditor.SaveLine(43581)) > (uint)PaneManagerContextEditor.SaveLine(43585)) { int minimum = Math.Min(newRed, Math.Min(newGreen, newBlue)); int maximum = Math.Max(newRed, Math.Max(newGreen, newBlue)); int lowScale = minimum < PaneManagerContextEditor.SaveLine(43589) ? (luminosity << PaneManagerContextEditor.SaveLine(43593)) / (luminosity - minimum) : PaneManagerContextEditor.SaveLine(43597); int highScale = maximum > PaneManagerContextEditor.SaveLine(43601) ? (PaneManagerContextEditor.SaveLine(43605) - luminosity << PaneManagerContextEditor.SaveLine(43609)) / (maximum - luminosity) : PaneManagerContextEditor.SaveLine(43613); scale = Math.Min(lowScale, highScale); newRed = luminosity + ((newRed - luminosity) * scale + PaneManagerContextEditor.SaveLine(43617) >> PaneManagerContextEditor.SaveLine(43621)); newGreen = luminosity + ((newGreen - luminosity) * scale + PaneManagerContextEditor.SaveLine(43625) >> PaneManagerContextEditor.SaveLine(43629)); newBlue = luminosity + ((newBlue - luminosity) * scale + PaneManagerContextEditor.SaveLine(43633) >> PaneManagerContextEditor.SaveLine(43637)); }
            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
        }
    }
}
