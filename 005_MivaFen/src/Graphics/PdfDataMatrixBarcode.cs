/*
 * Draws a two-dimensional matrix barcode. GetData's bytes are encoded by one of three shared
 * static encoders, chosen either from DataEncoding or, in Automatic mode, by comparing the counts
 * each encoder reports. FindSymbolInfo then takes either the row of symbolInfos named by
 * BarcodeSize or the first row whose capacity fits. BuildCodewords pads the encoded bytes and
 * appends error-correction bytes, splitting them into interleaved blocks when the row has several.
 * Render draws the border pattern of each region, then the data modules from a placement map.
 * GetActualWidth, GetActualHeight and Render each re-encode the data, so each reflects the
 * settings at the moment it is called.
 */
using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Data Matrix two dimensional bar code.
	/// </summary>
	public class PdfDataMatrixBarcode : Pdf2DBarcode
	{
		/// <summary>
		/// This is the first pad byte. Every later pad byte is derived from it by
		/// Randomize253State.
		/// </summary>
		private const int paddingCodeword = 129;

		private DataMatrixBarcodeSize _barcodeSize;
		private DataMatrixEncoding _encoding;

		/// <summary>
		/// The encoders are static, so all instances share them. GetEncoder returns one of these
		/// three rather than creating a new one.
		/// </summary>
		private static readonly ClientConverter numericEncoder = new ClientConverter();
		private static readonly OptionsSet asciiEncoder = new OptionsSet();
		private static readonly ToolbarResolver base256Encoder = new ToolbarResolver();

		/// <summary>
		/// FindSymbolInfo searches these rows in order and stops at the first whose PrintControl
		/// capacity holds the data. A later row is therefore picked in Auto mode only when no
		/// earlier row fits. A fixed BarcodeSize indexes this array directly by its enum value.
		/// </summary>
		private static readonly BookmarkResolver[] symbolInfos = new BookmarkResolver[]
		{
			new BookmarkResolver(10, 10, 1, 1, 3, 5, 1, 3),
			new BookmarkResolver(12, 12, 1, 1, 5, 7, 1, 5),
			new BookmarkResolver(14, 14, 1, 1, 8, 10, 1, 8),
			new BookmarkResolver(16, 16, 1, 1, 12, 12, 1, 12),
			new BookmarkResolver(18, 18, 1, 1, 18, 14, 1, 18),
			new BookmarkResolver(20, 20, 1, 1, 22, 18, 1, 22),
			new BookmarkResolver(22, 22, 1, 1, 30, 20, 1, 30),
			new BookmarkResolver(24, 24, 1, 1, 36, 24, 1, 32),
			new BookmarkResolver(26, 26, 1, 1, 44, 28, 1, 44),
			new BookmarkResolver(32, 32, 2, 2, 62, 36, 1, 62),
			new BookmarkResolver(36, 36, 2, 2, 86, 42, 1, 86),
			new BookmarkResolver(40, 40, 2, 2, 114, 48, 1, 114),
			new BookmarkResolver(44, 44, 2, 2, 144, 56, 1, 144),
			new BookmarkResolver(48, 48, 2, 2, 174, 68, 1, 174),
			new BookmarkResolver(52, 52, 2, 2, 204, 84, 2, 102),
			new BookmarkResolver(64, 64, 4, 4, 280, 112, 2, 140),
			new BookmarkResolver(72, 72, 4, 4, 368, 144, 4, 92),
			new BookmarkResolver(80, 80, 4, 4, 456, 192, 4, 114),
			new BookmarkResolver(88, 88, 4, 4, 576, 224, 4, 144),
			new BookmarkResolver(96, 96, 4, 4, 696, 272, 4, 174),
			new BookmarkResolver(104, 104, 4, 4, 816, 336, 6, 136),
			new BookmarkResolver(120, 120, 6, 6, 1050, 408, 6, 175),
			new BookmarkResolver(132, 132, 6, 6, 1304, 496, 8, 163),
			new BookmarkResolver(144, 144, 6, 6, 1558, 620, 10, 156),
			new BookmarkResolver(08, 18, 1, 1, 5, 7, 1, 5),
			new BookmarkResolver(08, 32, 2, 1, 10, 11, 1, 10),
			new BookmarkResolver(12, 26, 1, 1, 16, 14, 1, 16),
			new BookmarkResolver(12, 36, 2, 1, 22, 18, 1, 22),
			new BookmarkResolver(16, 36, 2, 1, 32, 24, 1, 32),
			new BookmarkResolver(16, 48, 2, 1, 49, 28, 1, 49),
		};

		/// <summary>
		/// Gets/sets Data Matrix bar code size.
		/// </summary>
		public DataMatrixBarcodeSize BarcodeSize
		{
			get => _barcodeSize;
			set => _barcodeSize = value;
		}

		/// <summary>
		/// Gets/sets Data Matrix data encoding.
		/// </summary>
		public DataMatrixEncoding DataEncoding
		{
			get => _encoding;
			set => _encoding = value;
		}

		/// <summary>
		/// Constructs the new Data Matrix Barcode.
		/// </summary>
		public PdfDataMatrixBarcode()
		{
			_barcodeSize = DataMatrixBarcodeSize.Auto;
			_encoding = DataMatrixEncoding.ASCII;

			// Every side gets a quiet zone of 1.
			QuietZones.Top = QuietZones.Bottom = QuietZones.Right = QuietZones.Left = 1;
		}

		protected override double GetActualWidth()
		{
			double result = 0.0;
			byte[] data = EncodeData();
			BookmarkResolver info = FindSymbolInfo(data);

			if (info != null)
			{
				// The width is UpdateOptions modules plus DeployControl and TestBookmark modules,
				// all scaled by xDimension. It stays 0.0 when no symbol size fits the encoded
				// data.
				result = info.UpdateOptions * xDimension + (DeployControl + TestBookmark) * xDimension;
			}

			return result;
		}

		protected override double GetActualHeight()
		{
			double result = 0.0;
			byte[] data = EncodeData();
			BookmarkResolver info = FindSymbolInfo(data);

			if (info != null)
			{
				result = info.BatchBuildTreeNode * xDimension + (FindComponent + SearchToolbar) * xDimension;
			}

			return result;
		}

		public byte Randomize253State(int padCodeword, int position)
		{
			// The multiplication binds before the modulo. For padCodeword 129 at position 2: 149*3
			// = 447, 447 % 253 = 194, plus 1 gives 195; 129 + 195 = 324 exceeds 254, so the result
			// is 324 - 254 = 70.
			int randomNumber = (149 * (position + 1) % 253) + 1;
			int value = padCodeword + randomNumber;

			if (value <= 254)
			{
				return (byte)value;
			}
			return (byte)(value - 254);
		}

		/// <summary>
		/// An explicit setting is returned unchanged. In Automatic mode Numeric wins whenever its
		/// count is not int.MaxValue; otherwise Base256 is chosen only if its count is strictly
		/// lower than ASCII's, so a tie goes to ASCII.
		/// </summary>
		private DataMatrixEncoding GetEncoding()
		{
			DataMatrixEncoding encoding = DataMatrixEncoding.ASCII;

			if (_encoding != DataMatrixEncoding.Automatic)
			{
				encoding = _encoding;
			}
			else
			{
				byte[] data = GetData();
				int numericCount = numericEncoder.NavigateProcess(data);
				int asciiCount = asciiEncoder.NavigateProcess(data);
				int base256Count = base256Encoder.NavigateProcess(data);

				if (numericCount != int.MaxValue)
				{
					encoding = DataMatrixEncoding.Numeric;
				}
				else if (base256Count < asciiCount)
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
		/// Any encoding other than Base256 or Numeric, Automatic included, maps to the ASCII
		/// encoder.
		/// </summary>
		private MivaFen.Xamarin.iOS.DirectorySettings GetEncoder(DataMatrixEncoding encoding)
		{
			MivaFen.Xamarin.iOS.DirectorySettings encoder = null;

			if (encoding == DataMatrixEncoding.Base256)
			{
				encoder = base256Encoder;
			}
			else if (encoding == DataMatrixEncoding.Numeric)
			{
				encoder = numericEncoder;
			}
			else
			{
				encoder = asciiEncoder;
			}
			return encoder;
		}

		private byte[] EncodeData()
		{
			DataMatrixEncoding encoding = GetEncoding();
			MivaFen.Xamarin.iOS.DirectorySettings encoder = GetEncoder(encoding);

			return encoder.BatchBuildLine(GetData());
		}

		private BookmarkResolver FindSymbolInfo(byte[] data)
		{
			BookmarkResolver symbolInfo = null;

			// For a fixed size the result is null when the data exceeds that row's capacity, and
			// Render then throws. Auto mode also returns null when no row fits.
			if (_barcodeSize != DataMatrixBarcodeSize.Auto)
			{
				symbolInfo = symbolInfos[(int)_barcodeSize];

				if (data.Length > symbolInfo.PrintControl)
				{
					symbolInfo = null;
				}
			}
			else
			{
				for (int i = 0; i < symbolInfos.Length; i++)
				{
					if (data.Length <= symbolInfos[i].PrintControl)
					{
						symbolInfo = symbolInfos[i];
						break;
					}
				}
			}

			return symbolInfo;
		}

		/// <summary>
		/// The padded array is filled to exactly PrintControl bytes. For 3 data bytes and a
		/// capacity of 5: result[3] = 129 and result[4] = Randomize253State(129, 4) = 115, since
		/// 149*5 % 253 + 1 = 240 and 129 + 240 - 254 = 115. When the data already fills the
		/// capacity, the same array is returned without a copy.
		/// </summary>
		private byte[] PadData(byte[] data, BookmarkResolver symbolInfo)
		{
			byte[] result = data;

			if (data.Length < symbolInfo.PrintControl)
			{
				result = new byte[symbolInfo.PrintControl];
				Array.Copy(data, 0, result, 0, data.Length);

				for (int i = data.Length; i < result.Length; i++)
				{
					if (i == data.Length)
					{
						result[i] = paddingCodeword;
					}
					else
					{
						result[i] = Randomize253State(paddingCodeword, i);
					}
				}
			}
			return result;
		}

		private byte[] BuildCodewords(byte[] data, BookmarkResolver symbolInfo)
		{
			byte[] bytes = null;
			byte[] bytesWithPadding = PadData(data, symbolInfo);

			// For a single block, error bytes are computed over the whole padded data, and all but
			// the last element of ec are appended after it.
			if (symbolInfo.ChangeResource == 1)
			{
				byte[] ec = SolutionStack.NavigateProcess(bytesWithPadding, symbolInfo.OrderForm, 256, 301);

				bytes = new byte[bytesWithPadding.Length + ec.Length - 1];
				Array.Copy(bytesWithPadding, 0, bytes, 0, bytesWithPadding.Length);
				Array.Copy(ec, 0, bytes, bytesWithPadding.Length, ec.Length - 1);
			}
			else
			{
				bool isRect1048 = symbolInfo.BatchBuildTreeNode == 144 && symbolInfo.UpdateOptions == 144;

				// Padded bytes are dealt round-robin: index i*blocks + j goes to block j at
				// position i. With 2 blocks, bytes 0, 2, 4 go to block 0 and bytes 1, 3, 5 to
				// block 1. A position past the padded data stays 0.
				byte[][] dataBlocks = new byte[symbolInfo.ChangeResource][];
				byte[][] ecBlocks = new byte[symbolInfo.ChangeResource][];

				int blockCount = symbolInfo.FreeAddin;
				int ecWords = symbolInfo.OrderForm / symbolInfo.ChangeResource;

				for (int i = 0; i < symbolInfo.ChangeResource; i++)
				{
					dataBlocks[i] = new byte[blockCount];
				}
				for (int i = 0; i < blockCount; i++)
				{
					for (int j = 0; j < symbolInfo.ChangeResource; j++)
					{
						int index = i * symbolInfo.ChangeResource + j;

						if (index < bytesWithPadding.Length)
						{
							dataBlocks[j][i] = bytesWithPadding[index];
						}
					}
				}
				for (int i = 0; i < symbolInfo.ChangeResource; i++)
				{
					int length = dataBlocks[i].Length;
					// For the 144-by-144 row, the last two blocks pass one fewer data byte as the
					// length to the error-correction call.
					if (isRect1048 && i >= (symbolInfo.ChangeResource - 2)) length--;
					ecBlocks[i] = SolutionStack.NavigateProcess(dataBlocks[i], length, ecWords, 256, 301);
				}

				byte[] ecBytes = new byte[symbolInfo.OrderForm];

				// The error bytes are interleaved back the same round-robin way and placed after
				// the unchanged padded data.
				for (int i = 0; i < ecWords; i++)
				{
					for (int j = 0; j < symbolInfo.ChangeResource; j++)
					{
						ecBytes[i * symbolInfo.ChangeResource + j] = ecBlocks[j][i];
					}
				}
				bytes = new byte[bytesWithPadding.Length + ecBytes.Length];
				Array.Copy(bytesWithPadding, 0, bytes, 0, bytesWithPadding.Length);
				Array.Copy(ecBytes, 0, bytes, bytesWithPadding.Length, ecBytes.Length);
			}
			return bytes;
		}

		protected internal override void Render()
		{
			byte[] data = EncodeData();
			BookmarkResolver symbolInfo = FindSymbolInfo(data);

			if (symbolInfo == null)
			{
				// Rendering fails with an exception when the encoded data fits no size, whereas
				// the size getters return 0.0 in that case.
				throw new PdfBarcodeException(SelectionResolver.NavigateProcess(29363));
			}
			byte[] matrix = BuildCodewords(data, symbolInfo);
			MemoryProvider gridBuilder = new MemoryProvider();
			int[] gridMap = gridBuilder.BatchBuildTreeNode(symbolInfo.UpdateGroup, symbolInfo.ExitGroup);

			double moduleWidth = xDimension;
			double moduleHeight = xDimension;
			double locationX = left;
			double locationY = optionsHandle;

			// The background covers Width by Height from the unshifted origin, and it is drawn
			// only when backgroundColor is not null.
			if (backgroundColor != null)
			{
				rootWrapper.ResolveServer(locationX, locationY, Width, Height, backgroundColor);
			}

			locationX += DeployControl * xDimension;
			locationY += FindComponent * xDimension;

			// One region spans its interior modules plus two border modules. For example,
			// DisconnectPartition 8 with xDimension 1 gives 10.
			double limitX = (symbolInfo.DisconnectPartition + 2) * moduleWidth;
			double limitY = (symbolInfo.DisableDrive + 2) * moduleHeight;

			for (int r = 0; r < symbolInfo.BuildFile; r++)
			{
				for (int t = 0; t < symbolInfo.CloseMenuItem; t++)
				{
					// Each region gets a solid left bar and a solid bottom bar. Its top row and
					// right column then get dark modules only at odd indices c and s, which gives
					// an alternating pattern.
					rootWrapper.ResolveServer(locationX + t * limitX, locationY + r * limitY, moduleWidth, limitY, barColor);
					rootWrapper.ResolveServer(locationX + t * limitX, locationY + r * limitY + limitY - moduleHeight, limitX, moduleHeight, barColor);

					for (int c = 0; c < symbolInfo.DisconnectPartition; c++)
					{
						if (c % 2 == 1)
						{
							rootWrapper.ResolveServer(locationX + t * limitX + moduleWidth + c * moduleWidth, locationY + r * limitY, moduleWidth, moduleHeight, barColor);
						}
					}
					for (int s = 0; s < symbolInfo.DisableDrive; s++)
					{
						if (s % 2 == 1)
						{
							rootWrapper.ResolveServer(locationX + t * limitX + limitX - moduleWidth, locationY + r * limitY + s * moduleHeight, moduleWidth, moduleHeight, barColor);
						}
					}
				}
			}

			// The data origin moves one module inward past the first region's left and top border.
			locationX = left + DeployControl * xDimension + moduleWidth;
			locationY = optionsHandle + FindComponent * xDimension + moduleHeight;

			for (int r = 0; r < symbolInfo.UpdateGroup; r++)
			{
				for (int t = 0; t < symbolInfo.ExitGroup; t++)
				{
					int value = gridMap[r * symbolInfo.ExitGroup + t];

					if (value != 0)
					{
						double posX = locationX + t * moduleWidth;
						double posY = locationY + r * moduleHeight;

						// Integer division counts how many region boundaries precede column t or
						// row r, and each boundary adds two border modules. With
						// DisconnectPartition 14, t = 15 gives 1, so the module shifts by 2.
						posX += (t / symbolInfo.DisconnectPartition * 2 * moduleWidth);
						posY += (r / symbolInfo.DisableDrive * 2 * moduleHeight);

						if (value == 1)
						{
							rootWrapper.ResolveServer(posX, posY, moduleWidth, moduleHeight, barColor);
						}
						else
						{
							// A map value of 1 is always dark. Any larger value packs a codeword
							// and a bit: 23 selects matrix[1] and bit 3, tested by shifting right
							// by 8 - 3 = 5, so m = 1 picks the most significant bit.
							int xm = (value / 10) - 1;
							int m = value % 10;

							if (((matrix[xm] >> (8 - m)) & 1) == 1)
							{
								rootWrapper.ResolveServer(posX, posY, moduleWidth, moduleHeight, barColor);
							}
						}
					}
				}
			}
		}
	}
}
