/*
 * Renders a Data Matrix two-dimensional barcode onto a PDF graphics surface. SelectEncoding picks
 * one of three shared static encoders for the bytes from GetData. FindSymbolSize then chooses an
 * entry from SymbolSizes large enough for the encoded codewords. Width, height and rendering each
 * repeat this encode-and-size step, with nothing cached between calls. Render pads the codewords
 * and appends error-correction codewords from Win.FormSerializer. It then draws each data region's
 * border pattern and darkens every placement cell whose codeword bit is 1.
 */
using System;

namespace MivaFen.Graphics
{
	public class PdfDataMatrixBarcode : Pdf2DBarcode
	{
		/// <summary>
		/// Field generator polynomial, passed with field size 256 to every error-correction call in
		/// AddErrorCorrection.
		/// </summary>
		private const int GaloisFieldPolynomial = 301;

		private DataMatrixBarcodeSize _barcodeSize;

		private DataMatrixEncoding _dataEncoding;

		public PdfDataMatrixBarcode()
		{
			_barcodeSize = DataMatrixBarcodeSize.Auto;
			_dataEncoding = DataMatrixEncoding.ASCII;
			// Quiet zones default to one unit on every side.
			QuietZones.Left = (QuietZones.Right = (QuietZones.Top = (QuietZones.Bottom = 1.0)));
		}

		/// <summary>
		/// Fixed symbol descriptions. FindSymbolSize indexes this array by the numeric value of
		/// BarcodeSize. In Auto mode it scans the array front to back and takes the first entry
		/// that fits, so entry order decides which symbol is chosen.
		/// </summary>
		private static Win.LineSite[] SymbolSizes = new Win.LineSite[30]
		{
			new Win.LineSite(10, 10, 1, 1, 3, 5, 1, 3),
			new Win.LineSite(12, 12, 1, 1, 5, 7, 1, 5),
			new Win.LineSite(14, 14, 1, 1, 8, 10, 1, 8),
			new Win.LineSite(16, 16, 1, 1, 12, 12, 1, 12),
			new Win.LineSite(18, 18, 1, 1, 18, 14, 1, 18),
			new Win.LineSite(20, 20, 1, 1, 22, 18, 1, 22),
			new Win.LineSite(22, 22, 1, 1, 30, 20, 1, 30),
			new Win.LineSite(24, 24, 1, 1, 36, 24, 1, 32),
			new Win.LineSite(26, 26, 1, 1, 44, 28, 1, 44),
			new Win.LineSite(32, 32, 2, 2, 62, 36, 1, 62),
			new Win.LineSite(36, 36, 2, 2, 86, 42, 1, 86),
			new Win.LineSite(40, 40, 2, 2, 114, 48, 1, 114),
			new Win.LineSite(44, 44, 2, 2, 144, 56, 1, 144),
			new Win.LineSite(48, 48, 2, 2, 174, 68, 1, 174),
			new Win.LineSite(52, 52, 2, 2, 204, 84, 2, 102),
			new Win.LineSite(64, 64, 4, 4, 280, 112, 2, 140),
			new Win.LineSite(72, 72, 4, 4, 368, 144, 4, 92),
			new Win.LineSite(80, 80, 4, 4, 456, 192, 4, 114),
			new Win.LineSite(88, 88, 4, 4, 576, 224, 4, 144),
			new Win.LineSite(96, 96, 4, 4, 696, 272, 4, 174),
			new Win.LineSite(104, 104, 4, 4, 816, 336, 6, 136),
			new Win.LineSite(120, 120, 6, 6, 1050, 408, 6, 175),
			new Win.LineSite(132, 132, 6, 6, 1304, 496, 8, 163),
			new Win.LineSite(144, 144, 6, 6, 1558, 620, 10, 156),
			new Win.LineSite(8, 18, 1, 1, 5, 7, 1, 5),
			new Win.LineSite(8, 32, 2, 1, 10, 11, 1, 10),
			new Win.LineSite(12, 26, 1, 1, 16, 14, 1, 16),
			new Win.LineSite(12, 36, 2, 1, 22, 18, 1, 22),
			new Win.LineSite(16, 36, 2, 1, 32, 24, 1, 32),
			new Win.LineSite(16, 48, 2, 1, 49, 28, 1, 49)
		};

		/// <summary>
		/// These encoders are static and shared by every barcode instance. SelectEncoding asks each
		/// one for a size, and GetEncoder hands one to EncodeData.
		/// </summary>
		private static Win.ClientContext AsciiEncoder = new Win.ClientContext();

		private static Win.AssistantLoader NumericEncoder = new Win.AssistantLoader();

		private static Win.ToolbarEventArgs Base256Encoder = new Win.ToolbarEventArgs();

		public DataMatrixBarcodeSize BarcodeSize
		{
			get
			{
				return _barcodeSize;
			}
			set
			{
				_barcodeSize = value;
			}
		}

		public DataMatrixEncoding DataEncoding
		{
			get
			{
				return _dataEncoding;
			}
			set
			{
				_dataEncoding = value;
			}
		}

		/// <summary>
		/// Re-encodes the data to find the symbol. Returns 0 when no table entry can hold it,
		/// rather than throwing as Render does.
		/// </summary>
		protected override double GetActualWidth()
		{
			double result = 0.0;
			byte[] data = EncodeData();
			Win.LineSite lineSiteToRender = FindSymbolSize(data);
			if (lineSiteToRender != null)
			{
				result = lineSiteToRender.FindComponent * xDimension + (ExitAction + JoinFile) * xDimension;
			}
			return result;
		}

		protected override double GetActualHeight()
		{
			double result = 0.0;
			byte[] data = EncodeData();
			Win.LineSite lineSiteToRender = FindSymbolSize(data);
			if (lineSiteToRender != null)
			{
				result = lineSiteToRender.SelectDisk * xDimension + (ToggleXmlFile + UnregisterFunction) * xDimension;
			}
			return result;
		}

		/// <summary>
		/// Spreads pad values over 1..254 according to the codeword position. Example: pad 129 at
		/// position 4 gives 149*5 % 253 + 1 = 240, and 129 + 240 = 369 exceeds 254, so the result
		/// is 115.
		/// </summary>
		public byte Randomize253State(int padCodeword, int position)
		{
			int pseudoRandom = 149 * (position + 1) % 253 + 1;
			int value = padCodeword + pseudoRandom;
			if (value <= 254)
			{
				return (byte)value;
			}
			return (byte)(value - 254);
		}

		private DataMatrixEncoding SelectEncoding()
		{
			DataMatrixEncoding dataMatrixEncoding = DataMatrixEncoding.ASCII;
			// An explicitly chosen encoding other than the enum's zero member is used as given;
			// only the zero member triggers the comparison below.
			if (_dataEncoding != 0)
			{
				dataMatrixEncoding = _dataEncoding;
			}
			else
			{
				byte[] lines = GetData();
				int numericLength = NumericEncoder.RegisterClient(lines);
				int asciiLength = AsciiEncoder.RegisterClient(lines);
				int base256Length = Base256Encoder.RegisterClient(lines);
				// int.MaxValue from the numeric encoder marks data it cannot take. Any other value
				// makes Numeric win, whatever the other two sizes are.
				if (numericLength != int.MaxValue)
				{
					dataMatrixEncoding = DataMatrixEncoding.Numeric;
				}
				else
				{
					// Base256 must be strictly smaller; a tie stays with ASCII.
					if (base256Length < asciiLength)
					{
						return DataMatrixEncoding.Base256;
					}
					dataMatrixEncoding = DataMatrixEncoding.ASCII;
				}
			}
			return dataMatrixEncoding;
		}

		private Win.ReferenceEventArgs GetEncoder(DataMatrixEncoding encoding)
		{
			Win.ReferenceEventArgs result = null;
			switch (encoding)
			{
			// Unrecognised values, ASCII included, fall back to the ASCII encoder, so this never
			// returns null.
			default:
				result = AsciiEncoder;
				break;
			case DataMatrixEncoding.Numeric:
				result = NumericEncoder;
				break;
			case DataMatrixEncoding.Base256:
				result = Base256Encoder;
				break;
			}
			return result;
		}

		private byte[] EncodeData()
		{
			DataMatrixEncoding dataMatrixEncoding = SelectEncoding();
			Win.ReferenceEventArgs referenceEventArgs = GetEncoder(dataMatrixEncoding);
			return referenceEventArgs.ConnectActivity(GetData());
		}

		private Win.LineSite FindSymbolSize(byte[] data)
		{
			Win.LineSite result = null;
			// A fixed size that is too small yields null rather than a larger symbol.
			if (_barcodeSize != DataMatrixBarcodeSize.Auto)
			{
				result = SymbolSizes[(int)_barcodeSize];
				if (data.Length > result.IncreaseSelection)
				{
					result = null;
				}
			}
			else
			{
				for (int i = 0; i < SymbolSizes.Length; i++)
				{
					if (data.Length <= SymbolSizes[i].IncreaseSelection)
					{
						result = SymbolSizes[i];
						break;
					}
				}
			}
			return result;
		}

		private byte[] PadData(byte[] data, Win.LineSite symbolSize)
		{
			// Data already at or above capacity is returned as the same array, unpadded.
			byte[] padded = data;
			if (data.Length < symbolSize.IncreaseSelection)
			{
				padded = new byte[symbolSize.IncreaseSelection];
				Array.Copy(data, 0, padded, 0, data.Length);
				for (int i = data.Length; i < padded.Length; i++)
				{
					// The first pad codeword is 129 itself; every later one goes through
					// Randomize253State with its own index. Example: 3 data codewords in a
					// capacity of 5 give 129 at index 3 and 115 at index 4.
					if (i == data.Length)
					{
						padded[i] = 129;
					}
					else
					{
						padded[i] = Randomize253State(129, i);
					}
				}
			}
			return padded;
		}

		private byte[] AddErrorCorrection(byte[] data, Win.LineSite symbolSize)
		{
			byte[] result = null;
			byte[] paddedData = PadData(data, symbolSize);
			if (symbolSize.ChangePlugin == 1)
			{
				byte[] errorCodewords = Win.FormSerializer.ConnectActivity(paddedData, symbolSize.ConnectMemory, 256, GaloisFieldPolynomial);
				result = new byte[paddedData.Length + errorCodewords.Length - 1];
				Array.Copy(paddedData, 0, result, 0, paddedData.Length);
				Array.Copy(errorCodewords, 0, result, paddedData.Length, errorCodewords.Length - 1);
			}
			else
			{
				bool isLargestSymbol = symbolSize.SelectDisk == 144 && symbolSize.FindComponent == 144;
				byte[][] dataBlocks = new byte[symbolSize.ChangePlugin][];
				byte[][] errorBlocks = new byte[symbolSize.ChangePlugin][];
				int dataBlockLength = symbolSize.EditDatabase;
				int errorCodewordsPerBlock = symbolSize.ConnectMemory / symbolSize.ChangePlugin;
				for (int i = 0; i < symbolSize.ChangePlugin; i++)
				{
					dataBlocks[i] = new byte[dataBlockLength];
				}
				// Codewords are dealt round-robin: index j*blocks+k goes to block k, slot j. With
				// 2 blocks, block 0 gets codewords 0, 2, 4 and block 1 gets 1, 3, 5. Slots past
				// the end of the padded data stay zero.
				for (int j = 0; j < dataBlockLength; j++)
				{
					for (int k = 0; k < symbolSize.ChangePlugin; k++)
					{
						int index = j * symbolSize.ChangePlugin + k;
						if (index < paddedData.Length)
						{
							dataBlocks[k][j] = paddedData[index];
						}
					}
				}
				for (int l = 0; l < symbolSize.ChangePlugin; l++)
				{
					int blockDataLength = dataBlocks[l].Length;
					// In the symbol whose SelectDisk and FindComponent are both 144, the last two
					// blocks carry one data codeword fewer, so only that shorter length is fed to
					// the error calculation.
					if (isLargestSymbol && l >= symbolSize.ChangePlugin - 2)
					{
						blockDataLength--;
					}
					errorBlocks[l] = Win.FormSerializer.ConnectActivity(dataBlocks[l], blockDataLength, errorCodewordsPerBlock, 256, GaloisFieldPolynomial);
				}
				byte[] interleavedErrors = new byte[symbolSize.ConnectMemory];
				// Error codewords are interleaved the same round-robin way and appended after all
				// the padded data.
				for (int m = 0; m < errorCodewordsPerBlock; m++)
				{
					for (int n = 0; n < symbolSize.ChangePlugin; n++)
					{
						interleavedErrors[m * symbolSize.ChangePlugin + n] = errorBlocks[n][m];
					}
				}
				result = new byte[paddedData.Length + interleavedErrors.Length];
				Array.Copy(paddedData, 0, result, 0, paddedData.Length);
				Array.Copy(interleavedErrors, 0, result, paddedData.Length, interleavedErrors.Length);
			}
			return result;
		}

		protected internal override void Render()
		{
			byte[] data = EncodeData();
			Win.LineSite lineSiteToRender = FindSymbolSize(data);
			// Unlike the size getters, rendering fails with PdfBarcodeException when the data fits
			// no symbol.
			if (lineSiteToRender == null)
			{
				throw new PdfBarcodeException(MivaFen.Win.ActivatorEditor.ConnectActivity(29950));
			}
			byte[] codewords = AddErrorCorrection(data, lineSiteToRender);
			Win.OptionsService optionsService = new Win.OptionsService();
			int[] placement = optionsService.FindComponent(lineSiteToRender.AllocatePartition, lineSiteToRender.OrderEditor);
			double moduleWidth = xDimension;
			double moduleHeight = xDimension;
			double x = left;
			double y = childKeywords;
			// The background covers the full Width and Height, quiet zones included, before any
			// dark modules are drawn over it.
			if (backgroundColor != null)
			{
				urlHeader.OrderDockingPane(x, y, Width, Height, backgroundColor);
			}
			x += ExitAction * xDimension;
			y += ToggleXmlFile * xDimension;
			double regionWidth = ((double)lineSiteToRender.BatchBuildDatabase + 2.0) * moduleWidth;
			double regionHeight = ((double)lineSiteToRender.ReduceGroup + 2.0) * moduleHeight;
			// Each data region gets a solid left column and bottom row, plus dark modules at odd
			// positions along its top row and right column. Regions are laid out with a pitch of
			// the region size plus two modules.
			for (int i = 0; i < lineSiteToRender.DisconnectFile; i++)
			{
				for (int j = 0; j < lineSiteToRender.OpenRegistry; j++)
				{
					urlHeader.OrderDockingPane(x + (double)j * regionWidth, y + (double)i * regionHeight, moduleWidth, regionHeight, barColor);
					urlHeader.OrderDockingPane(x + (double)j * regionWidth, y + (double)i * regionHeight + regionHeight - moduleHeight, regionWidth, moduleHeight, barColor);
					for (int k = 0; k < lineSiteToRender.BatchBuildDatabase; k++)
					{
						if (k % 2 == 1)
						{
							urlHeader.OrderDockingPane(x + (double)j * regionWidth + moduleWidth + (double)k * moduleWidth, y + (double)i * regionHeight, moduleWidth, moduleHeight, barColor);
						}
					}
					for (int l = 0; l < lineSiteToRender.ReduceGroup; l++)
					{
						if (l % 2 == 1)
						{
							urlHeader.OrderDockingPane(x + (double)j * regionWidth + regionWidth - moduleWidth, y + (double)i * regionHeight + (double)l * moduleHeight, moduleWidth, moduleHeight, barColor);
						}
					}
				}
			}
			// Restart one module inside the first region's border, where the data modules begin.
			x = left + ExitAction * xDimension + moduleWidth;
			y = childKeywords + ToggleXmlFile * xDimension + moduleHeight;
			for (int m = 0; m < lineSiteToRender.AllocatePartition; m++)
			{
				for (int n = 0; n < lineSiteToRender.OrderEditor; n++)
				{
					// Placement values: 0 means light, 1 means always dark, and anything else
					// encodes codeword number times ten plus bit number.
					int cell = placement[m * lineSiteToRender.OrderEditor + n];
					if (cell == 0)
					{
						continue;
					}
					double cellX = x + (double)n * moduleWidth;
					double cellY = y + (double)m * moduleHeight;
					// Each region boundary crossed adds two modules, skipping the border columns
					// or rows between regions. Example: with 14 data columns per region, n = 15
					// gives 15 / 14 = 1 and shifts the cell two modules right.
					cellX += (double)(n / lineSiteToRender.BatchBuildDatabase * 2) * moduleWidth;
					cellY += (double)(m / lineSiteToRender.ReduceGroup * 2) * moduleHeight;
					if (cell == 1)
					{
						urlHeader.OrderDockingPane(cellX, cellY, moduleWidth, moduleHeight, barColor);
						continue;
					}
					// Bit numbers 1 to 8 count from the most significant bit. Example: cell 23
					// reads codeword 1, shifted right by 8 - 3 = 5.
					int codewordIndex = cell / 10 - 1;
					int bitIndex = cell % 10;
					if (((codewords[codewordIndex] >> 8 - bitIndex) & 1) == 1)
					{
						urlHeader.OrderDockingPane(cellX, cellY, moduleWidth, moduleHeight, barColor);
					}
				}
			}
		}
	}
}
