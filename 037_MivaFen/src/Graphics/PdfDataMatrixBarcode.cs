/*
 * Renders a DataMatrix barcode. The data is encoded in a chosen or automatically picked mode and
 * fitted to a symbol size from barcodeMap. It is then padded and extended with Reed-Solomon error
 * codewords, and finally laid out through a placement matrix and drawn module by module.
 * GetActualWidth, GetActualHeight and Render each repeat the encode-and-fit steps, so measured
 * size and drawing follow the current data, BarcodeSize and DataEncoding. Render throws when no
 * size holds the data, while the size methods return zero in that case. The three encoders are
 * static and shared by every instance.
 */
using System;
using System.Windows;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents PDF DataMatrix barcode.
    /// </summary>
    public class PdfDataMatrixBarcode : Pdf2DBarcode
    {
        /// <summary>
        /// Polynomial for the 256-element field passed to every Reed-Solomon call in
        /// GenerateMessage; 301 is 0x12D, that is x^8+x^5+x^3+x^2+1.
        /// </summary>
        private const int PrimitivePolynomial = 301;
        /// <summary>
        /// First pad value written straight after the data; every later pad position gets this
        /// value passed through Randomize253State instead.
        /// </summary>
        private const byte PadCodeword = 129;

        private DataMatrixBarcodeSize barcodeSize;
        private DataMatrixEncoding dataEncoding;

        /// <summary>
        /// One row per symbol size. A fixed size is looked up by the enum's integer value, and Auto
        /// scans rows in order, so row order must line up with DataMatrixBarcodeSize and also
        /// decides which size auto sizing picks first.
        /// </summary>
        private static FileTree[] barcodeMap = new FileTree[]
        {
            new FileTree(10, 10, 1, 1, 3, 5, 1, 3),
            new FileTree(12, 12, 1, 1, 5, 7, 1, 5),
            new FileTree(14, 14, 1, 1, 8, 10, 1, 8),
            new FileTree(16, 16, 1, 1, 12, 12, 1, 12),
            new FileTree(18, 18, 1, 1, 18, 14, 1, 18),
            new FileTree(20, 20, 1, 1, 22, 18, 1, 22),
            new FileTree(22, 22, 1, 1, 30, 20, 1, 30),
            new FileTree(24, 24, 1, 1, 36, 24, 1, 32),
            new FileTree(26, 26, 1, 1, 44, 28, 1, 44),
            new FileTree(32, 32, 2, 2, 62, 36, 1, 62),
            new FileTree(36, 36, 2, 2, 86, 42, 1, 86),
            new FileTree(40, 40, 2, 2, 114, 48, 1, 114),
            new FileTree(44, 44, 2, 2, 144, 56, 1, 144),
            new FileTree(48, 48, 2, 2, 174, 68, 1, 174),
            new FileTree(52, 52, 2, 2, 204, 84, 2, 102),
            new FileTree(64, 64, 4, 4, 280, 112, 2, 140),
            new FileTree(72, 72, 4, 4, 368, 144, 4, 92),
            new FileTree(80, 80, 4, 4, 456, 192, 4, 114),
            new FileTree(88, 88, 4, 4, 576, 224, 4, 144),
            new FileTree(96, 96, 4, 4, 696, 272, 4, 174),
            new FileTree(104, 104, 4, 4, 816, 336, 6, 136),
            new FileTree(120, 120, 6, 6, 1050, 408, 6, 175),
            new FileTree(132, 132, 6, 6, 1304, 496, 8, 163),
            new FileTree(144, 144, 6, 6, 1558, 620, 10, 156),
            new FileTree(8, 18, 1, 1, 5, 7, 1, 5),
            new FileTree(8, 32, 2, 1, 10, 11, 1, 10),
            new FileTree(12, 26, 1, 1, 16, 14, 1, 16),
            new FileTree(12, 36, 2, 1, 22, 18, 1, 22),
            new FileTree(16, 36, 2, 1, 32, 24, 1, 32),
            new FileTree(16, 48, 2, 1, 49, 28, 1, 49)
        };

        /// <summary>
        /// GetModeDataEncodation hands these out through their common TeltanexLoader type, and
        /// CheckUserSetting asks all three for lengths when the encoding is Auto.
        /// </summary>
        private static PageProvider asciiModeDataEncodation = new PageProvider();
        private static DriveSet numericModeDataEncodation = new DriveSet();
        private static AspectLayout base256ModeDataEncodation = new AspectLayout();

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDataMatrixBarcode"/> class.
        /// </summary>
        public PdfDataMatrixBarcode()
        {
            // Defaults: smallest fitting size, ASCII encoding and a quiet zone of 1 on every side.
            barcodeSize = DataMatrixBarcodeSize.Auto;
            dataEncoding = DataMatrixEncoding.ASCII;
            QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 1;
        }

        /// <summary>
        /// Gets or sets size of barcode.
        /// </summary>
        public DataMatrixBarcodeSize BarcodeSize
        {
            get
            {
                return barcodeSize;
            }
            set
            {
                // No validation here; a fixed size too small for the data shows up later as a zero
                // actual size and an exception from Render.
                barcodeSize = value;
            }
        }

        /// <summary>
        /// Gets or sets data encoding method.
        /// </summary>
        public DataMatrixEncoding DataEncoding
        {
            get
            {
                return dataEncoding;
            }
            set
            {
                // Auto makes CheckUserSetting pick a mode from the data each time the barcode is
                // measured or rendered.
                dataEncoding = value;
            }
        }

        /// <summary>
        /// Gets the actual barcode width.
        /// </summary>
        /// <returns>Barcode width.</returns>
        protected override double GetActualWidth()
        {
            // Stays zero when no symbol size holds the data, instead of throwing as Render does.
            double result = 0;

            byte[] bytes = ConvertDataToBytes();

            FileTree barcodeElement = GetBarcodeElement(bytes);
            if (barcodeElement != null)
            {
                // Symbol module count times the module size, plus the two extra margin counts,
                // which are also scaled by xDimension.
                result = barcodeElement.SelectAssistant * xDimension + (CleanConfig + DisconnectWindow) * xDimension;
            }

            return result;
        }

        /// <summary>
        /// Gets the actual barcode height.
        /// </summary>
        /// <returns>Barcode height.</returns>
        protected override double GetActualHeight()
        {
            double result = 0;

            byte[] bytes = ConvertDataToBytes();

            FileTree barcodeElement = GetBarcodeElement(bytes);
            if (barcodeElement != null)
            {
                // Mirrors the width calculation with the vertical module count and margins; both
                // use xDimension, so modules come out square.
                result = barcodeElement.CloseConnection * xDimension + (DisableXmlFile + RebuildConnection) * xDimension;
            }

            return result;
        }

        /// <summary>
        /// Calculates codeword plain text pad-character randomizing value.
        /// </summary>
        /// <param name="padCodeword">The codeword pad-character with less than 253.</param>
        /// <param name="position">Position in codeword where is pad-character placed.</param>
        /// <returns>The randomized pad-character according to specification with range from 1 to 254 including.</returns>
        public byte Randomize253State(int padCodeword, int position)
        {
            // pseudo-random number used in randomizing algorithm for codeword pad-character in
            // plain-text form where padCodeword is codeword pad-character with range 130 and less
            // and position is position in codeword string of padCodeword starting at 0 with range from 0 to 2423
            int pseudoRandom = ((149 * (position + 1)) % 253) + 1;

            // temporary variable for randomized codeword
            int tempCodeword = padCodeword + pseudoRandom;
            // Worked example with the values GetTunedData passes: padCodeword 129 at position 5
            // gives pseudoRandom (149*6)%253+1 = 136, a sum of 265, which wraps to 11.
            if (tempCodeword <= 254)
            {
                return (byte)tempCodeword;
            }

            // For padCodeword 129, unwrapped results fall in 130..254 and wrapped ones in 1..128.
            return (byte)(tempCodeword - 254);
        }

        /// <summary>
        /// Check user setting
        /// </summary>
        private DataMatrixEncoding CheckUserSetting()
        {
            DataMatrixEncoding encoding = DataMatrixEncoding.ASCII;
            // An explicit user choice is returned without checking that the data suits that mode.
            if (dataEncoding != DataMatrixEncoding.Auto)
            {
                encoding = dataEncoding;
            }
            else
            {
                byte[] bytes = GetData();
                // Each encoder reports a length for the raw data; the code treats Int32.MaxValue
                // from the numeric encoder as meaning numeric mode does not apply.
                int numericLength = numericModeDataEncodation.BatchBuildMethod(bytes);
                int asciiLength = asciiModeDataEncodation.BatchBuildMethod(bytes);
                int base256Length = base256ModeDataEncodation.BatchBuildMethod(bytes);
                // Numeric wins whenever it applies, with no length comparison; otherwise Base256
                // is chosen only when strictly shorter than ASCII, so a tie stays ASCII.
                if (numericLength != Int32.MaxValue)
                {
                    encoding = DataMatrixEncoding.Numeric;
                }
                else if (base256Length < asciiLength)
                {
                    encoding = DataMatrixEncoding.Base256;
                }
                else
                {
                    encoding = DataMatrixEncoding.ASCII;
                }
            }

            return encoding;
        }

        /// <summary>
        /// Get data encodation modality
        /// </summary>
        /// <param name="encoding">Data encoding method.</param>
        /// <returns>The encoder for the given method.</returns>
        private TeltanexLoader GetModeDataEncodation(DataMatrixEncoding encoding)
        {
            TeltanexLoader obj = null;
            // Any value other than Base256 and Numeric, including ASCII and Auto, gets the ASCII
            // encoder.
            if (encoding == DataMatrixEncoding.Base256)
            {
                obj = base256ModeDataEncodation;
            }
            else if (encoding == DataMatrixEncoding.Numeric)
            {
                obj = numericModeDataEncodation;
            }
            else
            {
                obj = asciiModeDataEncodation;
            }

            return obj;
        }

        /// <summary>
        /// Reads the data and re-runs the mode choice on every call, so the width, height and
        /// render paths each perform a full encode.
        /// </summary>
        private byte[] ConvertDataToBytes()
        {
            DataMatrixEncoding encoding = CheckUserSetting();
            return GetModeDataEncodation(encoding).ConnectTemplate(GetData());
        }

        /// <summary>
        /// Gets barcode element
        /// </summary>
        /// <param name="data">Encoded data</param>
        /// <returns>DataMatrix size element, or null if the data does not fit.</returns>
        private FileTree GetBarcodeElement(byte[] data)
        {
            FileTree barcodeElement = null;

            if (barcodeSize != DataMatrixBarcodeSize.Auto)
            {
                // The enum value is used directly as the row index; if the encoded data exceeds
                // that row's capacity the result is null rather than a larger size.
                barcodeElement = barcodeMap[((int)barcodeSize)];

                if (data.Length > barcodeElement.OpenToolbar)
                {
                    barcodeElement = null;
                }
            }
            else
            {
                // Auto takes the first row in table order whose capacity holds the data, and
                // returns null if none does.
                for (int i = 0; i < barcodeMap.Length; i++)
                {
                    if (data.Length <= barcodeMap[i].OpenToolbar)
                    {
                        barcodeElement = barcodeMap[i];
                        break;
                    }
                }
            }

            return barcodeElement;
        }

        /// <summary>
        /// Tune encoded data according to size and pad with padding codeword sequence.
        /// </summary>
        /// <param name="data">Encoded data</param>
        /// <param name="element">DataMatrix size element</param>
        /// <returns>Tuned encoded data</returns>
        private byte[] GetTunedData(byte[] data, FileTree element)
        {
            byte[] dest = data;
            // Data already at or above capacity is returned as the same array, not a copy.
            if (data.Length < element.OpenToolbar)
            {
                dest = new byte[element.OpenToolbar];

                Array.Copy(data, 0, dest, 0, data.Length);

                for (int i = data.Length; i < dest.Length; i++)
                {
                    // Only the first pad slot gets the plain PadCodeword; each later slot i gets
                    // Randomize253State(PadCodeword, i), with i counted from the start of the
                    // whole buffer. Example: 3 data bytes in a 5-byte capacity give 129 at index 3
                    // and Randomize253State(129, 4) at index 4.
                    if (i == data.Length)
                    {
                        dest[i] = PadCodeword;
                    }
                    else
                    {
                        dest[i] = Randomize253State(PadCodeword, i);
                    }
                }
            }

            return dest;
        }

        /// <summary>
        /// Generates encoded data into network with Reed-Solomon correction coding
        /// </summary>
        /// <param name="data">Encoded data</param>
        /// <param name="element">DataMatrix size element</param>
        /// <returns>Network of encoded data</returns>
        private byte[] GenerateMessage(byte[] data, FileTree element)
        {
            byte[] result = null;

            byte[] input = GetTunedData(data, element);

            // Single block: one Reed-Solomon call over the padded data, passing SaveQueue, the
            // field size 256 and the polynomial, with the returned codewords appended after the
            // data.
            if (element.ToggleAspect == 1)
            {
                byte[] errorCodewords = ConnectionStack.BatchBuildMethod(input, element.SaveQueue, 256, PrimitivePolynomial);
                result = new byte[input.Length + errorCodewords.Length - 1];

                Array.Copy(input, 0, result, 0, input.Length);
                Array.Copy(errorCodewords, 0, result, input.Length, errorCodewords.Length - 1);
            }
            else
            {
                // Only a size whose two dimensions are both 144 treats its last two blocks as one
                // codeword shorter.
                bool shorterLastBlocks = element.CloseConnection == 144 && element.SelectAssistant == 144;

                byte[][] dataCodewords = new byte[element.ToggleAspect][];
                byte[][] errorCodewords = new byte[element.ToggleAspect][];

                int blockLen = element.HideDialog;
                // Error codewords are split evenly across blocks; integer division drops any
                // remainder.
                int blockErrorLen = element.SaveQueue / element.ToggleAspect;

                for (int i = 0; i < element.ToggleAspect; i++)
                {
                    dataCodewords[i] = new byte[blockLen];
                }

                // Data codewords are dealt round-robin: input index c*blocks+b goes to block b,
                // position c. With 2 blocks, input d0 d1 d2 d3 gives block 0 = d0 d2 and block 1 =
                // d1 d3. Slots whose index runs past the input stay zero.
                for (int c = 0; c < blockLen; c++)
                {
                    for (int b = 0; b < element.ToggleAspect; b++)
                    {
                        int index = c * element.ToggleAspect + b;
                        if (index < input.Length)
                        {
                            dataCodewords[b][c] = input[index];
                        }
                    }
                }

                for (int i = 0; i < element.ToggleAspect; i++)
                {
                    int len = dataCodewords[i].Length;

                    // For the shorter blocks, the length passed to Reed-Solomon excludes the final
                    // slot of the block.
                    if (shorterLastBlocks)
                    {
                        if (i >= element.ToggleAspect - 2)
                        {
                            len--;
                        }
                    }

                    errorCodewords[i] = ConnectionStack.BatchBuildMethod(dataCodewords[i], len, blockErrorLen, 256, PrimitivePolynomial);
                }

                byte[] errorCodewordsInteravedNetwork = new byte[element.SaveQueue];

                // Error codewords are interleaved the same way: codeword i of block b lands at
                // i*blocks+b.
                for (int i = 0; i < blockErrorLen; i++)
                {
                    for (int b = 0; b < element.ToggleAspect; b++)
                    {
                        errorCodewordsInteravedNetwork[i * element.ToggleAspect + b] = errorCodewords[b][i];
                    }
                }

                // The data codewords keep their original order; only the error codewords are
                // interleaved after them.
                result = new byte[input.Length + +errorCodewordsInteravedNetwork.Length];

                Array.Copy(input, 0, result, 0, input.Length);

                Array.Copy(errorCodewordsInteravedNetwork, 0, result, input.Length, errorCodewordsInteravedNetwork.Length);
            }

            return result;
        }

        /// <summary>
        /// Renders barcode with specific data, size and color.
        /// </summary>
        protected internal override void Render()
        {
            byte[] bytes = ConvertDataToBytes();
            FileTree barcodeElement = GetBarcodeElement(bytes);
            if (barcodeElement == null)
            {
                // No size fits the data, so Render throws here where the size getters would return
                // zero.
                throw new PdfBarcodeException(MemoryInfo.BatchBuildMethod(29829));
            }

            byte[] message = GenerateMessage(bytes, barcodeElement);

            IconInfo placement = new IconInfo();
            // The placement array is read row-major, DeletePath rows by OpenDevice columns,
            // matching how the module loop below indexes it.
            int[] matrix = placement.SelectAssistant(barcodeElement.DeletePath, barcodeElement.OpenDevice);

            double boxWidth = xDimension;

            double boxHeight = xDimension;

            double left = this.left;

            double top = this.keywordsDisposed;

            // The background covers the whole Width by Height from the original origin, margins
            // included, and is drawn before any dark modules.
            if (backgroundColor != null)
            {
                // draw background
                firstFilter.AttachEmulator(left, top, Width, Height, backgroundColor);
            }

            // Shift past the leading margins so the region grid starts inside them.
            left += CleanConfig * xDimension;

            top += DisableXmlFile * xDimension;

            // Each data region spans its interior modules plus one border module on each side.
            double widthDataRegion = (barcodeElement.ShowDockingPane + 2) * boxWidth;
            double heightDataRegion = (barcodeElement.ReplaceFile + 2) * boxHeight;

            // Regions are tiled EditToolbar rows by GenerateMenuItem columns, each with solid left
            // and bottom edges and alternating top and right edges.
            for (int i = 0; i < barcodeElement.EditToolbar; i++)
            {
                for (int j = 0; j < barcodeElement.GenerateMenuItem; j++)
                {
                    // left border
                    firstFilter.AttachEmulator(left + j * widthDataRegion, top + i * heightDataRegion, boxWidth, heightDataRegion, barColor);

                    // bottom border
                    firstFilter.AttachEmulator(left + j * widthDataRegion, top + i * heightDataRegion + heightDataRegion - boxHeight, widthDataRegion, boxHeight, barColor);

                    // top alternating border
                    for (int k = 0; k < barcodeElement.ShowDockingPane; k++)
                    {
                        // Drawing only odd k, shifted one module right past the left border,
                        // produces the alternating pattern along the top.
                        if (k % 2 == 1)
                        {
                            firstFilter.AttachEmulator(left + j * widthDataRegion + boxWidth + k * boxWidth, top + i * heightDataRegion, boxWidth, boxHeight, barColor);
                        }
                    }

                    // right alternating border
                    for (int k = 0; k < barcodeElement.ReplaceFile; k++)
                    {
                        // Same alternation down the region's rightmost column, counted from the
                        // region's top row.
                        if (k % 2 == 1)
                        {
                            firstFilter.AttachEmulator(left + j * widthDataRegion + widthDataRegion - boxWidth, top + i * heightDataRegion + k * boxHeight, boxWidth, boxHeight, barColor);
                        }
                    }
                }
            }

            // Restart one module inside the first region so module (0,0) falls inside its borders.
            left = this.left + CleanConfig * xDimension + boxWidth;

            top = this.keywordsDisposed + DisableXmlFile * xDimension + boxHeight;

            // draw modules
            for (int i = 0; i < barcodeElement.DeletePath; i++)
            {
                for (int j = 0; j < barcodeElement.OpenDevice; j++)
                {
                    int matrixValue = matrix[i * barcodeElement.OpenDevice + j];

                    if (matrixValue != 0)
                    {
                        double x = left + j * boxWidth;

                        double y = top + i * boxHeight;

                        // Skip two border modules for each region boundary already crossed. With
                        // ShowDockingPane 14, column 15 lies in the second region and moves right
                        // by two modules.
                        x += (j / barcodeElement.ShowDockingPane) * 2 * boxWidth;

                        y += (i / barcodeElement.ReplaceFile) * 2 * boxHeight;

                        // A value of 1 is always dark; zero was skipped above.
                        if (matrixValue == 1)
                        {
                            firstFilter.AttachEmulator(x, y, boxWidth, boxHeight, barColor);
                        }
                        else
                        {
                            // Other values pack a codeword and a bit: value/10 - 1 is the index
                            // into message, and value%10 is the bit number, where 1 is the most
                            // significant bit. Value 23 reads (message[1] >> 5) & 1, the third bit
                            // from the top.
                            int quotient = (matrixValue / 10) - 1;
                            int remainder = matrixValue % 10;
                            if (((byte)(message[quotient] >> (8 - (remainder))) & 1) == 1)
                            {
                                firstFilter.AttachEmulator(x, y, boxWidth, boxHeight, barColor);
                            }
                        }
                    }
                }
            }
        }
    }
}
