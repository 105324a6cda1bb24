using System;
using System.Text;
using MivaFen.NetCore;


namespace MivaFen.Graphics
{
	/// <summary>
	/// A 2D data matrix barcode implementation..
	/// </summary>
	public class PdfDataMatrixBarcode : Pdf2DBarcode
	{
		#region Instance Fields

		DataMatrixBarcodeSize barcodeSize;
		DataMatrixEncoding encoding;

		#endregion //  Instance Fields

		#region Constants

		/// <summary>
		/// Field polynomial for the GF(256) Reed-Solomon arithmetic. It is passed together with the
		/// field size 256 to both the single-block and the interleaved calls.
		/// </summary>
		private const int primitivePolynomial = 301;
		#endregion //Constants 

		public PdfDataMatrixBarcode()
		{
			barcodeSize = DataMatrixBarcodeSize.Auto;
			encoding = DataMatrixEncoding.ASCII;
			QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 1.0;
		}

		/// <summary>
		/// Auto-sizing takes the first entry whose capacity fits, so the order of this array
		/// decides which symbol is chosen. A fixed size is looked up by (int)DataMatrixBarcodeSize,
		/// so the enum order must match this array.
		/// </summary>
		private static SymbolSize[] possibilitiesTables = new SymbolSize[]
			{
				// square shapes
				new SymbolSize(10, 10, 1, 1, 3, 5, 1,3), //0
				new SymbolSize(12, 12, 1, 1, 5, 7, 1, 5), //1
				new SymbolSize(14, 14, 1, 1, 8, 10, 1, 8), //2
				new SymbolSize(16, 16, 1, 1, 12, 12, 1,12), //3
				new SymbolSize(18, 18, 1, 1, 18, 14, 1, 18),//4
				new SymbolSize(20, 20, 1, 1, 22, 18, 1, 22),//5
				new SymbolSize(22, 22, 1, 1, 30, 20, 1, 30),//6
				new SymbolSize(24, 24, 1, 1, 36, 24, 1, 32),//7
				new SymbolSize(26, 26, 1, 1, 44, 28, 1, 44), //8
				new SymbolSize(32, 32, 2, 2, 62, 36, 1, 62),//9
				new SymbolSize(36, 36, 2, 2, 86, 42, 1, 86), //10
				new SymbolSize(40, 40, 2, 2, 114,48, 1,114), //11
				new SymbolSize(44, 44, 2, 2, 144, 56, 1, 144),//12 
				new SymbolSize(48, 48, 2, 2, 174,68, 1,174),//13
				new SymbolSize(52, 52, 2, 2, 204, 84, 2, 102),//14
				new SymbolSize(64, 64, 4, 4, 280, 112, 2,140),//15
				new SymbolSize(72, 72, 4, 4, 368, 144, 4, 92), //16
				new SymbolSize(80, 80, 4, 4,456, 192, 4, 114),//17
				new SymbolSize(88, 88, 4, 4, 576, 224, 4, 144), //18
				new SymbolSize(96, 96, 4, 4, 696, 272, 4, 174), //19
				new SymbolSize(104,104, 4, 4, 816,336, 6, 136), //20
				new SymbolSize(120,120, 6, 6, 1050, 408, 6, 175), //21
				new SymbolSize(132,132, 6, 6, 1304, 496, 8, 163), //22
				new SymbolSize(144,144, 6, 6, 1558, 620, 10, 156),//23
				// rectangular shapes
				new SymbolSize(8, 18,1, 1, 5, 7, 1, 5),//24
				new SymbolSize(8, 32,2, 1, 10, 11, 1,10),//25
				new SymbolSize(12, 26,1, 1, 16, 14, 1, 16), //26
				new SymbolSize(12, 36,2, 1, 22, 18,1, 22), //27
				new SymbolSize(16, 36, 2, 1,32, 24, 1, 32), //28
				new SymbolSize(16, 48, 2, 1, 49, 28, 1, 49) //29
			};

		/// <summary>
		/// The desired barcode size.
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

		public DataMatrixEncoding DataEncoding
		{
			get
			{
				return this.encoding;
			}
			set
			{
				encoding = value;
			}
		}

		/// <summary>
		/// Returns 0 when no symbol fits, so layout gets an empty size instead of an exception;
		/// Render throws in that case. Example: 10 modules plus margins of 1 and 1 give 12 *
		/// xDimension.
		/// </summary>
		protected override double GetActualWidth()
		{
			double width = 0.0;

			byte[] dataWithPadding = this.PadData();
			SymbolSize barcodeInfo = this.GetBarcodeInfo(dataWithPadding);
			if (barcodeInfo != null)
			{
				width = barcodeInfo.Columns * this.xDimension + (this.LeftQuietZone + this.RightQuietZone) * this.xDimension;
			}

			return width;
		}

		protected override double GetActualHeight()
		{
			double height = 0.0;

			byte[] dataWithPadding = this.PadData();
			SymbolSize barcodeInfo = this.GetBarcodeInfo(dataWithPadding);
			if (barcodeInfo != null)
			{
				height = barcodeInfo.Rows * this.xDimension + (this.TopQuietZone + this.BottomQuietZone) * this.xDimension;
			}

			return height;
		}


		/// <summary>
		/// Adds a position-dependent value of 1..253 to the pad codeword and wraps sums above 254.
		/// position + 1 turns the 0-based array index into a 1-based codeword position. Example:
		/// 129 at index 2 gives 149*3 % 253 + 1 = 195, and 129 + 195 = 324 wraps to 70.
		/// </summary>
		public byte Randomize253State(int padCodeword, int position)
		{
			int pseudoRandomValue1 = 149 * (position + 1) % 253 + 1;
			int temp = padCodeword + pseudoRandomValue1;
			if (temp <= 254)
			{
				return (byte)temp;
			}
			else
			{
				return (byte)(temp - 254);
			}
		}

		// we gotta decide what encoding is the more appropriate for the user data
		private DataMatrixEncoding SelectEncodingScheme()
		{
			DataMatrixEncoding retVal = DataMatrixEncoding.ASCII;

			if (this.encoding != DataMatrixEncoding.ASCII)
			{
				retVal = this.encoding;
			}
			else
			{
				bool isNumeric = true;
				bool base256IsMoreAppropriate = false;
				int numberOfNonAsciiBytes = 0; // the encoding of those values is more complicated in ascii-base-10 scheme, so we if we have the opportunity to code them
				// as a direct value (base 256, is more appropriate)

				byte[] value = this.GetData();
				for (int i = 0; i < value.Length; i++)
				{
					// 48..57 are the ASCII digits '0' to '9'.
					if (value[i] < 48 || value[i] > 57)
					{
						isNumeric = false;
					}
					if (value[i] > 127)
					{
						numberOfNonAsciiBytes++;
						// Stopping at the fourth byte above 127 loses nothing, because such a byte
						// has already cleared isNumeric.
						if (numberOfNonAsciiBytes > 3)
						{
							base256IsMoreAppropriate = true;
							break;
						}
					}
				}

				// Empty data leaves isNumeric true, so it selects Numeric.
				if (isNumeric)
				{
					retVal = DataMatrixEncoding.Numeric;
				}
				else if (base256IsMoreAppropriate)
				{
					retVal = DataMatrixEncoding.Base256;
				}
				else
				{
					retVal = DataMatrixEncoding.ASCII;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Every encoding other than Numeric and Base256, ASCII included, goes to DataMatrixAsciiEncoder.
		/// </summary>
		private DataMatrixEncoder GetEncodingHandler(DataMatrixEncoding Encoding)
		{
			DataMatrixEncoder encodedData = null;
			switch (Encoding)
			{
				case DataMatrixEncoding.Numeric:
					encodedData = new DataMatrixDigitPairEncoder();
					break;

				case DataMatrixEncoding.Base256:
					encodedData = new DataMatrixBase256Encoder();
					break;

				default:
					encodedData = new DataMatrixAsciiEncoder();
					break;
			}
			return encodedData;
		}

		/// <summary>
		/// Width, height and Render each call this separately. Encoding must give the same result
		/// every time for the three to agree.
		/// </summary>
		private byte[] PadData()
		{
			DataMatrixEncoding chosenEncoding = this.SelectEncodingScheme();
			DataMatrixEncoder encodedData = this.GetEncodingHandler(chosenEncoding);

			byte[] dataWithPadding = encodedData.Encode(this.GetData());
			return dataWithPadding;
		}


		/// <summary>
		/// Returns null when a fixed size is too small or when no entry fits in Auto mode. Every
		/// caller must handle null.
		/// </summary>
		private SymbolSize GetBarcodeInfo(byte[] dataWithPadding)
		{
			SymbolSize barcodeInfo = null;

			// we found what size would be the best for this given the data sizes;
			if (this.barcodeSize != DataMatrixBarcodeSize.Auto)
			{
				barcodeInfo = possibilitiesTables[(int)this.barcodeSize];

				if (dataWithPadding.Length > barcodeInfo.DataCodewords)
				{
					barcodeInfo = null;
				}
			}
			else
			{
				for (int i = 0; i < possibilitiesTables.Length; i++)
				{
					if (dataWithPadding.Length <= possibilitiesTables[i].DataCodewords)
					{
						barcodeInfo = possibilitiesTables[i];
						break;
					}
				}
			}
			return barcodeInfo;
		}

		/// <summary>
		/// When the data already fills the symbol, the same array is returned, not a copy.
		/// Otherwise 129 follows the data and the later slots are randomized by their index.
		/// Example: 3 bytes in a capacity of 5 give d0 d1 d2 129 115.
		/// </summary>
		private byte[] FillData(byte[] dataWithPadding, SymbolSize barcodeInfo)
		{
			byte[] retVal = dataWithPadding;
			// a flag to the encoding state is assumed to be set at the end and the data that does not
			// fill up to the desired symbol size is randomized.
			if (dataWithPadding.Length < barcodeInfo.DataCodewords)
			{
				retVal = new byte[barcodeInfo.DataCodewords];

				Array.Copy(dataWithPadding, 0, retVal, 0, dataWithPadding.Length);

				for (int i = dataWithPadding.Length; i < retVal.Length; i++)
				{
					if (i == dataWithPadding.Length)
					{
						retVal[i] = 0x81; // the 0x81 is an end of data marker symbol information.
					}
					else
					{
						retVal[i] = this.Randomize253State(0x81, i);
					}
				}
			}
			return retVal;
		}

		byte[] AddErrorCorrection(byte[] dataWithPadding, SymbolSize barcodeInfo)
		{
			byte[] retVal = null;

			byte[] filledData = this.FillData(dataWithPadding, barcodeInfo);
			// paddedData was given the correct length
			if (barcodeInfo.BlockCount == 1)
			{
				// there is no interleaving here the block makes up the whole data and then the generation can proceed
				byte[] errorCodewords = ReedSolomonEncoder.Encode(filledData, barcodeInfo.ErrorCodewords, 256, primitivePolynomial);
				retVal = new byte[filledData.Length + errorCodewords.Length - 1];
				Array.Copy(filledData, 0, retVal, 0, filledData.Length);
				Array.Copy(errorCodewords, 0, retVal, filledData.Length, errorCodewords.Length - 1);
			}
			else
			{
				// there is interleaving done here so the procedure is more complex --- the padded data is interleaved
				// and then the computation proceeds.

				bool checkIfExtra = barcodeInfo.Rows == 144 && barcodeInfo.Columns == 144;

				// Data codewords are dealt round-robin: position c * blocks + r goes to block r.
				// Slots past the end of filledData stay 0.
				byte[][] data = new byte[barcodeInfo.BlockCount][];
				byte[][] errorCodewordsInterleaved = new byte[barcodeInfo.BlockCount][];

				int rows = barcodeInfo.BlockDataCodewords;
				// Error codewords per block, for example 84 spread over 2 blocks gives 42 each.
				int columns = barcodeInfo.ErrorCodewords / barcodeInfo.BlockCount;

				for (int i = 0; i < barcodeInfo.BlockCount; i++)
				{
					data[i] = new byte[rows];
				}
				// got to store it seperately in an arrays in order to do the computation
				for (int c = 0; c < rows; c++)
				{
					for (int r = 0; r < barcodeInfo.BlockCount; r++)
					{
						int position = c * barcodeInfo.BlockCount + r;
						if (position < filledData.Length)
						{
							data[r][c] = filledData[position];
						}
					}
				}

				// here the block lengths are set.
				for (int j = 0; j < barcodeInfo.BlockCount; j++)
				{
					int currentColumns = data[j].Length;

					if (checkIfExtra) // if all is 144 we gotta make some adjustment
					{
						// In the 144x144 symbol the last two blocks carry one data codeword fewer
						// than the others.
						if (j >= barcodeInfo.BlockCount - 2)
						{
							currentColumns--;
						}
					}
					// the error codewords of each block are computed here
					errorCodewordsInterleaved[j] = ReedSolomonEncoder.Encode(data[j], currentColumns, columns, 256, primitivePolynomial);

				}
				byte[] erroredDist = new byte[barcodeInfo.ErrorCodewords];
				// interleaving process again
				for (int j = 0; j < columns; j++)
				{
					for (int i = 0; i < barcodeInfo.BlockCount; i++)
					{
						// Error codeword j of block i goes to j * blocks + i, so the blocks
						// alternate just like the data.
						erroredDist[j * barcodeInfo.BlockCount + i] = errorCodewordsInterleaved[i][j];
					}
				}

				// All data codewords come first, followed by all interleaved error codewords.
				retVal = new byte[filledData.Length + erroredDist.Length];
				// the complete data with its error corrections now is placed in an array
				Array.Copy(filledData, 0, retVal, 0, filledData.Length);
				Array.Copy(erroredDist, 0, retVal, filledData.Length, erroredDist.Length);
			}
			return retVal;
		}

		/// <summary>
		/// renders the barcode.
		/// </summary>
		internal protected override void Render()
		{
			// first we transform data to a byte representation

			byte[] dataWithPadding = this.PadData(); // at this point we know the encoding scheme so data is encoded in an efficient manner.

			// determine the symbol size...
			SymbolSize barcodeInfo = this.GetBarcodeInfo(dataWithPadding);

			if (barcodeInfo == null)
			{
				throw new PdfBarcodeException("The data can not be encoded as a DataMatrix barcode.");
			}


			byte[] completeData = AddErrorCorrection(dataWithPadding, barcodeInfo);


			DataMatrixPlacement placement = new DataMatrixPlacement();
			// A value of 0 is a light module and 1 is always dark. Any other value selects a
			// codeword and a bit, read by the loop below.
			int[] bits = placement.Place(barcodeInfo.MappingRows, barcodeInfo.MappingColumns);

			// now write the data to the matrix.

			double cellWidth = this.xDimension;
			double cellHeight = this.xDimension;

			// starting from left-bottom corner

			double xStart = this.left;
			double yStart = this.top;

			// The background covers the full Width x Height, quiet zones included, so it is drawn
			// before the origin moves past them.
			if (this.backgroundColor != null)
			{
				this.renderer.DrawBar(xStart, yStart, this.Width, this.Height, this.backgroundColor);
			}

			xStart += this.LeftQuietZone * this.xDimension;
			yStart += this.TopQuietZone * this.xDimension;

			// Each region spans its data modules plus 2 finder modules, for example 8 data columns
			// give 10 modules.
			double hDistance = (barcodeInfo.RegionColumns + 2) * cellWidth;
			double vDistance = (barcodeInfo.RegionRows + 2) * cellHeight;

			// draw the finder pattern

			for (int i = 0; i < barcodeInfo.VerticalRegions; i++)
			{
				for (int j = 0; j < barcodeInfo.HorizontalRegions; j++)
				{
					this.renderer.DrawBar(xStart + j * hDistance, yStart + i * vDistance, cellWidth, vDistance, this.barColor); // vertical line
					this.renderer.DrawBar(xStart + j * hDistance, yStart + i * vDistance + vDistance - cellHeight, hDistance, cellHeight, this.barColor); // horizontal line.

					for (int k = 0; k < barcodeInfo.RegionColumns; k++)
					{
						// Only odd k is drawn, so these edges alternate dark and light, starting
						// light next to the solid line.
						if (k % 2 == 1)
						{
							this.renderer.DrawBar(xStart + j * hDistance + cellWidth + k * cellWidth, yStart + i * vDistance, cellWidth, cellHeight, this.barColor); // upper blocks
						}
					}

					for (int k = 0; k < barcodeInfo.RegionRows; k++)
					{
						if (k % 2 == 1)
						{
							this.renderer.DrawBar(xStart + j * hDistance + hDistance - cellWidth, yStart + i * vDistance + k * cellHeight, cellWidth, cellHeight, this.barColor); // vertical right rows
						}
					}
				}
			}

			// The data grid starts one module inside, past the solid finder edges.
			xStart = this.left + this.LeftQuietZone * this.xDimension + cellWidth;
			yStart = this.top + this.TopQuietZone * this.xDimension + cellHeight;

			for (int i = 0; i < barcodeInfo.MappingRows; i++)
			{
				for (int j = 0; j < barcodeInfo.MappingColumns; j++)
				{
					int bit = bits[i * barcodeInfo.MappingColumns + j];
					if (bit != 0)
					{
						double x = xStart + j * cellWidth;
						double y = yStart + i * cellHeight;
						x += (j / barcodeInfo.RegionColumns) * 2 * cellWidth; // number of regions creaes gaps between the bits since there is a finder pattern over there.
						// Example: with 8 data rows per region, i = 9 falls in the second region
						// and shifts by 2 extra cells.
						y += (i / barcodeInfo.RegionRows) * 2 * cellHeight;

						if (bit == 1)
						{
							this.renderer.DrawBar(x, y, cellWidth, cellHeight, this.barColor);
						}
						else
						{
							// bit / 10 - 1 is the codeword index, and bit % 10 counts bits from 1
							// at the most significant end. Example: 23 reads (completeData[1] >>
							// 5) & 1.
							int byteToConsider = (bit / 10) - 1;
							int bitConsider = bit % 10;
							if (((completeData[byteToConsider] >> (8 - bitConsider)) & 1) == 1)
							{
								this.renderer.DrawBar(x, y, cellWidth, cellHeight, this.barColor);
							}
						}
					}
				}
			}
		}
	}
}
