/*
 * Builds three barcode kinds: a Data Matrix symbol and two one-dimensional codes, Codabar and Code
 * 11. The Data Matrix class chooses an encoding and turns the raw data into codewords. It then
 * picks a symbol row from a static size table and pads the codewords to that row's capacity.
 * Error-correction codewords are appended, block by block, and the symbol is drawn as rectangles
 * through cancelInstance. Width, height and rendering each re-encode the current data on their
 * own. The two linear classes only fill per-character pattern tables in Initialize, and Code 11
 * adds one or two check symbols computed from those tables.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// A zero-width or zero-height result from the size getters, or an exception from Render, means
	/// the encoded data fits no allowed table row.
	/// </summary>
	public class PdfDataMatrixBarcode : global::MivaFen.Graphics.Pdf2DBarcode
	{
		/// <summary>
		/// Passed together with the field size 0x100 to every DialogLayout.OpenNode call that
		/// produces correction codewords.
		/// </summary>
		private const int PrimitivePolynomial = 301;
		private global::MivaFen.Graphics.DataMatrixBarcodeSize barcodeSize;
		private global::MivaFen.Graphics.DataMatrixEncoding dataEncoding;

		public PdfDataMatrixBarcode()
		{
			this.barcodeSize = global::MivaFen.Graphics.DataMatrixBarcodeSize.Auto;
			this.dataEncoding = global::MivaFen.Graphics.DataMatrixEncoding.ASCII;
			this.QuietZones.Left = this.QuietZones.Right = this.QuietZones.Top = this.QuietZones.Bottom = 1;
		}

		/// <summary>
		/// Rows are read by usage: SearchView is the data codeword capacity, AttachAspect the total
		/// correction codewords, SplitTeltanex the block count and PrintCommand the data block
		/// size. Square rows come first, in rising capacity, followed by the rectangular rows. A
		/// fixed BarcodeSize indexes this array by its enum value, so the row order must match that
		/// enum.
		/// </summary>
		static readonly global::MivaFen.Xamarin.Android.StubEditor[] SYMBOL_INFOS = new global::MivaFen.Xamarin.Android.StubEditor[]
		{
			new global::MivaFen.Xamarin.Android.StubEditor(10, 10, 1, 1, 3, 5, 1, 3),
			new global::MivaFen.Xamarin.Android.StubEditor(12, 12, 1, 1, 5, 7, 1, 5),
			new global::MivaFen.Xamarin.Android.StubEditor(14, 14, 1, 1, 8, 10, 1, 8),
			new global::MivaFen.Xamarin.Android.StubEditor(16, 16, 1, 1, 12, 12, 1, 12),
			new global::MivaFen.Xamarin.Android.StubEditor(18, 18, 1, 1, 18, 14, 1, 18),
			new global::MivaFen.Xamarin.Android.StubEditor(20, 20, 1, 1, 22, 18, 1, 22),
			new global::MivaFen.Xamarin.Android.StubEditor(22, 22, 1, 1, 30, 20, 1, 30),
			new global::MivaFen.Xamarin.Android.StubEditor(24, 24, 1, 1, 36, 24, 1, 32),
			new global::MivaFen.Xamarin.Android.StubEditor(26, 26, 1, 1, 44, 28, 1, 44),
			new global::MivaFen.Xamarin.Android.StubEditor(32, 32, 2, 2, 62, 36, 1, 62),
			new global::MivaFen.Xamarin.Android.StubEditor(36, 36, 2, 2, 86, 42, 1, 86),
			new global::MivaFen.Xamarin.Android.StubEditor(40, 40, 2, 2, 114, 48, 1, 114),
			new global::MivaFen.Xamarin.Android.StubEditor(44, 44, 2, 2, 144, 56, 1, 144),
			new global::MivaFen.Xamarin.Android.StubEditor(48, 48, 2, 2, 174, 68, 1, 174),
			new global::MivaFen.Xamarin.Android.StubEditor(52, 52, 2, 2, 204, 84, 2, 102),
			new global::MivaFen.Xamarin.Android.StubEditor(64, 64, 4, 4, 280, 112, 2, 140),
			new global::MivaFen.Xamarin.Android.StubEditor(72, 72, 4, 4, 368, 144, 4, 92),
			new global::MivaFen.Xamarin.Android.StubEditor(80, 80, 4, 4, 456, 192, 4, 114),
			new global::MivaFen.Xamarin.Android.StubEditor(88, 88, 4, 4, 576, 224, 4, 144),
			new global::MivaFen.Xamarin.Android.StubEditor(96, 96, 4, 4, 696, 272, 4, 174),
			new global::MivaFen.Xamarin.Android.StubEditor(104, 104, 4, 4, 816, 336, 6, 136),
			new global::MivaFen.Xamarin.Android.StubEditor(120, 120, 6, 6, 1050, 408, 6, 175),
			new global::MivaFen.Xamarin.Android.StubEditor(132, 132, 6, 6, 1304, 496, 8, 163),
			new global::MivaFen.Xamarin.Android.StubEditor(144, 144, 6, 6, 1558, 620, 10, 156),
			new global::MivaFen.Xamarin.Android.StubEditor(8, 18, 1, 1, 5, 7, 1, 5),
			new global::MivaFen.Xamarin.Android.StubEditor(8, 32, 2, 1, 10, 11, 1, 10),
			new global::MivaFen.Xamarin.Android.StubEditor(12, 26, 1, 1, 16, 14, 1, 16),
			new global::MivaFen.Xamarin.Android.StubEditor(12, 36, 2, 1, 22, 18, 1, 22),
			new global::MivaFen.Xamarin.Android.StubEditor(16, 36, 2, 1, 32, 24, 1, 32),
			new global::MivaFen.Xamarin.Android.StubEditor(16, 48, 2, 1, 49, 28, 1, 49),
		};
		/// <summary>
		/// Shared by every instance; SelectEncoding calls OpenNode on each of them, and EncodeData
		/// calls FreeDialog on the chosen one.
		/// </summary>
		static readonly global::MivaFen.Xamarin.Android.QueueOptions ASCII_ENCODER = new global::MivaFen.Xamarin.Android.QueueOptions();
		static readonly global::MivaFen.Xamarin.Android.Component NUMERIC_ENCODER = new global::MivaFen.Xamarin.Android.Component();
		static readonly global::MivaFen.Xamarin.Android.FileService BASE256_ENCODER = new global::MivaFen.Xamarin.Android.FileService();
		public global::MivaFen.Graphics.DataMatrixBarcodeSize BarcodeSize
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
		public global::MivaFen.Graphics.DataMatrixEncoding DataEncoding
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
		/// Symbol width RemoveStream plus the two horizontal margins InsertOutline and EnableFile,
		/// all in modules and scaled by xDimension; 0 when no row fits.
		/// </summary>
		protected override double GetActualWidth()
		{
			double width = 0;
			byte[] data = this.EncodeData();
			global::MivaFen.Xamarin.Android.StubEditor dataMatrixInfo = this.GetSymbolInfo(data);
			if (dataMatrixInfo != null)
			{
				width = dataMatrixInfo.RemoveStream * this.xDimension + (this.InsertOutline + this.EnableFile) * this.xDimension;
			}
			return (double)(width);
		}
		/// <summary>
		/// Same as the width, using NavigateRegistry and the vertical margins RemoveCommand and
		/// PublishAction.
		/// </summary>
		protected override double GetActualHeight()
		{
			double height = 0;
			byte[] data = this.EncodeData();
			global::MivaFen.Xamarin.Android.StubEditor dataMatrixInfo = this.GetSymbolInfo(data);
			if (dataMatrixInfo != null)
			{
				height = dataMatrixInfo.NavigateRegistry * this.xDimension + (this.RemoveCommand + this.PublishAction) * this.xDimension;
			}
			return (double)(height);
		}
		/// <summary>
		/// The pad value is shifted by a position-dependent amount and wrapped back into 1..254.
		/// With the 0-based index 1 this gives 149*2 % 253 + 1 = 46, so 129 becomes 175. Index 2
		/// gives 195, and 129 + 195 = 324 exceeds 254, so the result is 70.
		/// </summary>
		public byte Randomize253State(int padCodeword, int position)
		{
			int pseudoRandom = 149 * (position + 1) % 253 + 1;
			int tmpCodeword = padCodeword + pseudoRandom;
			if (tmpCodeword <= 254)
			{
				return (byte)(tmpCodeword);
			}
			else
			{
				return (byte)(tmpCodeword - 254);
			}
		}
		private global::MivaFen.Graphics.DataMatrixEncoding SelectEncoding()
		{
			global::MivaFen.Graphics.DataMatrixEncoding encoding = global::MivaFen.Graphics.DataMatrixEncoding.ASCII;
			// An explicit encoding is used as is, even when another one would be shorter.
			if (this.dataEncoding != global::MivaFen.Graphics.DataMatrixEncoding.Automatic)
			{
				encoding = this.dataEncoding;
			}
			else
			{
				byte[] data = this.GetData();
				int numericLength = PdfDataMatrixBarcode.NUMERIC_ENCODER.OpenNode(data);
				int asciiLength = PdfDataMatrixBarcode.ASCII_ENCODER.OpenNode(data);
				int base256Length = PdfDataMatrixBarcode.BASE256_ENCODER.OpenNode(data);
				// int.MaxValue from the numeric encoder is treated as "cannot encode", so numeric
				// wins whenever it can encode the data. Base256 is chosen only when it is strictly
				// shorter than ASCII, and a tie goes to ASCII.
				if (numericLength != int.MaxValue)
				{
					encoding = global::MivaFen.Graphics.DataMatrixEncoding.Numeric;
				}
				else if (base256Length < asciiLength)
				{
					encoding = global::MivaFen.Graphics.DataMatrixEncoding.Base256;
				}
				else
				{
					encoding = global::MivaFen.Graphics.DataMatrixEncoding.ASCII;
				}
			}
			return (global::MivaFen.Graphics.DataMatrixEncoding)(encoding);
		}
		private global::MivaFen.Xamarin.Android.PluginFactory GetEncoder(global::MivaFen.Graphics.DataMatrixEncoding encoding)
		{
			global::MivaFen.Xamarin.Android.PluginFactory coder = null;
			switch (encoding)
			{
				case global::MivaFen.Graphics.DataMatrixEncoding.Base256:
					coder = PdfDataMatrixBarcode.BASE256_ENCODER;
					break;
				case global::MivaFen.Graphics.DataMatrixEncoding.Numeric:
					coder = PdfDataMatrixBarcode.NUMERIC_ENCODER;
					break;
				// Handles ASCII and every other value. Automatic never reaches here from
				// EncodeData, because SelectEncoding has already resolved it.
				default:
					coder = PdfDataMatrixBarcode.ASCII_ENCODER;
					break;
			}
			return (global::MivaFen.Xamarin.Android.PluginFactory)(coder);
		}
		private byte[] EncodeData()
		{
			global::MivaFen.Graphics.DataMatrixEncoding encoding = this.SelectEncoding();
			global::MivaFen.Xamarin.Android.PluginFactory coder = this.GetEncoder(encoding);
			byte[] encodedData = coder.FreeDialog(this.GetData());
			return (byte[])(encodedData);
		}
		/// <summary>
		/// Returns null when nothing fits, and callers treat null as "too much data".
		/// </summary>
		private global::MivaFen.Xamarin.Android.StubEditor GetSymbolInfo(byte[] data)
		{
			global::MivaFen.Xamarin.Android.StubEditor info = null;
			if (this.barcodeSize != global::MivaFen.Graphics.DataMatrixBarcodeSize.Auto)
			{
				// A fixed size ignores the Auto search and fails with null if the data exceeds
				// that row's capacity.
				info = PdfDataMatrixBarcode.SYMBOL_INFOS[(int)this.barcodeSize];
				if (data.Length > info.SearchView)
				{
					info = null;
				}
			}
			else
			{
				// Takes the first row with enough capacity. Every rectangular row holds at most 49
				// codewords, and an earlier square row always holds at least as many, so Auto
				// never lands on a rectangular row. More than 1558 codewords returns null.
				for (int i = 0; i < PdfDataMatrixBarcode.SYMBOL_INFOS.Length; i++)
				{
					if (data.Length <= PdfDataMatrixBarcode.SYMBOL_INFOS[i].SearchView)
					{
						info = PdfDataMatrixBarcode.SYMBOL_INFOS[i];
						break;
					}
				}
			}
			return (global::MivaFen.Xamarin.Android.StubEditor)(info);
		}
		/// <summary>
		/// The first pad codeword is 129 unchanged. Each later one is 129 randomized by its own
		/// index, so the padded length equals SearchView exactly. Data already at capacity is
		/// returned as the same array.
		/// </summary>
		private byte[] PadData(byte[] data, global::MivaFen.Xamarin.Android.StubEditor info)
		{
			byte[] padded = data;
			if (data.Length < info.SearchView)
			{
				padded = new byte[info.SearchView];
				System.Array.Copy(data, 0, padded, 0, data.Length);
				for (int i = data.Length; i < padded.Length; i++)
				{
					if (i == data.Length)
					{
						padded[i] = (byte)129;
					}
					else
					{
						padded[i] = this.Randomize253State((int)129, i);
					}
				}
			}
			return (byte[])(padded);
		}
		private byte[] AddErrorCorrection(byte[] data, global::MivaFen.Xamarin.Android.StubEditor info)
		{
			byte[] wholeData = null;
			byte[] paddedData = this.PadData(data, info);
			// The single-block symbols get one correction run over all padded data. The last
			// element of the returned array is not copied, so the result is padded length plus
			// returned length minus 1.
			if (info.SplitTeltanex == 1)
			{
				byte[] correctionCodewords = global::MivaFen.Xamarin.Android.DialogLayout.OpenNode(paddedData, info.AttachAspect, 0x100, PrimitivePolynomial);
				wholeData = new byte[paddedData.Length + correctionCodewords.Length - 1];
				System.Array.Copy(paddedData, 0, wholeData, 0, paddedData.Length);
				System.Array.Copy(correctionCodewords, 0, wholeData, paddedData.Length, correctionCodewords.Length - 1);
			}
			else
			{
				// The 144x144 row has 10 blocks of 156, which is 1560 slots for 1558 data
				// codewords. Its last two blocks therefore use only 155 data codewords: 8*156 +
				// 2*155 = 1558.
				bool isLargeMatrix = (info.NavigateRegistry == 144 && info.RemoveStream == 144);
				byte[][] dataBlocks = new byte[info.SplitTeltanex][];
				byte[][] errCorrectionCodewords = new byte[info.SplitTeltanex][];
				int dataBlockSize = info.PrintCommand;
				int errCorrectionCodewordSize = info.AttachAspect / info.SplitTeltanex;
				byte[] errCorrCodSwords;
				for (int i = 0; i < info.SplitTeltanex; i++)
				{
					dataBlocks[i] = new byte[dataBlockSize];
				}
				// Codewords are dealt round-robin into blocks: position i*blocks + j goes to block
				// j at index i, so with 2 blocks the even positions fill block 0. Positions past
				// the padded data stay zero, such as 155*10+8 = 1558 in the 144x144 case.
				for (int i = 0; i < dataBlockSize; i++)
				{
					for (int j = 0; j < info.SplitTeltanex; j++)
					{
						int pos = (i * info.SplitTeltanex) + j;
						if (pos < paddedData.Length)
						{
							dataBlocks[j][i] = paddedData[pos];
						}
					}
				}
				for (int i = 0; i < info.SplitTeltanex; i++)
				{
					int dataSize = dataBlocks[i].Length;
					if (isLargeMatrix)
					{
						if (i >= (info.SplitTeltanex - 2))
						{
							dataSize--;
						}
					}
					// Each block gets AttachAspect / SplitTeltanex correction codewords, for
					// example 620 / 10 = 62 in the largest symbol.
					errCorrectionCodewords[i] = global::MivaFen.Xamarin.Android.DialogLayout.OpenNode(dataBlocks[i], dataSize, errCorrectionCodewordSize, 0x100, PrimitivePolynomial);
				}
				errCorrCodSwords = new byte[info.AttachAspect];
				// Correction codewords are interleaved back the same way. AttachAspect must be a
				// multiple of SplitTeltanex, or the integer division above leaves the tail of
				// errCorrCodSwords zero.
				for (int i = 0; i < errCorrectionCodewordSize; i++)
				{
					for (int j = 0; j < info.SplitTeltanex; j++)
					{
						errCorrCodSwords[(i * info.SplitTeltanex) + j] = errCorrectionCodewords[j][i];
					}
				}
				// Data codewords come first, followed by the interleaved correction codewords;
				// Render reads bits from this whole array by index.
				wholeData = new byte[paddedData.Length + errCorrCodSwords.Length];
				System.Array.Copy(paddedData, 0, wholeData, 0, paddedData.Length);
				System.Array.Copy(errCorrCodSwords, 0, wholeData, paddedData.Length, errCorrCodSwords.Length);
			}
			return (byte[])(wholeData);
		}
		protected internal override void Render()
		{
			byte[] data = this.EncodeData();
			global::MivaFen.Xamarin.Android.StubEditor info = this.GetSymbolInfo(data);
			if (info == null)
			{
				// Thrown before any drawing, so a symbol that does not fit leaves nothing on the
				// page.
				throw new global::MivaFen.Graphics.PdfBarcodeException(global::MivaFen.Xamarin.Android.FunctionResolver.OpenNode(29363));
			}
			byte[] encodedData = this.AddErrorCorrection(data, info);
			global::MivaFen.Xamarin.Android.StreamSerializer renderer = new global::MivaFen.Xamarin.Android.StreamSerializer();
			// The map is row-major, with OpenReference rows of SortContext columns. A value of 0
			// is a light module, 1 a fixed dark module, and any other value a codeword bit
			// reference decoded below.
			int[] barcodeMap = renderer.RemoveStream(info.OpenReference, info.SortContext);
			renderer = null;
			double modulWidth = this.xDimension;
			double modulHeight = this.xDimension;
			double xOffset = this.left;
			double yOffset = this.currentAddress;
			// The background covers the full Width by Height, margins included, and is drawn
			// before the bars so they sit on top of it.
			if (this.backgroundColor != null)
			{
				this.cancelInstance.OrderMenuItem(xOffset, yOffset, this.Width, this.Height, this.backgroundColor);
			}
			xOffset += this.InsertOutline * this.xDimension;
			yOffset += this.RemoveCommand * this.xDimension;
			// Each region cell is its data area plus one module on every side. The frame loop runs
			// over OpenTreeNode rows and ExtractMethod columns of regions.
			double dataCellWidth = (info.AttachDatabase + 2) * modulWidth;
			double dataCellHeight = (info.SplitTextFile + 2) * modulHeight;
			for (int j = 0; j < info.OpenTreeNode; j++)
			{
				for (int k = 0; k < info.ExtractMethod; k++)
				{
					// Each region gets a solid left column over its full height and a solid bottom
					// row over its full width. The top row and the right column are drawn dark
					// only at odd module positions, giving them an alternating pattern.
					this.cancelInstance.OrderMenuItem(xOffset + (k * dataCellWidth), yOffset + (j * dataCellHeight), modulWidth, dataCellHeight, this.barColor);
					this.cancelInstance.OrderMenuItem(xOffset + (k * dataCellWidth), yOffset + (j * dataCellHeight) + dataCellHeight - modulHeight, dataCellWidth, modulHeight, this.barColor);
					for (int modX = 0; modX < info.AttachDatabase; modX++)
					{
						if ((modX & 0x01) == 1)
						{
							this.cancelInstance.OrderMenuItem(xOffset + (k * dataCellWidth) + modulWidth + (modX * modulWidth), yOffset + (j * dataCellHeight), modulWidth, modulHeight, this.barColor);
						}
					}
					for (int modY = 0; modY < info.SplitTextFile; modY++)
					{
						if ((modY & 0x01) == 1)
						{
							this.cancelInstance.OrderMenuItem(xOffset + (k * dataCellWidth) + dataCellWidth - modulWidth, yOffset + (j * dataCellHeight) + (modY * modulHeight), modulWidth, modulHeight, this.barColor);
						}
					}
				}
			}
			// Data modules start one module inside the first region, past its left column and top
			// row.
			xOffset = this.left + (this.InsertOutline * this.xDimension) + modulWidth;
			yOffset = this.currentAddress + (this.RemoveCommand * this.xDimension) + modulHeight;
			for (int modY = 0; modY < info.OpenReference; modY++)
			{
				for (int modX = 0; modX < info.SortContext; modX++)
				{
					int valX = barcodeMap[(modY * info.SortContext) + modX];
					if (valX != 0)
					{
						double x = xOffset + (modX * modulWidth);
						double y = yOffset + (modY * modulHeight);
						// Each region boundary crossed adds two modules for the neighbouring
						// borders. With an AttachDatabase of 14, map column 14 is drawn two
						// modules further right than column 13 would suggest.
						x += ((modX / info.AttachDatabase) * 2) * modulWidth;
						y += ((modY / info.SplitTextFile) * 2) * modulHeight;
						if (valX == 1)
						{
							this.cancelInstance.OrderMenuItem(x, y, modulWidth, modulHeight, this.barColor);
						}
						else
						{
							// The value is split into a 1-based codeword number and a bit number
							// 1..8, where bit 1 is the most significant. For example, 23 reads
							// codeword index 1 and shifts it right by 5 to test its third-highest
							// bit.
							int pos = (valX / 10) - 1;
							int shift = valX % 10;
							byte currentPattern = encodedData[pos];
							currentPattern >>= 8 - shift;
							if ((currentPattern & 0x01) == 0x01)
							{
								this.cancelInstance.OrderMenuItem(x, y, modulWidth, modulHeight, this.barColor);
							}
						}
					}
				}
			}
		}
	}

	public class PdfCodabarBarcode : global::MivaFen.Graphics.Pdf1DBarcode
	{
		public PdfCodabarBarcode()
		{
		}

		public PdfCodabarBarcode(string data)
		{
			this.Data = data;
		}

		/// <summary>
		/// Each character gets a seven-entry pattern of 1s and 2s with value 0. A and B are
		/// registered so they can serve as the start and stop symbols.
		/// </summary>
		protected override void Initialize()
		{
			this.startSymbol = 'A';
			this.stopSymbol = 'B';
			this.allowedSymbols = global::MivaFen.Xamarin.Android.FunctionResolver.OpenNode(29468);
			this.firstVariable['0'] = new global::MivaFen.Xamarin.Android.PathAttribute('0', (byte)0, new byte[] { 1, 1, 1, 1, 1, 2, 2 });
			this.firstVariable['1'] = new global::MivaFen.Xamarin.Android.PathAttribute('1', (byte)0, new byte[] { 1, 1, 1, 1, 2, 2, 1 });
			this.firstVariable['2'] = new global::MivaFen.Xamarin.Android.PathAttribute('2', (byte)0, new byte[] { 1, 1, 1, 2, 1, 1, 2 });
			this.firstVariable['3'] = new global::MivaFen.Xamarin.Android.PathAttribute('3', (byte)0, new byte[] { 2, 2, 1, 1, 1, 1, 1 });
			this.firstVariable['4'] = new global::MivaFen.Xamarin.Android.PathAttribute('4', (byte)0, new byte[] { 1, 1, 2, 1, 1, 2, 1 });
			this.firstVariable['5'] = new global::MivaFen.Xamarin.Android.PathAttribute('5', (byte)0, new byte[] { 2, 1, 1, 1, 1, 2, 1 });
			this.firstVariable['6'] = new global::MivaFen.Xamarin.Android.PathAttribute('6', (byte)0, new byte[] { 1, 2, 1, 1, 1, 1, 2 });
			this.firstVariable['7'] = new global::MivaFen.Xamarin.Android.PathAttribute('7', (byte)0, new byte[] { 1, 2, 1, 1, 2, 1, 1 });
			this.firstVariable['8'] = new global::MivaFen.Xamarin.Android.PathAttribute('8', (byte)0, new byte[] { 1, 2, 2, 1, 1, 1, 1 });
			this.firstVariable['9'] = new global::MivaFen.Xamarin.Android.PathAttribute('9', (byte)0, new byte[] { 2, 1, 1, 2, 1, 1, 1 });
			this.firstVariable['-'] = new global::MivaFen.Xamarin.Android.PathAttribute('-', (byte)0, new byte[] { 1, 1, 1, 2, 2, 1, 1 });
			this.firstVariable['$'] = new global::MivaFen.Xamarin.Android.PathAttribute('$', (byte)0, new byte[] { 1, 1, 2, 2, 1, 1, 1 });
			this.firstVariable[':'] = new global::MivaFen.Xamarin.Android.PathAttribute(':', (byte)0, new byte[] { 2, 1, 1, 1, 2, 1, 2 });
			this.firstVariable['/'] = new global::MivaFen.Xamarin.Android.PathAttribute('/', (byte)0, new byte[] { 2, 1, 2, 1, 1, 1, 2 });
			this.firstVariable['.'] = new global::MivaFen.Xamarin.Android.PathAttribute('.', (byte)0, new byte[] { 2, 1, 2, 1, 2, 1, 1 });
			this.firstVariable['+'] = new global::MivaFen.Xamarin.Android.PathAttribute('+', (byte)0, new byte[] { 1, 1, 2, 1, 2, 1, 2 });
			this.firstVariable['A'] = new global::MivaFen.Xamarin.Android.PathAttribute('A', (byte)0, new byte[] { 1, 1, 2, 2, 1, 2, 1 });
			this.firstVariable['B'] = new global::MivaFen.Xamarin.Android.PathAttribute('B', (byte)0, new byte[] { 1, 2, 1, 2, 1, 1, 2 });
		}
	}

	public class PdfCode11Barcode : global::MivaFen.Graphics.Pdf1DBarcode
	{
		public PdfCode11Barcode()
		{
		}

		public PdfCode11Barcode(string data) : 
				base(data)
		{
		}

		/// <summary>
		/// The byte passed with each pattern is the number the check sum reads back through
		/// ExtractDisk. Digits carry 0..9, '-' carries 10 and the '*' delimiter carries 0. Check
		/// symbols are on by default.
		/// </summary>
		protected override void Initialize()
		{
			this.startSymbol = '*';
			this.stopSymbol = '*';
			this.allowedSymbols = global::MivaFen.Xamarin.Android.FunctionResolver.OpenNode(29501);
			this.enableCheckSum = true;
			this.firstVariable['0'] = new global::MivaFen.Xamarin.Android.PathAttribute('0', (byte)0, new byte[] { 1, 1, 1, 1, 2 });
			this.firstVariable['1'] = new global::MivaFen.Xamarin.Android.PathAttribute('1', (byte)1, new byte[] { 2, 1, 1, 1, 2 });
			this.firstVariable['2'] = new global::MivaFen.Xamarin.Android.PathAttribute('2', (byte)2, new byte[] { 1, 2, 1, 1, 2 });
			this.firstVariable['3'] = new global::MivaFen.Xamarin.Android.PathAttribute('3', (byte)3, new byte[] { 2, 2, 1, 1, 1 });
			this.firstVariable['4'] = new global::MivaFen.Xamarin.Android.PathAttribute('4', (byte)4, new byte[] { 1, 1, 2, 1, 2 });
			this.firstVariable['5'] = new global::MivaFen.Xamarin.Android.PathAttribute('5', (byte)5, new byte[] { 2, 1, 2, 1, 1 });
			this.firstVariable['6'] = new global::MivaFen.Xamarin.Android.PathAttribute('6', (byte)6, new byte[] { 1, 2, 2, 1, 1 });
			this.firstVariable['7'] = new global::MivaFen.Xamarin.Android.PathAttribute('7', (byte)7, new byte[] { 1, 1, 1, 2, 2 });
			this.firstVariable['8'] = new global::MivaFen.Xamarin.Android.PathAttribute('8', (byte)8, new byte[] { 2, 1, 1, 2, 1 });
			this.firstVariable['9'] = new global::MivaFen.Xamarin.Android.PathAttribute('9', (byte)9, new byte[] { 2, 1, 1, 1, 1 });
			this.firstVariable['-'] = new global::MivaFen.Xamarin.Android.PathAttribute('-', (byte)10, new byte[] { 1, 1, 2, 1, 1 });
			this.firstVariable['*'] = new global::MivaFen.Xamarin.Android.PathAttribute('*', (byte)0, new byte[] { 1, 1, 2, 2, 1 });
		}

		/// <summary>
		/// Returns null when check symbols are disabled. Otherwise it returns one symbol, or two
		/// when the data plus the first check symbol reach 10 characters.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (this.enableCheckSum)
			{
				char checkSymbol1 = '\0';
				char checkSymbol2 = '\0';
				int checkSum = 0;
				string data = this.data;
				int length = data.Length;
				for (int i = 0; i < length; i++)
				{
					// Weights count up from the rightmost character and cycle 1..10. For three
					// characters the weights are 3, 2, 1. Characters whose pattern is null add
					// nothing.
					int pos = (length - i) % 10;
					if (pos == 0)
					{
						pos = 10;
					}
					global::MivaFen.Xamarin.Android.PathAttribute pattern = this.firstVariable[data[i]];
					if (pattern != null)
					{
						checkSum += pattern.ExtractDisk * pos;
					}
				}
				// The sum is reduced modulo 11 into 0..10, the range of values that the pattern
				// table assigns.
				checkSum = checkSum % 11;
				checkSymbol1 = this.GetSymbolByValue(checkSum);
				// The second check is computed over the data with the first symbol appended. A
				// '\0' first symbol is not appended, but it is still returned in slot 0.
				if (checkSymbol1 != '\0')
				{
					data += checkSymbol1.ToString();
				}
				if (data.Length >= 10)
				{
					checkSum = 0;
					length = data.Length;
					for (int i = 0; i < length; i++)
					{
						// Same weighting as the first check, but cycling 1..9 instead of 1..10.
						int pos = (length - i) % 9;
						if (pos == 0)
						{
							pos = 9;
						}
						global::MivaFen.Xamarin.Android.PathAttribute pattern = this.firstVariable[data[i]];
						if (pattern != null)
						{
							checkSum += pattern.ExtractDisk * pos;
						}
					}
					checkSum = checkSum % 11;
					checkSymbol2 = this.GetSymbolByValue(checkSum);
				}
				// The array length follows whether a second symbol was found, so callers get one
				// or two entries.
				int len = 1;
				if (checkSymbol2 != '\0')
				{
					len++;
				}
				char[] checkSymbols = new char[len];
				checkSymbols[0] = checkSymbol1;
				if (checkSymbol2 != '\0')
				{
					checkSymbols[1] = checkSymbol2;
				}
				return (char[])(checkSymbols);
			}
			return (char[])(null);
		}
	}
}
