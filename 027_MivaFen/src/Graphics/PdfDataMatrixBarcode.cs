using System;
using System.Text;

using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Describes DataMatrix barkode.
    /// </summary>
    public class PdfDataMatrixBarcode : Pdf2DBarcode
    {
        /// <summary>
        /// Field generator polynomial used for the error correction codewords.
        /// </summary>
        private const int fieldPolynomial = 301;

        /// <summary>
        /// Barcode size.
        /// </summary>
        private DataMatrixBarcodeSize barcodeSize;

        /// <summary>
        /// Barcode data encoding.
        /// </summary>
        private DataMatrixEncoding dataEncoding;

        /// <summary>
        /// Symbol size entries.
        /// </summary>
        private static OutlineList[] sizeEntries = new OutlineList[]
        {
            new OutlineList(10, 10, 1, 1, 3, 5, 1, 3),
            new OutlineList(12, 12, 1, 1, 5, 7, 1, 5),
            new OutlineList(14, 14, 1, 1, 8, 10, 1, 8),
            new OutlineList(16, 16, 1, 1, 12, 12, 1, 12),
            new OutlineList(18, 18, 1, 1, 18, 14, 1, 18),
            new OutlineList(20, 20, 1, 1, 22, 18, 1, 22),
            new OutlineList(22, 22, 1, 1, 30, 20, 1, 30),
            new OutlineList(24, 24, 1, 1, 36, 24, 1, 32),
            new OutlineList(26, 26, 1, 1, 44, 28, 1, 44),
            new OutlineList(32, 32, 2, 2, 62, 36, 1, 62),
            new OutlineList(36, 36, 2, 2, 86, 42, 1, 86),
            new OutlineList(40, 40, 2, 2, 114, 48, 1, 114),
            new OutlineList(44, 44, 2, 2, 144, 56, 1, 144),
            new OutlineList(48, 48, 2, 2, 174, 68, 1, 174),
            new OutlineList(52, 52, 2, 2, 204, 84, 2, 102),
            new OutlineList(64, 64, 4, 4, 280, 112, 2, 140),
            new OutlineList(72, 72, 4, 4, 368, 144, 4, 92),
            new OutlineList(80, 80, 4, 4, 456, 192, 4, 114),
            new OutlineList(88, 88, 4, 4, 576, 224, 4, 144),
            new OutlineList(96, 96, 4, 4, 696, 272, 4, 174),
            new OutlineList(104, 104, 4, 4, 816, 336, 6, 136),
            new OutlineList(120, 120, 6, 6, 1050, 408, 6, 175),
            new OutlineList(132, 132, 6, 6, 1304, 496, 8, 163),
            new OutlineList(144, 144, 6, 6, 1558, 620, 10, 156),
            new OutlineList(8, 18, 1, 1, 5, 7, 1, 5),
            new OutlineList(8, 32, 2, 1, 10, 11, 1, 10),
            new OutlineList(12, 26, 1, 1, 16, 14, 1, 16),
            new OutlineList(12, 36, 2, 1, 22, 18, 1, 22),
            new OutlineList(16, 36, 2, 1, 32, 24, 1, 32),
            new OutlineList(16, 48, 2, 1, 49, 28, 1, 49)
        };

        /// <summary>
        /// ASCII encoder.
        /// </summary>
        private static OutlineResolver asciiEncoder = new OutlineResolver();

        /// <summary>
        /// Numeric encoder.
        /// </summary>
        private static XmlFileManager numericEncoder = new XmlFileManager();

        /// <summary>
        /// Base256 encoder.
        /// </summary>
        private static TemplateInfo base256Encoder = new TemplateInfo();

        /// <summary>
        /// Gets or sets barcode size.
        /// </summary>
        public DataMatrixBarcodeSize BarcodeSize
        {
            get
            {
                return this.barcodeSize;
            }
            set
            {
                this.barcodeSize = value;
            }
        }

        /// <summary>
        /// Gets or sets barcode data encoding.
        /// </summary>
        public DataMatrixEncoding DataEncoding
        {
            get
            {
                return this.dataEncoding;
            }
            set
            {
                this.dataEncoding = value;
            }
        }

        /// <summary>
        /// Creates the PdfDataMatrixBarcode object instance.
        /// </summary>
        public PdfDataMatrixBarcode()
            : base()
        {
            barcodeSize = DataMatrixBarcodeSize.Auto;
            dataEncoding = DataMatrixEncoding.ASCII;
            QuietZones.Left = QuietZones.Top = QuietZones.Right = QuietZones.Bottom = 1;
        }

        /// <summary>
        /// Gets barcode width that includes barcode and quiet zones.
        /// </summary>
        /// <returns>Barcod width.</returns>
        protected override double GetActualWidth()
        {
            // The data is encoded again on every call, so the width always follows the current
            // data and settings. It stays 0 when no symbol size fits the data.
            double retVal = 0;

            byte[] data = this.EncodeData();

            OutlineList sizeEntry = this.GetSizeEntry(data);
            if (sizeEntry != null)
            {
                // Width is the module count of the symbol plus the left and right quiet zones, all
                // in x-dimension units. For example, a 10 x 10 symbol with quiet zones of 1 and
                // x-dimension 2 gives (10 + 1 + 1) * 2 = 24.
                retVal = sizeEntry.SelectTreeNode * this.xDimension + (this.DetachView + this.ConnectDrive) * this.xDimension;
            }

            return retVal;
        }

        /// <summary>
        /// Gets barcode height that includes barcode and quiet zones.
        /// </summary>
        /// <returns>Barcode height.</returns>
        protected override double GetActualHeight()
        {
            double retVal = 0;

            byte[] data = this.EncodeData();

            OutlineList sizeEntry = this.GetSizeEntry(data);
            if (sizeEntry != null)
            {
                // Height uses the same rule as the width but takes the other size field and the
                // top and bottom quiet zones. Because rectangular entries differ in the two sizes,
                // the width and height must each read their own field.
                retVal = sizeEntry.DisposeMethod * this.xDimension + (this.UncheckMenu + this.GenerateEditor) * this.xDimension;
            }

            return retVal;
        }

        /// <summary>
        /// Returns Randomized 253-state codeword.
        /// </summary>
        /// <param name="padCodeword">Pad codeword.</param>
        /// <param name="position">Codeword position.</param>
        /// <returns>Randomized 253-state codeword.</returns>
        public byte Randomize253State(int padCodeword, int position)
        {
            // one-based index
            int temp = (149 * (position + 1) % 253) + 1;
            int ring = padCodeword + temp;
            // Any value above 254 wraps by subtracting 254, which keeps the result within one
            // byte.
            if (ring <= 254)
            {
                return (byte)ring;
            }

            return (byte)(ring - 254);
        }

        /// <summary>
        /// Gets an encoding scheme for the current barcode.
        /// </summary>
        /// <returns>Encoding scheme.</returns>
        private DataMatrixEncoding GetEncodingScheme()
        {
            DataMatrixEncoding enc = DataMatrixEncoding.ASCII;
            if (this.dataEncoding != DataMatrixEncoding.Auto)
            {
                enc = this.dataEncoding;
            }
            else
            {
                byte[] data = this.GetData();

                int numericLength = numericEncoder.CloneDirectory(data);
                int asciiLength = asciiEncoder.CloneDirectory(data);
                int base256Length = base256Encoder.CloneDirectory(data);

                // Numeric is picked whenever its encoder does not report Int32.MaxValue, which
                // appears to mean the data can be encoded that way. Base256 is used only when it
                // is strictly shorter than ASCII, so a tie goes to ASCII.
                if (numericLength != Int32.MaxValue)
                {
                    enc = DataMatrixEncoding.Numeric;
                }
                else if (base256Length < asciiLength)
                {
                    enc = DataMatrixEncoding.Base256;
                }
                else
                {
                    enc = DataMatrixEncoding.ASCII;
                }
            }

            return enc;
        }

        /// <summary>
        /// Gets the encoder for the specified encoding scheme.
        /// </summary>
        /// <param name="value">Encoding scheme.</param>
        /// <returns>Encoder object.</returns>
        private DiskInfo GetEncoder(DataMatrixEncoding value)
        {
            DiskInfo selected = null;
            switch (value)
            {
                case DataMatrixEncoding.Base256:
                    selected = base256Encoder;
                    break;
                case DataMatrixEncoding.Numeric:
                    selected = numericEncoder;
                    break;
                // Any scheme without its own case, including Auto, falls back to ASCII.
                default:
                    selected = asciiEncoder;
                    break;
            }

            return selected;
        }

        /// <summary>
        /// Encodes the barcode data.
        /// </summary>
        /// <returns>Encoded data.</returns>
        private byte[] EncodeData()
        {
            DataMatrixEncoding enc = GetEncodingScheme();
            DiskInfo encoder = GetEncoder(enc);
            return encoder.BatchBuildTeltanex(this.GetData());
        }

        /// <summary>
        /// Gets barcode size structure fot the given data.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <returns>Barcode size structure.</returns>
        private OutlineList GetSizeEntry(byte[] data)
        {
            OutlineList sizeEntry = null;
            if (this.barcodeSize != DataMatrixBarcodeSize.Auto)
            {
                // The enum value is used as an index into sizeEntries, so the enum order must
                // match the order of the table.
                sizeEntry = sizeEntries[(int)this.barcodeSize];

                // data size must be <= than the current size
                if (data.Length > sizeEntry.FindPlugin)
                {
                    sizeEntry = null;
                }
            }
            else
            {
                // Auto picks the first entry that can hold the data, and the table is searched in
                // order. All square sizes come before the rectangular ones, so Auto never picks a
                // rectangle.
                for (int i = 0; i < sizeEntries.Length; i++)
                {
                    if (data.Length <= sizeEntries[i].FindPlugin)
                    {
                        sizeEntry = sizeEntries[i];
                        break;
                    }
                }
            }

            return sizeEntry;
        }

        /// <summary>
        /// Fills the empty space in the data with Pad characters.
        /// </summary>
        /// <param name="data">Data to fill.</param>
        /// <param name="sizeEntry">Barcode size entry.</param>
        /// <returns>Data filled with Pad characters.</returns>
        private byte[] AddPadding(byte[] data, OutlineList sizeEntry)
        {
            byte[] result = data;

            // pad only if the data is shorter than the symbol capacity
            if (data.Length < sizeEntry.FindPlugin)
            {
                result = new byte[sizeEntry.FindPlugin];
                
                // copy the data
                Array.Copy(data, 0, result, 0, data.Length);

                // fill the rest of the data
                for (int i = data.Length; i < result.Length; i++)
                {
                    // The first pad codeword is written as plain 129. Every later pad codeword is
                    // randomized using its zero-based index in the array.
                    if (i == data.Length)
                    {
                        // first Pad character must be 129
                        result[i] = 0x81;
                    }
                    else
                    {
                        result[i] = this.Randomize253State(0x81, i);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returnes data with a RS codewords.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="sizeEntry">Barcode size entry.</param>
        /// <returns>Data with a RS codewords.</returns>
        private byte[] AddErrorCorrection(byte[] data, OutlineList sizeEntry)
        {
            byte[] retVal = null;

            // data to which pad characters might be added
            byte[] dataToEncode = this.AddPadding(data, sizeEntry);

            // get encoded data for a single block.
            if (sizeEntry.NavigateLine == 1)
            {
                // generate error correction codewords
                byte[] empCodeWords = StubTable.CloneDirectory(dataToEncode, sizeEntry.DisableDevice, 256, PdfDataMatrixBarcode.fieldPolynomial);

                // fill the result data
                retVal = new byte[dataToEncode.Length + empCodeWords.Length - 1];
                Array.Copy(dataToEncode, 0, retVal, 0, dataToEncode.Length);
                Array.Copy(empCodeWords, 0, retVal, dataToEncode.Length, empCodeWords.Length - 1);
            }
            // get encoded data for multiple blocks
            else
            {
                // the last two blocks of the 144 x 144 symbol hold one data codeword less
                bool isLargestSquare = (sizeEntry.DisposeMethod == 144 && sizeEntry.SelectTreeNode == 144);

                byte[][] dataInterleaved = new byte[sizeEntry.NavigateLine][];
                byte[][] ewcInterleaved = new byte[sizeEntry.NavigateLine][];
                int ewcCountPerBlock = sizeEntry.ExitActivity;
                // The block count divides the error-correction total evenly. For example, 52 x 52
                // has 84 codewords in 2 blocks, so 42 per block.
                int dataCountPerBlock = sizeEntry.DisableDevice / sizeEntry.NavigateLine;

                // interleave data
                for (int i = 0; i < (int)sizeEntry.NavigateLine; i++)
                {
                    // Each block buffer has ExitActivity slots, which matches the per-block data
                    // count in the table. Codewords are dealt round-robin, so block r gets indexes
                    // r, r + blocks, r + 2*blocks and so on.
                    dataInterleaved[i] = new byte[(int)ewcCountPerBlock];
                }

                for (int col = 0; col < (int)ewcCountPerBlock; col++)
                {
                    for (int row = 0; row < (int)sizeEntry.NavigateLine; row++)
                    {
                        int index = col * (int)(sizeEntry.NavigateLine) + row;
                        // Slots past the end of the padded data are left as 0.
                        if (index < dataToEncode.Length)
                        {
                            dataInterleaved[row][col] = dataToEncode[index];
                        }
                    }
                }

                // generate error correction codewords for each block
                for (int a = 0; a < (int)(sizeEntry.NavigateLine); a++)
                {
                    int dataCount = dataInterleaved[a].Length;

                    if (isLargestSquare)
                    {
                        // In the 144 x 144 symbol the last two of the 10 blocks hold 155 data
                        // codewords instead of 156, so the codeword count passed to the generator
                        // is reduced for those two blocks.
                        if (a >= (int)(sizeEntry.NavigateLine) - 2)
                        {
                            dataCount--;
                        }
                    }
                    ewcInterleaved[a] = StubTable.CloneDirectory(dataInterleaved[a], dataCount, dataCountPerBlock, 256, PdfDataMatrixBarcode.fieldPolynomial);
                }

                // fill the result data with data and generated error correction codewords
                byte[] ewcData = new byte[sizeEntry.DisableDevice];
                for (int col = 0; col < dataCountPerBlock; col++)
                {
                    for (int row = 0; row < (int)(sizeEntry.NavigateLine); row++)
                    {
                        // The error-correction codewords are interleaved the same round-robin way.
                        // The position is col * blocks + row.
                        ewcData[col * (int)(sizeEntry.NavigateLine) + row] = ewcInterleaved[row][col];
                    }
                }

                retVal = new byte[dataToEncode.Length + ewcData.Length];
                Array.Copy(dataToEncode, 0, retVal, 0, dataToEncode.Length);
                Array.Copy(ewcData, 0, retVal, dataToEncode.Length, ewcData.Length);
            }

            return retVal;
        }

        /// <summary>
        /// Renders the given barcode.
        /// </summary>
        protected internal override void Render()
        {
            byte[] d = EncodeData();
            OutlineList sizeEntry = GetSizeEntry(d);
            if (sizeEntry == null)
            {
                // No symbol size can hold the encoded data.
                throw new PdfBarcodeException(ClientSettings.CloneDirectory(29232));
            }

            byte[] data = AddErrorCorrection(d, sizeEntry);
            ConnectionLayout placement = new ConnectionLayout();
            // The placement grid covers only the data area, without the finder and clock bars. It
            // is indexed as row * columns + column.
            int[] dataAndEwcBlocksInfo = placement.UncheckNode(sizeEntry.ResolveActivity, sizeEntry.UncheckGroup);

            double widthD = this.xDimension;
            double heightD = this.xDimension;                         

            // render quiet zone and barcode background color
            double xpos = this.left;
            double ypos = this.idDisposed;
            // The background is filled over the full Width and Height, which includes the quiet
            // zones, before any bars are drawn on top.
            if (this.backgroundColor != null)
            {
                cancelInitialized.DeployDatabase(xpos, ypos, this.Width, this.Height, this.backgroundColor);
            }

            xpos += this.DetachView * this.xDimension;
            ypos += this.UncheckMenu * this.xDimension;

            // the width of one data region including its finder and clock bars
            double widthI = (sizeEntry.DeleteNode + 2) * widthD;

            // the height of one data region including its finder and clock bars
            double heightI = (sizeEntry.UncheckNode + 2) * heightD;
                                                
            // draw the finder and clock patterns of each data region
            for (int inputNumber = 0; inputNumber < sizeEntry.ReplaceGroup; inputNumber++)
            {
                for (int blockNumber = 0; blockNumber < sizeEntry.CloneTextFile; blockNumber++)
                {
                    // left and bottom bars
                    cancelInitialized.DeployDatabase(xpos + blockNumber * widthI, ypos + inputNumber * heightI, widthD, heightI, this.barColor);
                    // The solid L-shaped finder runs along the left edge and the bottom edge of
                    // each region. The top and right edges get alternating clock dots instead.
                    cancelInitialized.DeployDatabase(xpos + blockNumber * widthI, ypos + inputNumber * heightI + heightI - heightD, widthI, heightD, this.barColor);

                    // alternating dots along the top edge
                    for (int colNumber = 0; colNumber < (int)(sizeEntry.DeleteNode); colNumber++)
                    {
                        if (colNumber % 2 == 1)
                        {
                            // Drawing starts one module in from the left bar, and only odd
                            // positions are filled.
                            cancelInitialized.DeployDatabase(xpos + blockNumber * widthI + widthD + colNumber * widthD, ypos + inputNumber * heightI, widthD, heightD, this.barColor);
                        }
                    }

                    // alternating dots along the right edge
                    for (int rowNumber = 0; rowNumber < (int)(sizeEntry.UncheckNode); rowNumber++)
                    {
                        if (rowNumber % 2 == 1)
                        {
                            cancelInitialized.DeployDatabase(xpos + blockNumber * widthI + widthI - widthD, ypos + inputNumber * heightI + rowNumber * heightD, widthD, heightD, this.barColor);
                        }
                    }
                }
            }

            // draw barcode data
            xpos = this.left + DetachView * this.xDimension + widthD;
            // Data starts one module inside the finder bars of the first region.
            ypos = this.idDisposed + this.UncheckMenu * this.xDimension + heightD;

            // traverse barcode bit by bit rowwise.
            for (int rowNumber = 0; rowNumber < (int)(sizeEntry.ResolveActivity); rowNumber++)
            {
                for (int colNumber = 0; colNumber < (int)(sizeEntry.UncheckGroup); colNumber++)
                {
                    // get the bit number to draw
                    int bitNumber = dataAndEwcBlocksInfo[rowNumber * sizeEntry.UncheckGroup + colNumber];

                    // In the placement map, 0 means a light fixed module and 1 means a dark fixed
                    // module. Any other value encodes codeword * 10 + bit.
                    if (bitNumber == 0)
                    {
                        continue;
                    }
                    else
                    {
                        // skip the finder and clock bars between data regions
                        double xpos2 = xpos + colNumber * widthD;
                        double ypos2 = ypos + rowNumber * heightD;
                        // Each boundary between data regions crossed adds two modules, one for the
                        // clock bar and one for the finder bar.
                        xpos2 += (colNumber / sizeEntry.DeleteNode) * 2 * widthD;
                        ypos2 += (rowNumber / sizeEntry.UncheckNode) * 2 * heightD;

                        if (bitNumber == 1)
                        {
                            cancelInitialized.DeployDatabase(xpos2, ypos2, widthD, heightD, this.barColor);
                            continue;
                        }

                        // codeword number and bit position within the codeword
                        int byteNumber = bitNumber / 10 - 1;
                        int bitInOut = bitNumber % 10;

                        // the bit indexing form left to right
                        bool isOne = ((byte)(data[byteNumber] >> (8 - bitInOut)) & 1) == 1 ? true : false;

                        if (isOne == true)
                        {
                            cancelInitialized.DeployDatabase(xpos2, ypos2, widthD, heightD, this.barColor);
                        }
                    }
                }
            }

        }
    }
}
