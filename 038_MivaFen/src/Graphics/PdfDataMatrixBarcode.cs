/*
 * Encodes data as a Data Matrix symbol and draws it. Render calls EncodeData, which takes a fixed
 * encoder or picks one by comparing the three shared encoders, then turns GetData's bytes into
 * codewords. GetSymbolProperties picks a size entry that can hold them, and AddErrorCorrection
 * pads the codewords and appends interleaved error codewords. EmulatorToken's module map then
 * decides which codeword bits become dark squares. GetActualWidth and GetActualHeight repeat the
 * encoding and size lookup on each call and return 0 when nothing fits, whereas Render throws in
 * that case.
 */
using System;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents PDF Data Matrix barcode.
    /// </summary>
    public class PdfDataMatrixBarcode : Pdf2DBarcode
    {
        /// <summary>
        /// The field polynomial is passed with field size 256 to MenuItemEditor.DetachQueue for the
        /// error codewords; 0x12D is the Galois field polynomial of the Data Matrix standard.
        /// </summary>
        private const int fieldPolynomial = 0x12D;

        private DataMatrixBarcodeSize barcodeSize;
        private DataMatrixEncoding dataEncoding;

        /// <summary>
        /// Initialize a new instance of the PdfDataMatrixBarcode class.
        /// </summary>
        public PdfDataMatrixBarcode()
        {
            this.barcodeSize = DataMatrixBarcodeSize.Auto;
            this.dataEncoding = DataMatrixEncoding.ASCII;

            this.QuietZones.Left = this.QuietZones.Right = this.QuietZones.Top = this.QuietZones.Bottom = 1.0;
        }

        /// <summary>
        /// GetSymbolProperties searches this table in order and also indexes it by the integer
        /// value of BarcodeSize. The order of entries must therefore match the
        /// DataMatrixBarcodeSize members: 24 square sizes first, then 6 rectangular ones.
        /// </summary>
        private static ToolbarDictionary[] symbolProperties = new ToolbarDictionary[] 
        {
            new ToolbarDictionary(10, 10, 1, 1, 3, 5, 1, 3),
            new ToolbarDictionary(12, 12, 1, 1, 5, 7, 1, 5),
            new ToolbarDictionary(14, 14, 1, 1, 8, 10, 1, 8),
            new ToolbarDictionary(16, 16, 1, 1, 12, 12, 1, 12),
            new ToolbarDictionary(18, 18, 1, 1, 18, 14, 1, 18),
            new ToolbarDictionary(20, 20, 1, 1, 22, 18, 1, 22),
            new ToolbarDictionary(22, 22, 1, 1, 30, 20, 1, 30),
            new ToolbarDictionary(24, 24, 1, 1, 36, 24, 1, 32),
            new ToolbarDictionary(26, 26, 1, 1, 44, 28, 1, 44),
            new ToolbarDictionary(32, 32, 2, 2, 62, 36, 1, 62),
            new ToolbarDictionary(36, 36, 2, 2, 86, 42, 1, 86),
            new ToolbarDictionary(40, 40, 2, 2, 114, 48, 1, 114),
            new ToolbarDictionary(44, 44, 2, 2, 144, 56, 1, 144),
            new ToolbarDictionary(48, 48, 2, 2, 174, 68, 1, 174),
            new ToolbarDictionary(52, 52, 2, 2, 204, 84, 2, 102),
            new ToolbarDictionary(64, 64, 4, 4, 280, 112, 2, 140),
            new ToolbarDictionary(72, 72, 4, 4, 368, 144, 4, 92),
            new ToolbarDictionary(80, 80, 4, 4, 456, 192, 4, 114),
            new ToolbarDictionary(88, 88, 4, 4, 576, 224, 4, 144),
            new ToolbarDictionary(96, 96, 4, 4, 696, 272, 4, 174),
            new ToolbarDictionary(104, 104, 4, 4, 816, 336, 6, 136),
            new ToolbarDictionary(120, 120, 6, 6, 1050, 408, 6, 175),
            new ToolbarDictionary(132, 132, 6, 6, 1304, 496, 8, 163),
            new ToolbarDictionary(144, 144, 6, 6, 1558, 620, 10, 156),
            new ToolbarDictionary(8, 18, 1, 1, 5, 7, 1, 5),
            new ToolbarDictionary(8, 32, 2, 1, 10, 11, 1, 10),
            new ToolbarDictionary(12, 26, 1, 1, 16, 14, 1, 16),
            new ToolbarDictionary(12, 36, 2, 1, 22, 18, 1, 22),
            new ToolbarDictionary(16, 36, 2, 1, 32, 24, 1, 32),
            new ToolbarDictionary(16, 48, 2, 1, 49, 28, 1, 49)
        };

        /// <summary>
        /// These encoders are static, so all barcode instances share the same three objects.
        /// </summary>
        private static PartitionProvider asciiEncoder = new PartitionProvider();
        private static DriveLoader numericEncoder = new DriveLoader();
        private static PartitionStack base256Encoder = new PartitionStack();

        /// <summary>
        /// Gets or sets barcode size.
        /// </summary>
        public DataMatrixBarcodeSize BarcodeSize
        {
            get { return this.barcodeSize; }
            set { this.barcodeSize = value; }
        }
        /// <summary>
        /// Gets or sets data encoding.
        /// </summary>
        public DataMatrixEncoding DataEncoding
        {
            get { return this.dataEncoding; }
            set { this.dataEncoding = value; }
        }

        /// <summary>
        /// Gets data matrix width.
        /// </summary>
        protected override double GetActualWidth()
        {
            // Returns 0 when no size entry can hold the encoded data, instead of throwing as
            // Render does.
            double workWidth = 0.0;

            byte[] data = this.EncodeData();

            ToolbarDictionary dataMatrixProperties = this.GetSymbolProperties(data);

            if (dataMatrixProperties != null)
            {
                // Symbol modules times the module size, plus DeleteAssembly and UncheckComponent
                // modules of margin. DeleteAssembly is the same left margin that Render adds
                // before drawing.
                workWidth = dataMatrixProperties.BuildActivity * this.xDimension + (this.DeleteAssembly + this.UncheckComponent) * this.xDimension;
            }

            return workWidth;
        }
        /// <summary>
        /// Gets data matrix height.
        /// </summary>
        protected override double GetActualHeight()
        {
            double workHeight = 0.0;

            byte[] data = this.EncodeData();

            ToolbarDictionary dataMatrixProperties = this.GetSymbolProperties(data);

            if (dataMatrixProperties != null)
            {
                // Height also scales by xDimension because modules are square; Render sets
                // yDimension equal to xDimension.
                workHeight = dataMatrixProperties.ProcessLine * this.xDimension + (this.TestFunction + this.CheckAddin) * this.xDimension;
            }

            return workHeight;
        }

        /// <summary>
        /// Randomizes a pad codeword using the 253 state algorithm.
        /// </summary>
        /// <param name="padCodeword">Pad codeword.</param>
        /// <param name="position">Position.</param>
        /// <returns>Randomized codeword.</returns>
        public byte Randomize253State(int padCodeword, int position)
        {
            // Example: position 1 gives id = (149 * 2) % 253 + 1 = 46, so pad 129 becomes 175.
            int id = ((149 * (position + 1)) % 253) + 1;
            int tempVar = padCodeword + id;
            // Sums above 254 wrap by subtracting 254 rather than by taking a modulus. Example:
            // position 5 gives id 136, and 129 + 136 = 265 becomes 11.
            if (tempVar <= 254)
            {
                return (Byte)tempVar;
            }
            return (byte)(tempVar - 254);
        }

        private DataMatrixEncoding GetDataEncoding()
        {
            DataMatrixEncoding encoding = DataMatrixEncoding.ASCII;

            // Any nonzero encoding value is used as set; only the enum's zero value leads to the
            // automatic choice below.
            if (this.dataEncoding != 0)
            {
                encoding = this.dataEncoding;
            }
            else
            {
                byte[] data = this.GetData();

                // A result of int.MaxValue from the numeric encoder means it cannot take this
                // data. Any other result picks Numeric, whatever the other two encoders return.
                int numeric = numericEncoder.DetachQueue(data);
                int ascii = asciiEncoder.DetachQueue(data);
                int base256 = base256Encoder.DetachQueue(data);

                if (numeric != int.MaxValue)
                {
                    encoding = DataMatrixEncoding.Numeric;
                }
                else
                {
                    // Base256 is chosen only when its value is strictly smaller; a tie keeps
                    // ASCII.
                    if (base256 < ascii)
                    {
                        encoding = DataMatrixEncoding.Base256;
                    }
                    else
                    {
                        encoding = DataMatrixEncoding.ASCII;
                    }
                }
            }
            return encoding;
        }
        private Disk GetEncoder(DataMatrixEncoding encoding)
        {
            Disk encoder = null;
                        
            switch (encoding)
            {
                case DataMatrixEncoding.Numeric:
                    {
                        encoder = numericEncoder;
                        break;
                    }
                case DataMatrixEncoding.Base256:
                    {
                        encoder = base256Encoder;
                        break;
                    }
                // ASCII and any other encoding value fall through to the ASCII encoder.
                default:
                    encoder = asciiEncoder;
                    break;
            }

            return encoder;
        }
        private byte[] EncodeData()
        {
            DataMatrixEncoding encoding = this.GetDataEncoding();

            // GetData is called again here, in addition to the call inside GetDataEncoding during
            // the automatic choice.
            return this.GetEncoder(encoding).GeneratePlugin(this.GetData());
        }
        private ToolbarDictionary GetSymbolProperties(byte[] data)
        {
            ToolbarDictionary properties = null;

            if (this.barcodeSize != DataMatrixBarcodeSize.Auto)
            {
                // For a fixed size, data longer than that entry's AllocateResource yields null
                // instead of moving to a larger size.
                properties = symbolProperties[(int)this.barcodeSize];

                if (data.Length > properties.AllocateResource)
                {
                    properties = null;
                }
            }
            else
            {
                // In Auto mode the first entry in table order whose AllocateResource is at least
                // the codeword count is taken; the result is null when none fits.
                for (int i = 0; i < symbolProperties.Length; ++i)
                {
                    if (data.Length <= symbolProperties[i].AllocateResource)
                    {
                        properties = symbolProperties[i];
                        break;
                    }
                }
            }

            return properties;
        }
        private byte[] PadData(byte[] data, ToolbarDictionary properties)
        {
            byte[] newData = data;

            // Data already at capacity is returned as the same array, without copying.
            if (data.Length < properties.AllocateResource)
            {
                newData = new byte[properties.AllocateResource];
                Array.Copy(data, 0, newData, 0, data.Length);

                for (int i = data.Length; i < newData.Length; ++i)
                {
                    // The first pad codeword is a plain 129 and later ones are randomized by their
                    // index. Example: 3 codewords padded to capacity 5 give d0, d1, d2, 129, 115,
                    // since Randomize253State(129, 4) = 129 + 240 - 254.
                    if (i == data.Length)
                    {
                        newData[i] = 129;
                    }
                    else
                    {
                        newData[i] = this.Randomize253State(129, i);
                    }
                }
            }

            return newData;
        }
        private byte[] AddErrorCorrection(byte[] data, ToolbarDictionary properties)
        {
            byte[] generatorData = null;

            byte[] fullData = this.PadData(data, properties);

            // With a single block, the error codewords for the whole padded data are appended
            // after it.
            if (properties.EnableMemory == 1)
            {
                byte[] errorCodes = MenuItemEditor.DetachQueue(fullData, properties.AllocateReference, 256, fieldPolynomial);

                // The result is one element shorter than errorCodes because the last element of
                // the returned array is not copied.
                generatorData = new byte[fullData.Length + errorCodes.Length - 1];
                Array.Copy(fullData, 0, generatorData, 0, fullData.Length);
                Array.Copy(errorCodes, 0, generatorData, fullData.Length, errorCodes.Length - 1);
            }
            else
            {
                // Only the 144 by 144 entry uses shorter final blocks.
                bool fullInterleave = properties.ProcessLine == 144 && properties.BuildActivity == 144;

                byte[][] blockData = new byte[properties.EnableMemory][];
                byte[][] generatedBlockData = new byte[properties.EnableMemory][];

                int blockCodewordDataCount = properties.BatchBuildTemplate;
                // Each block gets an equal share of the AllocateReference error codewords.
                int blockErrorCodewordDataCount = properties.AllocateReference / properties.EnableMemory;

                for (int i = 0; i < properties.EnableMemory; ++i)
                {
                    blockData[i] = new byte[blockCodewordDataCount];
                }

                // Padded codeword p goes to block p % blocks at index p / blocks; with 2 blocks, p
                // = 5 lands in block 1 at index 2. Slots past the end of the padded data stay 0.
                for (int i = 0; i < blockCodewordDataCount; ++i)
                {
                    for (int j = 0; j < properties.EnableMemory; ++j)
                    {
                        int position = i * properties.EnableMemory + j;

                        if (position < fullData.Length)
                        {
                            blockData[j][i] = fullData[position];
                        }
                    }
                }

                for (int i = 0; i < properties.EnableMemory; ++i)
                {
                    int blockLength = blockData[i].Length;

                    // For the 144 size the last two blocks pass a length one shorter, so their
                    // final slot is not treated as data.
                    if (fullInterleave)
                    {
                        if (i >= properties.EnableMemory - 2)
                        {
                            --blockLength;
                        }
                    }

                    generatedBlockData[i] = MenuItemEditor.DetachQueue(blockData[i], blockLength, blockErrorCodewordDataCount, 256, fieldPolynomial);
                }

                byte[] errorCodes = new byte[properties.AllocateReference];

                // Error codewords are interleaved the same way: block j's i-th codeword goes to
                // position i * blocks + j, after all data codewords.
                for (int i = 0; i < blockErrorCodewordDataCount; ++i)
                {
                    for (int j = 0; j < properties.EnableMemory; ++j)
                    {
                        errorCodes[i * properties.EnableMemory + j] = generatedBlockData[j][i];
                    }
                }

                generatorData = new byte[fullData.Length + errorCodes.Length];
                Array.Copy(fullData, 0, generatorData, 0, fullData.Length);
                Array.Copy(errorCodes, 0, generatorData, fullData.Length, errorCodes.Length);
            }

            return generatorData;
        }

        /// <summary>
        /// Renders data matrix barcode.
        /// </summary>
        protected internal override void Render()
        {
            byte[] data = this.EncodeData();

            ToolbarDictionary dataMatrixProperties = this.GetSymbolProperties(data);

            // This throws when the data fits no size, or does not fit the fixed BarcodeSize; the
            // message text comes from FileCollection.DetachQueue.
            if (dataMatrixProperties == null)
            {
                throw new PdfBarcodeException(FileCollection.DetachQueue(29363));
            }

            byte[] generatorData = this.AddErrorCorrection(data, dataMatrixProperties);

            EmulatorToken dataMatrixMatrixCreator = new EmulatorToken();

            // The map has TestStub rows of ToggleForm entries each and is read below at r *
            // ToggleForm + c.
            int[] matrix = dataMatrixMatrixCreator.BuildActivity(dataMatrixProperties.TestStub, dataMatrixProperties.ToggleForm);

            double xDimension = this.xDimension;
            // Modules are square: both dimensions use xDimension.
            double yDimension = this.xDimension;

            double xOffset = this.left;
            double yOffset = this.filterInitialized;

            // The background fills the full Width and Height first, so the bars drawn afterwards
            // sit on top of it.
            if (this.backgroundColor != null)
            {
               this.userDataInitialized.JoinPlugin(xOffset, yOffset, this.Width, this.Height, this.backgroundColor);
            }

            // Moves inside the left and top margins before drawing the region frames.
            xOffset += this.DeleteAssembly * this.xDimension;
            yOffset += this.TestFunction * this.xDimension;

            double x1, y1, y2;

            // Each data region spans its own modules plus two frame modules in each direction.
            double wide = (dataMatrixProperties.DisconnectPlugin + 2) * xDimension;
            double high = (dataMatrixProperties.DisconnectCommand + 2) * yDimension;

            int colNo, rowNo;

            // Each region's frame is drawn as a solid left column and a solid bottom row. Dark
            // modules then go at odd positions along the top row and the right column, giving the
            // alternating edges.
            for (rowNo = 0; rowNo < dataMatrixProperties.PrintActivity; ++rowNo)
            {
                for (colNo = 0; colNo < dataMatrixProperties.ListDatabase; ++colNo)
                {
                    x1 = xOffset + colNo * wide;
                    y1 = yOffset + rowNo * high;

                    // y2 is the top of this region's bottom frame row.
                    y2 = yOffset + rowNo * high + high - yDimension;

                    this.userDataInitialized.JoinPlugin(x1, y1, xDimension, high, this.barColor);
                    this.userDataInitialized.JoinPlugin(x1, y2, wide, yDimension, this.barColor);

                    int clcNo, rcNo;

                    for (clcNo = 0; clcNo < dataMatrixProperties.DisconnectPlugin; ++clcNo)
                    {
                        if ((clcNo % 2) == 1)
                        {
                            x1 = xOffset + colNo * wide + xDimension + clcNo * xDimension;

                            this.userDataInitialized.JoinPlugin(x1, y1, xDimension, yDimension, this.barColor);
                        }
                    }

                    for (rcNo = 0; rcNo < dataMatrixProperties.DisconnectCommand; ++rcNo)
                    {
                        if ((rcNo % 2) == 1)
                        {
                            y1 = yOffset + rowNo * high + rcNo * yDimension;
                            x1 = xOffset + colNo * wide + wide - xDimension;

                            this.userDataInitialized.JoinPlugin(x1, y1, xDimension, yDimension, this.barColor);
                        }
                    }
                }
            }

            // Data modules start one module inside the frame's left column and top row.
            xOffset = this.left + this.DeleteAssembly * this.xDimension + this.xDimension;
            yOffset = this.filterInitialized + this.TestFunction * this.xDimension + yDimension;

            int r, c;
            int cLimit = dataMatrixProperties.TestStub;
            int rLimit = dataMatrixProperties.ToggleForm;

            // Despite the names, cLimit bounds the rows r and rLimit bounds the columns c.
            for (r = 0; r < cLimit; ++r)
            {
                for (c = 0; c < rLimit; ++c)
                {
                    // A value of 0 is light, 1 is always dark, and any other value names a
                    // codeword bit.
                    int v = matrix[r * dataMatrixProperties.ToggleForm + c];

                    if (v != 0)
                    {
                        x1 = xOffset + c * xDimension;
                        y1 = yOffset + r * yDimension;

                        // Adds two frame modules for every region boundary crossed; with
                        // DisconnectPlugin 14, column 15 shifts right by 2 modules.
                        x1 += (c / dataMatrixProperties.DisconnectPlugin) * 2.0 * xDimension;
                        y1 += (r / dataMatrixProperties.DisconnectCommand) * 2.0 * yDimension;

                        if (v == 1)
                        {
                            this.userDataInitialized.JoinPlugin(x1, y1, xDimension, yDimension, this.barColor);
                        }
                        else
                        {
                            // The value is read as v = 10 * (codeword index + 1) + bit number,
                            // where bit 1 is the most significant. Example: v = 23 reads
                            // generatorData[1] shifted right by 5, which is its third bit from the
                            // top.
                            int bl = (v / 10) - 1, bb = (v % 10);

                            if ((((byte)(generatorData[bl] >> (8 - bb))) & 1) == 1)
                            {
                                this.userDataInitialized.JoinPlugin(x1, y1, xDimension, yDimension, this.barColor);
                            }
                        }
                    }
                }
            }
        }
    }
}
