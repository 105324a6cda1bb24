/*
 * Decodes a Huffman-coded JPEG stream (baseline, extended-sequential or progressive), read byte by
 * byte from a Stream, into 8-bit samples. ListDeployment first parses marker segments up to the
 * first scan through ListMemory, then takes one of two paths. Progressive and non-interleaved
 * images are decoded scan by scan into whole-image coefficient planes by EditFunction, and
 * ToggleActivity turns those planes into samples once. Interleaved sequential images are decoded
 * one MCU row at a time by FormatPage as callers pull samples. ExtractStub, LoadPlugin and
 * CloseTreeNode hand out samples in row-major, component-interleaved order through shared row,
 * column and component cursors, so ListDeployment must run first and the cursors must not be
 * touched between reads.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Services;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Jpeg image decoder.
	/// </summary>
	internal class AspectResolver
	{
		#region Private Fields
		/// <summary>
		/// Set to 1 once the constructor has filled the childAddress clamp table.
		/// </summary>
		private int wrapperEnabled;
		/// <summary>
		/// firstGenerator is true for a progressive frame (SOF2) and false after SOF0 or SOF1.
		/// childData is true when the current scan holds every frame component, which selects the
		/// streaming MCU-row path.
		/// </summary>
		private bool firstGenerator, childData;
		/// <summary>
		/// addressDisposed and sessionList are the MCU width and height in pixels (largest sampling
		/// factor times 8). nextOptions and currentNames are the image width and height rounded up
		/// to whole MCUs. nextVariable selects the colour transform: -1 means undecided, 0 means
		/// none, and any other value converts from YCbCr.
		/// </summary>
		private int addressDisposed, sessionList, nextOptions, currentNames, nextVariable;
		/// <summary>
		/// Set when a JFIF APP0 segment is seen; it forces colour conversion for three-component
		/// images.
		/// </summary>
		private bool captionID;
		private bool lineToken;	// AdobeTransform, might not exist
		/// <summary>
		/// Counted in MCUs; 0 means no restart markers are expected between MCUs.
		/// </summary>
		private int parentOutput;	// Pgeg restart interval
		/// <summary>
		/// Each is one more than the highest quantization, DC Huffman and AC Huffman table index
		/// defined so far, respectively.
		/// </summary>
		private int rootSession, windowSet, reasonSet;
		private int firstVersion;	// current component within the current block
		/// <summary>
		/// filterToken is the current pixel column of the read cursor.
		/// </summary>
		private int filterToken;
		/// <summary>
		/// rootHandler is the current image row of the read cursor; every read stops once it
		/// reaches currentOptions.
		/// </summary>
		private int rootHandler;
		/// <summary>
		/// Row within the current MCU-row buffer in the streaming path; reaching sessionList
		/// triggers decoding of the next MCU row.
		/// </summary>
		private int nextReason;
		private int namesList;	// # of MCUs left until restart interval
		/// <summary>
		/// Cycles through 208 to 215 and is compared with the code of each restart marker.
		/// </summary>
		private int previousPropStore;	// RST wrap-around expectancy
		/// <summary>
		/// Remaining end-of-band run in progressive AC scans; while it is positive, blocks only
		/// receive refinement bits.
		/// </summary>
		private int previousVariable;
		private int outputToken;		// G: bit-unpacking buffer
		private int childWindow;		// G: # of bits left in buffer
		private Stream keywordsMap;		// G: current byte-stream position
		/// <summary>
		/// Copied from the first argument of ListDeployment. CloseTreeNode uses it to emit four
		/// bytes per pixel for three-component data and, in the indexed path, to run a CMYK-to-RGB
		/// conversion.
		/// </summary>
		private bool idCount;
		/// <summary>
		/// Fixed-point multipliers for the inverse DCT; ReduceStream writes the same values inline
		/// as literals.
		/// </summary>
		private const int currentData = 4017, managerInstance = 799;
		private const int previousFont = 3406, handlerHeader = 2276;
		private const int reasonHandle = 1567, syncObjectHeader = 3784;
		private const int rootLock = 5793, keywordsToken = 2896;
		/// <summary>
		/// Colour-conversion multipliers scaled by 65536, applied to Cr and Cb together with a
		/// 32768 rounding term and a right shift by 16.
		/// </summary>
		private const int namesDisposed = 91881, queryDisposed = -22553, activeLine = -46802, containerDisposed = 116130;
		/// <summary>
		/// Offset into childAddress at which sample value 0 sits, so values down to -256 can still
		/// be looked up.
		/// </summary>
		private const int variableAvailable = 256;
		/// <summary>
		/// Image width, image height and component count from the frame header; ListDeployment may
		/// override the height.
		/// </summary>
		private int categorySet, currentOptions, nameAvailable;

		/// <summary>
		/// Each entry holds a component's identifier, horizontal and vertical sampling factors,
		/// quantization table index and running DC predictor.
		/// </summary>
		private ViewConverter[] childManager = new ViewConverter[4];				// per-component info
		/// <summary>
		/// Header of the current scan: which components it holds, their DC and AC table indices,
		/// the spectral range and the successive-approximation bits.
		/// </summary>
		private AddinScope rootMessage = new AddinScope();
		/// <summary>
		/// Value read from an Exif entry by AttachOutline; stays 1 when no entry is found.
		/// </summary>
		private int addressCount;
		/// <summary>
		/// Entries are kept in natural row-major order, because InsertWindow stores them through
		/// the zig-zag table.
		/// </summary>
		private short[][] address = new short[4][];	// table of quantization tables
		private ReferenceScope[] categoryAvailable = new ReferenceScope[4];	// DC Huffman tables
		private ReferenceScope[] lineCount = new ReferenceScope[4];	// AC Huffman tables
		/// <summary>
		/// Each component gets 32 row buffers, enough for the tallest MCU of 4 x 8 rows; each row
		/// is nextOptions wide.
		/// </summary>
		private int[][][] rootOptions = new int[4][][];	// image data recieved in sequential proc.
		/// <summary>
		/// Each component plane holds nextOptions x currentNames ints: coefficients until
		/// ToggleActivity, samples afterwards.
		/// </summary>
		private int[][] namesInitialized = new int[4][];	// image data recieved in progressive proc.
		/// <summary>
		/// Clamping table: entry 256 + v gives v limited to 0..255, for v from -256 to 511.
		/// </summary>
		private int[] childAddress = new int[512 + variableAvailable];
		#endregion

		#region Zig Zag Order

		// Specifies the order in which the quantization coefficient values in a scan are stored.
		private static int[] categoryInstance = new int[]{0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26,
			33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28, 35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15,
			23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63};

		#endregion

		/// <summary>
		/// Only stores the stream; nothing is read until ListDeployment runs.
		/// </summary>
		internal AspectResolver(Stream stream)
		{
			this.keywordsMap = stream;
			// -1 lets ListDeployment choose the colour transform, unless an APP14 segment sets it
			// first.
			this.nextVariable = -1;

			this.firstGenerator = this.childData = false;
			this.categorySet = this.currentOptions = 0;
			// Default value used when no Exif entry is read.
			this.addressCount = 1;
			this.addressDisposed = this.sessionList = 0;
			this.nameAvailable = 0;

			this.firstVersion = this.filterToken = this.rootHandler = this.nextReason = 0;

			rootOptions[0] = new int[32][];
			rootOptions[1] = new int[32][];
			rootOptions[2] = new int[32][];
			rootOptions[3] = new int[32][];
			address[0] = new short[64];
			address[1] = new short[64];
			address[2] = new short[64];
			address[3] = new short[64];
			categoryAvailable[0] = new ReferenceScope();
			categoryAvailable[1] = new ReferenceScope();
			categoryAvailable[2] = new ReferenceScope();
			categoryAvailable[3] = new ReferenceScope();
			lineCount[0] = new ReferenceScope();
			lineCount[1] = new ReferenceScope();
			lineCount[2] = new ReferenceScope();
			lineCount[3] = new ReferenceScope();

			// Row buffers and planes start empty; ListDeployment allocates them once the frame
			// size is known.
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 32; j++)
					rootOptions[i][j] = null;
				namesInitialized[i] = null;
			}

			// Indices 0..255 get 0, 256..511 get 0..255, and 512..767 get 255. For example,
			// childAddress[256 + 300] is 255 and childAddress[256 - 5] is 0.
			if (this.wrapperEnabled == 0)
			{
				for (int i = -256; i < 0; i++)
					childAddress[variableAvailable + i] = 0;
				for (int i = 0; i < variableAvailable; i++)
					childAddress[variableAvailable + i] = i;
				for (int i = variableAvailable; i < 512; i++)
					childAddress[variableAvailable + i] = 255;
				this.wrapperEnabled = 1;
			}
		}

		/// <summary>
		/// Image width in pixels from the frame header.
		/// </summary>
		internal int ProcessResource
		{
			get
			{
				return this.categorySet;
			}
		}

		/// <summary>
		/// Image height; it is the height passed to ListDeployment when that value was not
		/// negative.
		/// </summary>
		internal int OpenStub
		{
			get
			{
				return this.currentOptions;
			}
		}

		/// <summary>
		/// Number of colour components, 1 to 4 after a valid frame header.
		/// </summary>
		internal int SavePartition
		{
			get
			{
				return this.nameAvailable;
			}
		}

		/// <summary>
		/// Value taken from the Exif segment, or 1.
		/// </summary>
		internal int EnableActivator
		{
			get
			{
				return this.addressCount;
			}
		}

		/// <summary>
		/// True once an APP14 segment has been parsed.
		/// </summary>
		internal bool RebuildPath
		{
			get
			{
				return this.lineToken;
			}
		}

		/// <summary>
		/// Parses headers up to the first scan and prepares decoding. It returns false when no
		/// valid frame and scan header is found, after which every read reports end of data. A
		/// non-negative height replaces the frame height. resolution picks the colour transform for
		/// three-component images when no JFIF segment was seen and it is not -1.
		/// </summary>
		internal bool ListDeployment(bool progressive, int height, int resolution)
		{
			this.idCount = progressive;

			// Header state is cleared first, so a failed parse leaves width, height and component
			// count at zero.
			this.firstGenerator = this.childData = false;
			this.categorySet = this.currentOptions = 0;
			this.nameAvailable = 0;
			this.rootSession = 0;
			this.windowSet = 0;
			this.reasonSet = 0;
			this.captionID = false;
			this.lineToken = false;
			this.parentOutput = 0;

			if (!this.ListMemory())
			{
				// Moving the row cursor to the height makes ExtractStub and LoadPlugin report end
				// of data.
				this.rootHandler = this.currentOptions;
				return false;
			}

			if (height >= 0)
				this.currentOptions = height;

			// A single component is treated as 1x1 sampled, which gives an 8 x 8 MCU.
			if (this.nameAvailable == 1)
				this.childManager[0].childData = this.childManager[0].addressDisposed = 1;
			// The MCU size is the largest sampling factor times 8. With Y at 2x2 and Cb, Cr at 1x1
			// it is 16 x 16.
			this.addressDisposed = this.childManager[0].childData;
			this.sessionList = this.childManager[0].addressDisposed;
			for (int i = 1; i < this.nameAvailable; i++)
			{
				if (this.childManager[i].childData > this.addressDisposed)
					this.addressDisposed = this.childManager[i].childData;
				if (this.childManager[i].addressDisposed > this.sessionList)
					this.sessionList = this.childManager[i].addressDisposed;
			}
			this.addressDisposed *= 8;
			this.sessionList *= 8;

			// JFIF forces conversion, then a given resolution decides. Otherwise the identifiers
			// 82, 71, 66 mean no conversion and other three-component images are converted; other
			// component counts are never converted.
			if (this.nextVariable == -1)
			{
				if (this.nameAvailable == 3)
				{
					if (this.captionID)
						this.nextVariable = 1;
					else if (resolution != -1)
						this.nextVariable = resolution;
					else if (this.childManager[0].firstGenerator == 82 && this.childManager[1].firstGenerator == 71 && this.childManager[2].firstGenerator == 66)
						this.nextVariable = 0;
					else
						this.nextVariable = 1;
				}
				else
					this.nextVariable = 0;
			}

			// Progressive or non-interleaved images are decoded completely here, before any sample
			// is read.
			if (this.firstGenerator || !this.childData)
			{
				// Padded plane size: width 100 with 16-pixel MCUs gives (100 + 15) / 16 * 16 =
				// 112.
				this.nextOptions = (this.categorySet + this.addressDisposed - 1) / this.addressDisposed * this.addressDisposed;
				this.currentNames = (this.currentOptions + this.sessionList - 1) / this.sessionList * this.sessionList;
				for (int i = 0; i < this.nameAvailable; i++)
					this.namesInitialized[i] = new int[this.nextOptions * this.currentNames];
				// Each pass decodes one scan. ListMemory then reads the headers up to the next
				// scan and returns false at EOI or on any error, which ends the loop.
				do
				{
					// Every scan starts at the first restart code with cleared predictors and an
					// empty bit buffer.
					this.previousPropStore = 208;
					this.HideStub();
					this.EditFunction();
				}
				while (this.ListMemory());
				// Once all coefficients have been accumulated, the planes are converted to samples
				// in a single pass.
				this.ToggleActivity();
				this.firstVersion = 0;
				this.filterToken = 0;
				this.rootHandler = 0;
			}
			else
			{
				// Interleaved sequential path: only one MCU row is held at a time, and FormatPage
				// fills it on demand.
				this.nextOptions = (this.categorySet + this.addressDisposed - 1) / this.addressDisposed * this.addressDisposed;
				for (int i = 0; i < this.nameAvailable; i++)
					for (int j = 0; j < this.sessionList; j++)
						this.rootOptions[i][j] = new int[this.nextOptions];
				this.firstVersion = 0;
				this.filterToken = 0;
				this.rootHandler = 0;
				// Starting past the last buffered row forces the first read to decode the first
				// MCU row.
				this.nextReason = this.sessionList;
				this.previousPropStore = 208;
				this.HideStub();
			}
			return true;
		}

		/// <summary>
		/// Drains every remaining pixel into imageDataStream; it needs a successful ListDeployment
		/// first.
		/// </summary>
		internal void CloseTreeNode(System.IO.Stream imageDataStream, bool isIndexed)
		{
			// Output bytes per pixel. LoadPlugin writes nameAvailable bytes per pixel, and the row
			// layout advances by componentsN.
			int componentsN = (this.nameAvailable == 3 && this.idCount) ? 4 : this.nameAvailable;
			if (isIndexed == true)
			{
				byte[] tempBytes = new byte[componentsN];
				// The indexed path writes three bytes per pixel straight into the first strip of a
				// PdfImageStream. The stream must be of that type, and the strip must hold 3 x
				// width x height bytes.
				byte[] indexedColorsBitmap = ((PdfImageStream)imageDataStream).Strips[0];
				if (this.idCount)
				{
					double red = 0, green = 0, blue = 0;
					double[] cmyck = new double[4];
					byte redByte = 0, greenByte = 0, blueByte = 0;
					for (int pixelIndex = 0; pixelIndex < this.categorySet * this.currentOptions; pixelIndex++)
					{
						// Each call fills one pixel and advances the cursor by one column.
						this.LoadPlugin(tempBytes, 0);
						cmyck[0] = tempBytes[0] / 255d;
						cmyck[1] = tempBytes[1] / 255d;
						cmyck[2] = tempBytes[2] / 255d;
						cmyck[3] = tempBytes[3] / 255d;
						Graphics.PdfColorUtility.ConvertCmykToRgb(cmyck, 0, ref red, ref green, ref blue);
						// Rounds the 0..1 channel values to bytes; for example, 0.5 becomes 128.
						redByte = (byte)(red * 255 + 0.5);
						greenByte = (byte)(green * 255 + 0.5);
						blueByte = (byte)(blue * 255 + 0.5);
						indexedColorsBitmap[pixelIndex * 3] = redByte;
						indexedColorsBitmap[pixelIndex * 3 + 1] = greenByte;
						indexedColorsBitmap[pixelIndex * 3 + 2] = blueByte;
					}

				}
				else
				{
					for (int pixelIndex = 0; pixelIndex < this.categorySet * this.currentOptions; pixelIndex++)
					{
						this.LoadPlugin(tempBytes, 0);
						indexedColorsBitmap[pixelIndex * 3] = tempBytes[0];
						indexedColorsBitmap[pixelIndex * 3 + 1] = tempBytes[1];
						indexedColorsBitmap[pixelIndex * 3 + 2] = tempBytes[2];
					}
				}
			}
			else
			{
				// One output row of componentsN bytes per pixel, reused for every image row.
				byte[] line = new byte[componentsN * this.categorySet];
				for (int rowIndex = 0, linePosition; rowIndex < this.currentOptions; rowIndex++)
				{
					linePosition = 0;
					for (int pixelIndex = 0; pixelIndex < this.categorySet; pixelIndex++)
					{
						this.LoadPlugin(line, linePosition);
						linePosition += componentsN;
					}
					imageDataStream.Write(line, 0, line.Length);
				}
			}
		}

		/// <summary>
		/// Drops the row buffers and planes; reads made afterwards find no buffers until
		/// ListDeployment allocates them again.
		/// </summary>
		internal void EnableComponent()
		{
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 32; j++)
					this.rootOptions[i][j] = null;
				this.namesInitialized[i] = null;
			}
		}

		/// <summary>
		/// Returns the next sample in row-major order, cycling through the components of each
		/// pixel. It returns -1 when all rows are read or decoding fails.
		/// </summary>
		internal int ExtractStub()
		{
			if (this.rootHandler >= this.currentOptions)
				return -1;

			if (this.firstGenerator || !this.childData)
			{
				// Planes are nextOptions wide, so the index is row * nextOptions + column.
				int b = this.namesInitialized[this.firstVersion][this.rootHandler * this.nextOptions + this.filterToken];
				// The component advances first, then the column, then the row; with 3 components,
				// the 4th call moves to column 1.
				if (++this.firstVersion == this.nameAvailable)
				{
					this.firstVersion = 0;
					if (++this.filterToken == this.categorySet)
					{
						this.filterToken = 0;
						this.rootHandler++;
					}
				}
				return b;
			}

			// The MCU row is used up, so the next one is decoded into the row buffers.
			if (this.nextReason >= this.sessionList)
			{
				if (!this.FormatPage())
				{
					this.rootHandler = this.currentOptions;
					return -1;
				}
				this.firstVersion = 0;
				this.filterToken = 0;
				this.nextReason = 0;
			}
			{
				int b = this.rootOptions[this.firstVersion][this.nextReason][this.filterToken];
				if (++this.firstVersion == this.nameAvailable)
				{
					this.firstVersion = 0;
					if (++this.filterToken == this.categorySet)
					{
						this.filterToken = 0;
						this.rootHandler++;
						this.nextReason++;
						// After the last row, the trailing EOI marker is read.
						if (this.rootHandler == this.currentOptions)
						{
							this.DetachToolbox();
						}
					}
				}
				return b;
			}
		}

		/// <summary>
		/// Copies all components of the next pixel into buffer starting at off, then advances one
		/// column. It does nothing once all rows are read.
		/// </summary>
		internal void LoadPlugin(byte[] buffer, int off)
		{
			if (this.rootHandler >= this.currentOptions)
				return;

			if (this.firstGenerator || !this.childData)
			{
				for (int i = 0; i < this.nameAvailable; i++)
					buffer[i + off] = (byte)this.namesInitialized[i][this.rootHandler * this.nextOptions + this.filterToken];
				this.firstVersion = 0;
				if (++this.filterToken == this.categorySet)
				{
					this.filterToken = 0;
					this.rootHandler++;
					return;
				}
			}
			else
			{
				if (this.nextReason >= this.sessionList)
				{
					if (!this.FormatPage())
					{
						this.rootHandler = this.currentOptions;
						return;
					}
					this.firstVersion = 0;
					this.filterToken = 0;
					this.nextReason = 0;
				}
				for (int i = 0; i < this.nameAvailable; i++)
					buffer[i + off] = (byte)this.rootOptions[i][this.nextReason][this.filterToken];
				this.firstVersion = 0;
				if (++this.filterToken == this.categorySet)
				{
					this.filterToken = 0;
					this.rootHandler++;
					this.nextReason++;
					if (this.rootHandler == this.currentOptions)
					{
						this.DetachToolbox();
					}
				}
			}
		}

		/// <summary>
		/// Returns the sample at the cursor without advancing it. In the streaming path it may
		/// still decode the next MCU row.
		/// </summary>
		private int ListPartition()
		{
			if (this.rootHandler >= this.currentOptions)
				return -1;

			if (this.firstGenerator || !this.childData)
			{
				return this.namesInitialized[this.firstVersion][this.rootHandler * this.nextOptions + this.filterToken];
			}

			if (this.nextReason >= this.sessionList)
			{
				if (!this.FormatPage())
				{
					this.rootHandler = this.currentOptions;
					return -1;
				}
				this.firstVersion = 0;
				this.filterToken = 0;
				this.nextReason = 0;
			}
			return this.rootOptions[this.firstVersion][this.nextReason][this.filterToken];
		}

		/// <summary>
		/// Resets the entropy decoder at the start of a scan and after each restart marker. It
		/// empties the bit buffer, reloads the restart countdown, and clears the DC predictors and
		/// the EOB run.
		/// </summary>
		private void HideStub()
		{
			this.childWindow = 0;
			this.namesList = this.parentOutput;
			for (int i = 0; i < this.nameAvailable; i++)
				this.childManager[i].nextOptions = 0;
			this.previousVariable = 0;
		}

		/// <summary>
		/// Decodes one row of MCUs into rootOptions, upsamples subsampled components and applies
		/// the colour transform to each MCU. It returns false on an unexpected restart marker or a
		/// decoding error.
		/// </summary>
		private bool FormatPage()
		{
			int[] b = new int[64];
			int[] data = new int[64];

			for (int m = 0; m < this.categorySet; m += this.addressDisposed)
			{
				// Restart interval reached: the next marker must be the expected restart code,
				// after which the decoder state is reset.
				if (this.parentOutput > 0 && this.namesList == 0)
				{
					if (this.OpenBitmap() != this.previousPropStore)
						return false;
					if (++this.previousPropStore == 216)
						this.previousPropStore = 208;
					this.HideStub();
				}

				for (int comp = 0; comp < this.nameAvailable; comp++)
				{
					int hi = this.childManager[comp].childData, vi = this.childManager[comp].addressDisposed;
					// hsf and vsf are the pixels one block spans after upsampling. For Cb at 1x1
					// in a 16-pixel MCU, hsf is 16 and hsfb is 2, so each sample fills a 2 x 2
					// square.
					int hsf = this.addressDisposed / hi, vsf = this.sessionList / vi;
					int hsfb = hsf / 8, vsfb = vsf / 8;

					for (int n = 0; n < this.sessionList; n += vsf)
					{
						for (int k = 0; k < this.addressDisposed; k += hsf)
						{
							// Decoded coefficients pass through dequantization and the inverse DCT
							// into data.
							if (!this.CloneMemory(this.categoryAvailable[this.rootMessage.addressDisposed[comp]], this.lineCount[this.rootMessage.sessionList[comp]], ref this.childManager[comp].nextOptions, b))
								return false;
							this.ReduceStream(this.address[this.childManager[comp].sessionList], b, data);
							// Fast paths handle no scaling and 2 x 2 scaling; other factors go
							// through the general loop below.
							if (hsfb == 1 && vsfb == 1)
							{
								for (int y = 0, p = 0; y < 8; ++y, p += 8)
								{
									int[] row = this.rootOptions[comp][n + y];
									row[m + k + 0] = data[p + 0];
									row[m + k + 1] = data[p + 1];
									row[m + k + 2] = data[p + 2];
									row[m + k + 3] = data[p + 3];
									row[m + k + 4] = data[p + 4];
									row[m + k + 5] = data[p + 5];
									row[m + k + 6] = data[p + 6];
									row[m + k + 7] = data[p + 7];
								}
							}
							else if (hsfb == 2 && vsfb == 2)
							{
								for (int y = 0, p = 0; y < 16; y += 2, p += 8)
								{
									int[] row1 = this.rootOptions[comp][n + y];
									int[] row2 = this.rootOptions[comp][n + y + 1];
									row1[m + k + 0] = row1[m + k + 1] = row2[m + k + 0] = row2[m + k + 1] = data[p + 0];
									row1[m + k + 2] = row1[m + k + 3] = row2[m + k + 2] = row2[m + k + 3] = data[p + 1];
									row1[m + k + 4] = row1[m + k + 5] = row2[m + k + 4] = row2[m + k + 5] = data[p + 2];
									row1[m + k + 6] = row1[m + k + 7] = row2[m + k + 6] = row2[m + k + 7] = data[p + 3];
									row1[m + k + 8] = row1[m + k + 9] = row2[m + k + 8] = row2[m + k + 9] = data[p + 4];
									row1[m + k + 10] = row1[m + k + 11] = row2[m + k + 10] = row2[m + k + 11] = data[p + 5];
									row1[m + k + 12] = row1[m + k + 13] = row2[m + k + 12] = row2[m + k + 13] = data[p + 6];
									row1[m + k + 14] = row1[m + k + 15] = row2[m + k + 14] = row2[m + k + 15] = data[p + 7];
								}
							}
							else
							{
								for (int ydest = n, y = 0, p = 0; y < 8; ++y, ydest += vsfb, p += 8)
								{
									for (int xdest = m + k, x = 0; x < 8; ++x, xdest += hsfb)
									{
										for (int yy = 0; yy < vsfb; ++yy)
										{
											for (int xx = 0; xx < hsfb; ++xx)
											{
												this.rootOptions[comp][ydest + yy][xdest + xx] = data[p + x];
											}
										}
									}
								}
							}
						}
					}
				}
				// One more MCU counted toward the restart interval.
				this.namesList--;

				// Colour conversion covers only the MCU just written, columns m to m +
				// addressDisposed - 1.
				if (this.nextVariable != 0)
				{
					if (this.nameAvailable == 3)
					{
						for (int yy = 0; yy < this.sessionList; ++yy)
						{
							for (int xx = 0; xx < this.addressDisposed; ++xx)
							{
								// http://www.equasys.de/colorconversion.html
								int yValue = this.rootOptions[0][yy][m + xx];
								int cbValue = this.rootOptions[1][yy][m + xx] - 128;
								int crValue = this.rootOptions[2][yy][m + xx] - 128;

								// For example, Y 100 with Cb and Cr at 128 gives r = (100 << 16 +
								// 32768) >> 16 = 100; the result then indexes the clamp table.
								int r = (yValue << 16) + namesDisposed * crValue + 32768 >> 16;
								this.rootOptions[0][yy][m + xx] = this.childAddress[variableAvailable + r];

								int g = (yValue << 16) + queryDisposed * cbValue + activeLine * crValue + 32768 >> 16;
								this.rootOptions[1][yy][m + xx] = this.childAddress[variableAvailable + g];

								int b1 = (yValue << 16) + containerDisposed * cbValue + 32768 >> 16;
								this.rootOptions[2][yy][m + xx] = this.childAddress[variableAvailable + b1];
							}
						}
					}
					else if (this.nameAvailable == 4)
					{
						// With four components, the first three are converted as YCbCr and then
						// inverted with 255 minus the value; the fourth is left as decoded.
						for (int yy = 0; yy < this.sessionList; ++yy)
						{
							for (int xx = 0; xx < this.addressDisposed; ++xx)
							{
								// http://www.equasys.de/colorconversion.html
								int yValue = this.rootOptions[0][yy][m + xx];
								int cbValue = this.rootOptions[1][yy][m + xx] - 128;
								int crValue = this.rootOptions[2][yy][m + xx] - 128;

								int r = (yValue << 16) + namesDisposed * crValue + 32768 >> 16;
								this.rootOptions[0][yy][m + xx] = 255 - this.childAddress[variableAvailable + r];

								int g = (yValue << 16) + queryDisposed * cbValue + activeLine * crValue + 32768 >> 16;
								this.rootOptions[1][yy][m + xx] = 255 - this.childAddress[variableAvailable + g];

								int b1 = (yValue << 16) + containerDisposed * cbValue + 32768 >> 16;
								this.rootOptions[2][yy][m + xx] = 255 - this.childAddress[variableAvailable + b1];
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Decodes one scan of a progressive or non-interleaved image into the coefficient planes,
		/// keeping what earlier scans stored. It returns silently at the first error or unexpected
		/// restart marker.
		/// </summary>
		private void EditFunction()
		{
			int[] b = new int[64];

			int hsfb, vsfb;
			// A single-component scan walks that component's blocks directly, so the step is the
			// area one block covers; an interleaved scan steps by whole MCUs.
			if (this.rootMessage.childData == 1)
			{
				int comp;
				for (comp = 0; comp < this.nameAvailable; comp++)
				{
					if (this.rootMessage.firstGenerator[comp])
						break;
				}
				hsfb = this.addressDisposed / this.childManager[comp].childData;
				vsfb = this.sessionList / this.childManager[comp].addressDisposed;
			}
			else
			{
				hsfb = this.addressDisposed;
				vsfb = this.sessionList;
			}

			for (int n = 0; n < this.currentOptions; n += vsfb)
			{
				for (int m = 0; m < this.categorySet; m += hsfb)
				{
					// Same restart-marker check as in FormatPage.
					if (this.parentOutput > 0 && this.namesList == 0)
					{
						if (this.OpenBitmap() != this.previousPropStore)
							return;
						if (++this.previousPropStore == 216)
							this.previousPropStore = 208;
						this.HideStub();
					}

					for (int comp = 0; comp < this.nameAvailable; comp++)
					{
						if (!this.rootMessage.firstGenerator[comp])
							continue;

						int hi = this.childManager[comp].childData, vi = this.childManager[comp].addressDisposed;
						int hsf = this.addressDisposed / hi, vsf = this.sessionList / vi;
						int vsfb2 = vsf / 8;

						for (int p = 0; p < vsfb; p += vsf)
						{
							for (int q = 0; q < hsfb; q += hsf)
							{
								// A block's 64 coefficients sit at its upsampled position, 8
								// entries per row with rows vsfb2 plane rows apart. This keeps
								// each block inside its own area, where ToggleActivity finds it
								// again.
								int[] bitmap = this.namesInitialized[comp];
								int bpos = (n + p) * this.nextOptions + (m + q);
								for (int i = 0, k = 0; i < 8; i++)
								{
									b[k] = bitmap[bpos];
									b[k + 1] = bitmap[bpos + 1];
									b[k + 2] = bitmap[bpos + 2];
									b[k + 3] = bitmap[bpos + 3];
									b[k + 4] = bitmap[bpos + 4];
									b[k + 5] = bitmap[bpos + 5];
									b[k + 6] = bitmap[bpos + 6];
									b[k + 7] = bitmap[bpos + 7];
									bpos += this.nextOptions * vsfb2;
									k += 8;
								}
								// Progressive scans add to the loaded coefficients, while
								// CloneMemory clears and overwrites them.
								if (this.firstGenerator)
								{
									if (!this.FreeStore(this.categoryAvailable[this.rootMessage.addressDisposed[comp]], this.lineCount[this.rootMessage.sessionList[comp]], ref this.childManager[comp].nextOptions, b))
										return;
								}
								else
								{
									if (!this.CloneMemory(this.categoryAvailable[this.rootMessage.addressDisposed[comp]], this.lineCount[this.rootMessage.sessionList[comp]], ref this.childManager[comp].nextOptions, b))
										return;
								}
								bitmap = this.namesInitialized[comp];
								bpos = (n + p) * this.nextOptions + (m + q);
								for (int i = 0, k = 0; i < 8; i++)
								{
									bitmap[bpos] = b[k];
									bitmap[bpos + 1] = b[k + 1];
									bitmap[bpos + 2] = b[k + 2];
									bitmap[bpos + 3] = b[k + 3];
									bitmap[bpos + 4] = b[k + 4];
									bitmap[bpos + 5] = b[k + 5];
									bitmap[bpos + 6] = b[k + 6];
									bitmap[bpos + 7] = b[k + 7];
									bpos += this.nextOptions * vsfb2;
									k += 8;
								}
							}
						}
					}
					// One more MCU or block counted toward the restart interval.
					this.namesList--;
				}
			}
		}

		/// <summary>
		/// Process a single block's codes coming from a sequential Jpeg stream
		/// </summary>
		/// <param name="tableDC"></param>
		/// <param name="tableAC"></param>
		/// <param name="oldvalue"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		private bool CloneMemory(ReferenceScope tableDC, ReferenceScope tableAC, ref int oldvalue, int[] data)
		{
			// DC: the Huffman symbol gives the bit count of the difference, which is added to the
			// component's predictor. For example, symbol 3 followed by bits 010 gives a difference
			// of -5.
			int t;
			int value = this.FreeClient(tableDC);
			if (value == 9999)
				return false;
			int diff;
			if (value > 0)
			{
				diff = this.ListEmulator(value);
				if (diff == 9999)
					return false;
			}
			else
				diff = 0;

			data[0] = oldvalue = oldvalue + diff;

			int i;
			for (i = 1; i < 64; ++i)
				data[i] = 0;

			// AC: each symbol holds a zero run in its high nibble and a bit count in its low
			// nibble. Symbol 0 ends the block, and 240 skips 16 zeros.
			i = 1;
			while (i < 64)
			{
				t = 0;

				value = this.FreeClient(tableAC);
				// Up to three consecutive 240 symbols are added up here before the next symbol is
				// handled.
				while (value == 240 && t < 48)
				{
					t += 16;
					value = this.FreeClient(tableAC);
				}
				if (value == 9999)
					return false;
				if (value == 0)
					break;

				t += (value >> 4) & 15;
				value &= 15;
				diff = this.ListEmulator(value);
				if (diff == 9999)
					return false;
				// Positions count in zig-zag order and are mapped to natural order; a run that
				// reaches 64 stores nothing.
				i += t;
				if (i < 64)
				{
					int j = categoryInstance[i++];
					data[j] = diff;
				}
			}
			return true;
		}

		/// <summary>
		/// Process a data unit of progressive mode of Jpeg
		/// </summary>
		/// <param name="tableDC"></param>
		/// <param name="tableAC"></param>
		/// <param name="oldvalue"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		private bool FreeStore(ReferenceScope tableDC, ReferenceScope tableAC, ref int oldvalue, int[] data)
		{
			// Progressive block decode. A DC scan either adds a first difference shifted left by
			// Al or adds one refinement bit. An AC scan covers zig-zag positions from Ss up to Se.
			int t;
			int diff, value, k;

			int i = this.rootMessage.nextOptions;
			if (i == 0)	// DC
			{
				if (this.rootMessage.childManager == 0)
				{
					// normal DC
					t = this.FreeClient(tableDC);
					if (t == 9999)
						return false;
					value = 0;
					if (t > 0)
					{
						value = this.ListEmulator(t);
						if (value == 9999)
							return false;
					}

					// The predictor keeps the unshifted value; only the stored coefficient is
					// shifted by Al.
					data[0] += (oldvalue = oldvalue + value) << this.rootMessage.rootMessage;
				}
				else
				{
					// DC refining
					value = this.OpenActivator();
					if (value == 9999)
						return false;
					data[0] += value << this.rootMessage.rootMessage;
				}
				++i;
			}

			// A scan whose spectral end is 0 is DC-only and stops here.
			if (this.rootMessage.currentNames == 0)
				return true;

			// AC

			if (this.previousVariable > 0)	// EOB
			{
				// A pending end-of-band run: this block only gets refinement bits for its non-zero
				// coefficients, and the run shrinks by one.
				while (i <= this.rootMessage.currentNames)	// next only AC refining
				{
					k = categoryInstance[i++];
					if (data[k] != 0)
					{
						value = this.OpenActivator();
						if (value == -1)
							return false;
						if (value != 0)
							data[k] += 1 << this.rootMessage.rootMessage;
					}
				}
				--this.previousVariable;
			}
			else
			{
				while (i <= this.rootMessage.currentNames)
				{
					t = this.FreeClient(tableAC);
					if (t == 9999)
						return false;
					// ZRL: passes 16 zero-valued positions, refining any non-zero ones met on the
					// way.
					if (t == 240)	// ZRL
					{
						for (int j = 0; j < 16; )
						{
							k = categoryInstance[i++ % categoryInstance.Length];
							if (data[k] == 0)
								++j;
							else
							{
								value = this.OpenActivator();
								if (value == -1)
									return false;
								if (value != 0)
									data[k] += 1 << this.rootMessage.rootMessage;
							}
						}
					}
					else
					{
						// EOBn: the run is 2^r plus r extra bits and includes this block. For
						// example, r = 2 with bits 10 gives 4 + 2 = 6.
						if ((t & 0xF) == 0)	// EOBn
						{
							k = t >> 4;
							this.previousVariable = 0;
							for (int b = 0; b < k; b++)
							{
								value = this.OpenActivator();
								if (value == -1)
									return false;
								this.previousVariable = (this.previousVariable << 1) | value;
							}
							this.previousVariable += 1 << k;
							while (i <= this.rootMessage.currentNames)	// next only AC refining
							{
								k = categoryInstance[i++];
								if (data[k] != 0)
								{
									value = this.OpenActivator();
									if (value == -1)
										return false;
									if (value != 0)
										data[k] += 1 << this.rootMessage.rootMessage;
								}
							}
							--this.previousVariable;

							break;
						}
						else
						{
							// s is the number of zero-valued positions to pass over before placing
							// the new value; r is its bit count.
							int s = (t >> 4) & 15;
							int r = t & 15;
							diff = this.ListEmulator(r);
							if (diff == 9999)
								return false;

							// some more 0s and 1 or hold on
							for (; ; )
							{
								// The position index wraps modulo 64.
								k = categoryInstance[i++ % categoryInstance.Length];
								if (data[k] == 0)
								{
									if (s == 0)
									{
										data[k] = diff << this.rootMessage.rootMessage;
										break;
									}
									else
										--s;
								}
								else
								{
									value = this.OpenActivator();
									if (value == -1)
										return false;
									if (value != 0)
										data[k] += 1 << this.rootMessage.rootMessage;
								}
							}
						}
					}

					// The band is finished once the position passes the spectral end.
					if (i > this.rootMessage.currentNames)
						break;
				}
			}
			return true;
		}

		private void ToggleActivity()
		{
			// Turns every coefficient block in the planes into samples in place, writing each over
			// its upsampled area, then applies the colour transform per MCU, as FormatPage does
			// for the streaming path.
			int[] data = new int[64];
			int[] tmp = new int[64];

			for (int n = 0; n < this.currentNames; n += this.sessionList)
			{
				for (int m = 0; m < this.nextOptions; m += this.addressDisposed)
				{
					for (int comp = 0; comp < this.nameAvailable; ++comp)
					{
						short[] quanTable = this.address[this.childManager[comp].sessionList];
						int hi = this.childManager[comp].childData, vi = this.childManager[comp].addressDisposed;
						int hsf = this.addressDisposed / hi, vsf = this.sessionList / vi;
						int hsfb = hsf / 8, vsfb = vsf / 8;
						for (int y = 0; y < this.sessionList; y += vsf)
						{
							for (int x = 0; x < this.addressDisposed; x += hsf)
							{
								int[] bitmap = this.namesInitialized[comp];
								// Reads the block with the same layout EditFunction used to store
								// it.
								int bpos = (n + y) * this.nextOptions + (m + x);
								for (int i = 0, k = 0; i < 8; i++)
								{
									data[k] = bitmap[bpos];
									data[k + 1] = bitmap[bpos + 1];
									data[k + 2] = bitmap[bpos + 2];
									data[k + 3] = bitmap[bpos + 3];
									data[k + 4] = bitmap[bpos + 4];
									data[k + 5] = bitmap[bpos + 5];
									data[k + 6] = bitmap[bpos + 6];
									data[k + 7] = bitmap[bpos + 7];
									bpos += this.nextOptions * vsfb;
									k += 8;
								}

								this.ReduceStream(quanTable, data, tmp);

								bitmap = this.namesInitialized[comp];
								bpos = (n + y) * this.nextOptions + (m + x);
								// The samples are written back over the area the block covers,
								// replacing its coefficients.
								if (hsfb == 1 && vsfb == 1)
								{
									for (int i = 0, k = 0; i < 8; i++)
									{
										bitmap[bpos] = (byte)tmp[k];
										bitmap[bpos + 1] = (byte)tmp[k + 1];
										bitmap[bpos + 2] = (byte)tmp[k + 2];
										bitmap[bpos + 3] = (byte)tmp[k + 3];
										bitmap[bpos + 4] = (byte)tmp[k + 4];
										bitmap[bpos + 5] = (byte)tmp[k + 5];
										bitmap[bpos + 6] = (byte)tmp[k + 6];
										bitmap[bpos + 7] = (byte)tmp[k + 7];
										bpos += this.nextOptions;
										k += 8;
									}
								}
								else if (hsfb == 2 && vsfb == 2)
								{
									int off2 = bpos + this.nextOptions;
									for (int i = 0, k = 0; i < 16; i += 2)
									{
										bitmap[bpos] = bitmap[bpos + 1] = bitmap[off2] = bitmap[off2 + 1] = (byte)tmp[k];
										bitmap[bpos + 2] = bitmap[bpos + 3] = bitmap[off2 + 2] = bitmap[off2 + 3] = (byte)tmp[k + 1];
										bitmap[bpos + 4] = bitmap[bpos + 5] = bitmap[off2 + 4] = bitmap[off2 + 5] = (byte)tmp[k + 2];
										bitmap[bpos + 6] = bitmap[bpos + 7] = bitmap[off2 + 6] = bitmap[off2 + 7] = (byte)tmp[k + 3];
										bitmap[bpos + 8] = bitmap[bpos + 9] = bitmap[off2 + 8] = bitmap[off2 + 9] = (byte)tmp[k + 4];
										bitmap[bpos + 10] = bitmap[bpos + 11] = bitmap[off2 + 10] = bitmap[off2 + 11] = (byte)tmp[k + 5];
										bitmap[bpos + 12] = bitmap[bpos + 13] = bitmap[off2 + 12] = bitmap[off2 + 13] = (byte)tmp[k + 6];
										bitmap[bpos + 14] = bitmap[bpos + 15] = bitmap[off2 + 14] = bitmap[off2 + 15] = (byte)tmp[k + 7];
										bpos += this.nextOptions * 2;
										off2 += this.nextOptions * 2;
										k += 8;
									}
								}
								else
								{
									for (int yy = 0, k = 0; yy < 8; ++yy)
									{
										for (int xx = 0, p = 0; xx < 8; ++xx)
										{
											int off1 = bpos + p;
											for (int yyy = 0; yyy < vsfb; ++yyy)
											{
												for (int xxx = 0; xxx < hsfb; ++xxx)
												{
													bitmap[off1 + xxx] = (byte)tmp[k];
												}
												off1 += this.nextOptions;
											}
											++k;
											p += hsfb;
										}
										bpos += this.nextOptions * vsfb;
									}
								}
							}
						}
					}   // end of comp loop

					// The same fixed-point conversion as FormatPage, applied to each finished MCU
					// of the planes.
					if (this.nextVariable != 0)
					{
						if (this.nameAvailable == 3)
						{
							for (int yy = 0; yy < this.sessionList; ++yy)
							{
								int[] y = this.namesInitialized[0];
								int off1 = (n + yy) * this.nextOptions + m;
								int[] cb = this.namesInitialized[1];
								int off2 = (n + yy) * this.nextOptions + m;
								int[] cr = this.namesInitialized[2];
								int off3 = (n + yy) * this.nextOptions + m;
								for (int xx = 0; xx < this.addressDisposed; ++xx)
								{
									// http://www.equasys.de/colorconversion.html
									int yValue = y[off1];
									int cbValue = cb[off2] - 128;
									int crValue = cr[off3] - 128;

									int r = (yValue << 16) + namesDisposed * crValue + 32768 >> 16;
									y[off1++] = this.childAddress[variableAvailable + r];

									int g = (yValue << 16) + queryDisposed * cbValue + activeLine * crValue + 32768 >> 16;
									cb[off2++] = this.childAddress[variableAvailable + g];

									int b = (yValue << 16) + containerDisposed * cbValue + 32768 >> 16;
									cr[off3++] = this.childAddress[variableAvailable + b];
								}
							}
						}
						else if (this.nameAvailable == 4)
						{
							for (int yy = 0; yy < this.sessionList; ++yy)
							{
								int[] c = this.namesInitialized[0];
								int off1 = (n + yy) * this.nextOptions + m;
								int[] m1 = this.namesInitialized[1];
								int off2 = (n + yy) * this.nextOptions + m;
								int[] y = this.namesInitialized[2];
								int off3 = (n + yy) * this.nextOptions + m;
								for (int xx = 0; xx < this.addressDisposed; ++xx)
								{
									// http://www.equasys.de/colorconversion.html
									int yValue = c[off1];
									int cbValue = m1[off2] - 128;
									int crValue = y[off3] - 128;

									int r = (yValue << 16) + namesDisposed * crValue + 32768 >> 16;
									c[off1++] = 255 - this.childAddress[variableAvailable + r];

									int g = (yValue << 16) + queryDisposed * cbValue + activeLine * crValue + 32768 >> 16;
									m1[off2++] = 255 - this.childAddress[variableAvailable + g];

									int b = (yValue << 16) + containerDisposed * cbValue + 32768 >> 16;
									y[off3++] = 255 - this.childAddress[variableAvailable + b];
								}
							}
						}
					}
				}
			}   // end of y & x loops
		}

		/// <summary>
		/// Dequantizes a block and applies the inverse DCT, producing clamped 8-bit samples.
		/// </summary>
		/// <param name="quantizationTable"></param>
		/// <param name="rawCoefficients"></param>
		/// <param name="outputSamples"></param>
		private void ReduceStream(short[] quantizationTable, int[] rawCoefficients, int[] outputSamples)
		{
			// Dequantizes rawCoefficients in place, then runs a separable fixed-point inverse DCT,
			// rows first and columns second. The input array is overwritten along the way.
			int a, b, c, d, e, f, g, h, i, j;

			for (j = 0; j < 64; ++j)
				rawCoefficients[j] *= quantizationTable[j];

			// inverse DCT on rows
			for (j = 0; j < 64; j += 8)
			{
				// check for all-zero AC coefficients
				if (rawCoefficients[j + 1] == 0 && rawCoefficients[j + 2] == 0 &&
					rawCoefficients[j + 3] == 0 && rawCoefficients[j + 4] == 0 &&
					rawCoefficients[j + 5] == 0 && rawCoefficients[j + 6] == 0 &&
					rawCoefficients[j + 7] == 0)
				{
					// A row with only a DC term sets all eight outputs to the scaled DC value.
					int t = (((rawCoefficients[j + 0] * 5793) + 512) >> 10);

					rawCoefficients[j + 0] = t;
					rawCoefficients[j + 1] = t;
					rawCoefficients[j + 2] = t;
					rawCoefficients[j + 3] = t;
					rawCoefficients[j + 4] = t;
					rawCoefficients[j + 5] = t;
					rawCoefficients[j + 6] = t;
					rawCoefficients[j + 7] = t;
					continue;
				}

				// stage 4
				a = 5793 * rawCoefficients[j + 0] + 128 >> 8;
				b = 5793 * rawCoefficients[j + 4] + 128 >> 8;
				c = rawCoefficients[j + 2];
				d = rawCoefficients[j + 6];
				e = 2896 * (rawCoefficients[j + 1] - rawCoefficients[j + 7]) + 128 >> 8;
				h = 2896 * (rawCoefficients[j + 1] + rawCoefficients[j + 7]) + 128 >> 8;
				// Row results carry an extra factor of 16: products are shifted by 8 against
				// 12-bit constants, and these two terms are shifted left by 4. The final >> 4
				// removes that factor.
				f = rawCoefficients[j + 3] << 4;
				g = rawCoefficients[j + 5] << 4;

				// stage 3
				i = a - b + 1 >> 1;
				a = a + b + 1 >> 1;
				b = i;
				i = (c * 3784 + d * 1567 + 128) >> 8;
				c = (c * 1567 - d * 3784 + 128) >> 8;
				d = i;
				i = e - g + 1 >> 1;
				e = e + g + 1 >> 1;
				g = i;
				i = h + f + 1 >> 1;
				f = h - f + 1 >> 1;
				h = i;

				// stage2
				i = a - d + 1 >> 1;
				a = a + d + 1 >> 1;
				d = i;
				i = b - c + 1 >> 1;
				b = b + c + 1 >> 1;
				c = i;
				i = (e * 2276 + h * 3406 + 2048) >> 12;
				e = (e * 3406 - h * 2276 + 2048) >> 12;
				h = i;
				i = (f * 799 + g * 4017 + 2048) >> 12;
				f = (f * 4017 - g * 799 + 2048) >> 12;
				g = i;

				rawCoefficients[j + 0] = a + h;
				rawCoefficients[j + 7] = a - h;
				rawCoefficients[j + 1] = b + g;
				rawCoefficients[j + 6] = b - g;
				rawCoefficients[j + 2] = c + f;
				rawCoefficients[j + 5] = c - f;
				rawCoefficients[j + 3] = d + e;
				rawCoefficients[j + 4] = d - e;
			}

			// inverse DCT on columns
			for (j = 0; j < 8; ++j)
			{
				// check for all-zero AC coefficients
				if (rawCoefficients[j + 8] == 0 && rawCoefficients[j + 16] == 0 &&
					rawCoefficients[j + 24] == 0 && rawCoefficients[j + 32] == 0 &&
					rawCoefficients[j + 40] == 0 && rawCoefficients[j + 48] == 0 &&
					rawCoefficients[j + 56] == 0)
				{
					// A column with only a DC term sets all eight outputs to the scaled DC value.
					int t = (((rawCoefficients[j + 0] * 5793) + 8192) >> 14);

					rawCoefficients[j + 0] = t;
					rawCoefficients[j + 8] = t;
					rawCoefficients[j + 16] = t;
					rawCoefficients[j + 24] = t;
					rawCoefficients[j + 32] = t;
					rawCoefficients[j + 40] = t;
					rawCoefficients[j + 48] = t;
					rawCoefficients[j + 56] = t;
					continue;
				}

				// stage 4
				a = 5793 * rawCoefficients[j + 0] + 2048 >> 12;
				b = 5793 * rawCoefficients[j + 32] + 2048 >> 12;
				c = rawCoefficients[j + 16];
				d = rawCoefficients[j + 48];
				e = 2896 * (rawCoefficients[j + 8] - rawCoefficients[j + 56]) + 2048 >> 12;
				h = 2896 * (rawCoefficients[j + 8] + rawCoefficients[j + 56]) + 2048 >> 12;
				f = rawCoefficients[j + 24];
				g = rawCoefficients[j + 40];

				// stage 3
				i = a - b + 1 >> 1;
				a = a + b + 1 >> 1;
				b = i;
				i = (c * 3784 + d * 1567 + 2048) >> 12;
				c = (c * 1567 - d * 3784 + 2048) >> 12;
				d = i;
				i = e - g + 1 >> 1;
				e = e + g + 1 >> 1;
				g = i;
				i = h + f + 1 >> 1;
				f = h - f + 1 >> 1;
				h = i;

				// stage2
				i = a - d + 1 >> 1;
				a = a + d + 1 >> 1;
				d = i;
				i = b - c + 1 >> 1;
				b = b + c + 1 >> 1;
				c = i;
				i = (e * 2276 + h * 3406 + 2048) >> 12;
				e = (e * 3406 - h * 2276 + 2048) >> 12;
				h = i;
				i = (f * 799 + g * 4017 + 2048) >> 12;
				f = (f * 4017 - g * 799 + 2048) >> 12;
				g = i;
				rawCoefficients[j + 0] = a + h;
				rawCoefficients[j + 56] = a - h;
				rawCoefficients[j + 8] = b + g;
				rawCoefficients[j + 48] = b - g;
				rawCoefficients[j + 16] = c + f;
				rawCoefficients[j + 40] = c - f;
				rawCoefficients[j + 24] = d + e;
				rawCoefficients[j + 32] = d - e;
			}

			// convert x values to unsigned 8-bit int within 0-255
			for (j = 0; j < 64; ++j)
			{
				// Removes the factor of 16 with rounding, then adds 384, which is the clamp-table
				// offset 256 plus the 128 level shift. An all-zero block gives index 384 and
				// samples of 128.
				int x = 384 + (rawCoefficients[j] + 8 >> 4);
				if (x >= 0 && x < this.childAddress.Length)
					outputSamples[j] = this.childAddress[x];
			}
		}

		/// <summary>
		/// get a variable-length code
		/// </summary>
		/// <param name="table"></param>
		/// <returns></returns>
		private int FreeClient(ReferenceScope table)
		{
			// Canonical Huffman lookup, one bit at a time. At length i, a code whose offset from
			// that length's first code is below that length's count selects symbol
			// firstGenerator[i] + offset. It returns 9999 at the end of entropy data or after 16
			// bits without a match.
			short code = 0;
			int value;
			int i = 0;
			do
			{
				if ((value = this.OpenActivator()) == -1)
					return 9999;
				code = (short)((code << 1) + value);
				++i;
				if (code - table.childData[i] < table.addressDisposed[i])
				{
					code -= table.childData[i];
					return table.sessionList[table.firstGenerator[i] + code];
				}
			} while (i < 16);
			return 9999;
		}

		/// <summary>
		/// get n bits
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		private int ListEmulator(int n)
		{
			// Reads n bits and sign-extends them: values below 2^(n-1) become negative. With n =
			// 3, bits 010 give 2 - 7 = -5 and bits 110 give 6. It returns 9999 if data runs out.
			int v = 0;
			for (int i = 0, value; i < n; ++i)
			{
				if ((value = this.OpenActivator()) == -1)
					return 9999;
				v = (v << 1) + value;
			}
			if (v < 1 << (n - 1))
				v -= (1 << n) - 1;
			return v;
		}

		/// <summary>
		/// bit stream unpacker
		/// </summary>
		/// <returns></returns>
		private int OpenActivator()
		{
			// Bits come out most significant first. A 0xFF byte must be followed, after any fill
			// 0xFF bytes, by 0x00. Any other byte is a marker and yields -1, with that marker byte
			// already consumed.
			if (this.childWindow == 0)
			{
				int j1 = this.HideView();
				if (j1 == -1)
					return -1;
				if (j1 == 0xFF)
				{
					int i = this.HideView();
					while (i == 0xFF)
					{
						i = this.HideView();
					}
					if (i != 0)
						return -1;
				}
				this.outputToken = j1;
				this.childWindow = 8;
			}
			int verify = (this.outputToken >> (this.childWindow - 1)) & 0x01;
			this.childWindow--;
			return verify;
		}

		/// <summary>
		/// Reads marker segments until a Start of Scan has been parsed, then returns true. It
		/// returns false at end of stream, at EOI, on any failing segment, and for any unlisted
		/// marker below 0xE0.
		/// </summary>
		internal bool ListMemory()
		{
			bool conversionMode;
			int n;
			int marker = 0;
			conversionMode = false;
			while (!conversionMode)
			{
				// read marker
				{
					marker = this.OpenBitmap();
					int read;
					switch (marker)
					{
						default:
							if (marker == -1)
							{
								return false;
							}
							// Application and later markers not handled below are skipped using
							// their length field.
							if (marker >= 0xe0)
							{
								// skip segment data
								n = this.FormatPath() - 2;
								for (read = 0; read < n; read++)
									this.HideView();
							}
							else
							{
								return false;
							}
							break;

						case 0xc0:  // Baseline
						case 0xc1:  // Extended sequential huffman
							if (!this.ChangeCommand())
								return false;
							break;

						case 0xc2:  // Progressive huffman
							if (!this.ShowAction())
								return false;
							break;

						case 0xc4:  // Define Huffman Tables(s)
							if (!this.SortDockingPane())
								return false;
							break;

						case 0xd8:  // SOI
							break;

						case 0xd9:  // EOI
							return false;

						case 0xda:  // Start of Scan
							if (!this.UpdateRegistry())
								return false;
							conversionMode = true;
							break;

						case 0xdb:  // Define quantization table(s)
							if (!this.InsertWindow())
								return false;
							break;

						case 0xdd:  // Define restart interval
							if (!this.EnableServer())
								return false;
							break;

						case 0xe0:  // APP0
							if (!this.ReplaceComponent())
								return false;
							break;

						case 0xee:  // APP14 for Adobe DCT filter
							if (!this.NavigateGroup())
								return false;
							break;

						// AttachOutline has no result, so a malformed Exif segment does not stop
						// parsing.
						case 0xe1:	// APP1 Exif
							this.AttachOutline();
							break;
					}
				}
			}
			return
				true;
		}

		private bool ChangeCommand()
		{
			// Frame header layout: length, precision, height, width and component count, then
			// three bytes per component. Only 8-bit precision and 1 to 4 components are accepted.
			int i = this.FormatPath();
			int t = this.HideView();
			this.currentOptions = this.FormatPath();
			this.categorySet = this.FormatPath();
			this.nameAvailable = this.HideView();

			if (this.nameAvailable <= 0 || this.nameAvailable > 4)
			{
				this.nameAvailable = 0;
				return false;
			}

			if (t != 8)
				return false;

			if (this.currentOptions < 0 || this.categorySet <= 0)
				return false;

			int j;
			for (int k = 0; k < this.nameAvailable; k++)
			{
				this.childManager[k] = new ViewConverter();
				this.childManager[k].firstGenerator = this.HideView();
				j = this.HideView();
				// Sampling factors are packed with the horizontal one in the high nibble and the
				// vertical one in the low nibble.
				this.childManager[k].childData = (j >> 4) & 15;
				this.childManager[k].addressDisposed = j & 15;
				this.childManager[k].sessionList = this.HideView();
				if (!this.IsValidComponent(this.childManager[k]))
					return false;
			}
			this.firstGenerator = false;
			return true;
		}

		private bool IsValidComponent(ViewConverter component)
		{
			return component.childData >= 1 && component.childData <= 4 &&
				component.addressDisposed >= 1 && component.addressDisposed <= 4 &&
				component.sessionList >= 0 && component.sessionList < this.address.Length;
		}

		private bool ShowAction()
		{
			// Same frame-header parse as ChangeCommand, but it marks the frame progressive.
			int i = this.FormatPath();
			int t = this.HideView();
			this.currentOptions = this.FormatPath();
			this.categorySet = this.FormatPath();
			this.nameAvailable = this.HideView();

			if (this.nameAvailable <= 0 || this.nameAvailable > 4)
			{
				this.nameAvailable = 0;
				return false;
			}

			if (t != 8)
				return false;

			if (this.currentOptions < 0 || this.categorySet <= 0)
				return false;

			int j;
			for (int k = 0; k < this.nameAvailable; k++)
			{
				this.childManager[k] = new ViewConverter();
				this.childManager[k].firstGenerator = this.HideView();
				j = this.HideView();
				this.childManager[k].childData = (j >> 4) & 15;
				this.childManager[k].addressDisposed = j & 15;
				this.childManager[k].sessionList = this.HideView();
				if (!this.IsValidComponent(this.childManager[k]))
					return false;
			}
			this.firstGenerator = true;
			return true;
		}

		private bool UpdateRegistry()
		{
			// Scan header layout: component selectors with table indices, then spectral start,
			// spectral end, and successive-approximation high and low nibbles.
			int lengthP = this.FormatPath() - 2;
			this.rootMessage.childData = this.HideView();

			if (this.rootMessage.childData <= 0 || this.rootMessage.childData > 4)
			{
				this.rootMessage.childData = 0;
				return false;
			}
			// After the count byte, the rest must be 2 bytes per component plus 3. With 3
			// components, length 12 - 2 - 1 = 9 = 2 x 3 + 3.
			lengthP--;

			// check length
			if (lengthP != (2 * this.rootMessage.childData + 3))
				return false;
			// A scan that lists every component selects the interleaved handling.
			this.childData = this.rootMessage.childData == this.nameAvailable;
			int n;
			for (n = 0; n < this.nameAvailable; n++)
				this.rootMessage.firstGenerator[n] = false;
			for (int c = 0; c < this.rootMessage.childData; c++)
			{
				int j;
				int t = this.HideView();
				// Selectors usually come in frame order; otherwise the component is searched for
				// by identifier, and an unknown one fails the scan.
				if (t == this.childManager[c].firstGenerator)
					j = c;	// fast assert
				else
				{
					j = 0;
					while (j < this.nameAvailable)
					{
						if (t == this.childManager[j].firstGenerator)
							break;
						j++;
					}
					if (j == this.nameAvailable)
						return false;
				}
				this.rootMessage.firstGenerator[j] = true;
				int h = this.HideView();
				this.rootMessage.addressDisposed[j] = (h >> 4) & 15;
				this.rootMessage.sessionList[j] = h & 15;
			}
			this.rootMessage.nextOptions = this.HideView();
			this.rootMessage.currentNames = this.HideView();
			n = this.HideView();
			this.rootMessage.childManager = (n >> 4) & 15;
			this.rootMessage.rootMessage = n & 15;
			return true;
		}

		private bool InsertWindow()
		{
			// Each DQT table starts with a byte whose high nibble is the precision (0 = 8-bit, 1 =
			// 16-bit entries) and whose low nibble is the index 0..3. The 64 entries follow in
			// zig-zag order, so a table uses 65 or 129 bytes of the length.
			int lengthQ = this.FormatPath() - 2;

			while (lengthQ > 0)
			{
				int n = this.HideView();
				int pq = (n >> 4) & 15;
				n &= 15;
				if (pq > 1 || n >= 4)
					return false;
				// The table count only grows when tables are defined in index order.
				if (n == this.rootSession)
					this.rootSession = n + 1;
				for (int i = 0; i < 64; ++i)
				{
					if (pq != 0)
						this.address[n][categoryInstance[i]] = (short)this.FormatPath();
					else
						this.address[n][categoryInstance[i]] = (short)this.HideView();
				}
				if (pq != 0)
					lengthQ -= 129;
				else
					lengthQ -= 65;
			}
			return true;
		}

		private bool SortDockingPane()
		{
			ReferenceScope hTable;
			// In DHT, class bit 16 selects an AC table. The 16 counts build canonical first codes
			// per length: counts 0, 1, 5 give first codes 0, 0 and 2 for lengths 1 to 3, with
			// symbol indices starting at 0, 0 and 1.
			int lengthH = this.FormatPath() - 2;
			while (lengthH > 0)
			{
				int n = this.HideView();
				--lengthH;
				if ((n & 15) >= 4)
					return false;
				if ((n & 16) != 0)	// type of table
				{
					n &= 15;
					if (n >= this.reasonSet)
						this.reasonSet = n + 1;
					hTable = this.lineCount[n];
				}
				else
				{
					n &= 15;
					if (n >= this.windowSet)
						this.windowSet = n + 1;
					hTable = this.categoryAvailable[n];
				}

				short code;
				int j, t;
				j = 0;
				code = 0;
				for (int i = 1; i <= 16; ++i)
				{
					t = this.HideView();
					hTable.firstGenerator[i] = j;
					hTable.childData[i] = code;
					hTable.addressDisposed[i] = (short)t;
					j += t;
					code = (short)((code + t) << 1);
				}
				lengthH -= 16;
				for (int i = 0; i < j; ++i)
					hTable.sessionList[i] = this.HideView();
				lengthH -= j;
			}
			return true;
		}

		private bool EnableServer()
		{
			// The DRI length must be 4; the value that follows is the restart interval in MCUs.
			if (this.FormatPath() != 4)
				return false;
			this.parentOutput = this.FormatPath();
			return true;
		}

		private bool ReplaceComponent()
		{
			int lengthL, i;
			char[] b = new char[5];

			// APP0: when the payload has at least five bytes, they are checked for the JFIF
			// identifier with its terminating zero. The rest is skipped, and the method fails only
			// at end of stream.
			lengthL = this.FormatPath();
			lengthL -= 2;
			if (lengthL >= 5)
			{
				for (i = 0; i < 5; ++i)
				{
					int value;
					if ((value = this.HideView()) == -1)
						return false;
					b[i] = (char)value;
				}
				lengthL -= 5;
				// JFIF
				if (b[0] == 'J' && b[1] == 'F' && b[2] == 'I' && b[3] == 'F' && b[4] == '\0')
					this.captionID = true;
			}

			while (lengthL > 0)
			{
				if (this.HideView() == -1)
					return false;
				--lengthL;
			}
			return true;
		}

		private bool NavigateGroup()
		{
			int length, i;
			char[] e = new char[12];

			// Adobe
			length = this.FormatPath();
			if (length < 14)
				return false;
			for (i = 0; i < 12; i++)
			{
				int value;
				if ((value = this.HideView()) == -1)
					return false;
				e[i] = (char)value;
			}
			string f = new string(e);
			this.nextVariable = f.IndexOf(BookmarkSet.RegisterOutline(67988)) != -1 ? e[11] : -1;
			this.lineToken = true;
			// Bytes from position 14 of the length onward are skipped; the first 14 are the 2
			// length bytes plus the 12 already read.
			for (i = 14; i < length; i++)
				if (this.HideView() == -1)
					return false;
			return true;
		}

		private void AttachOutline()
		{
			// APP1: reads the whole segment. If it starts with Exif and two zero bytes, FormLoader
			// parses the remainder, and the entry keyed by DatabaseHelper.windowSet in its first
			// directory sets addressCount. Exceptions during parsing are caught and ignored,
			// leaving addressCount unchanged.
			byte[] readBuffer = new byte[64];
			int length = PdfNumberReader.ReadUShort(this.keywordsMap, readBuffer) - 2;
			byte[] bytes = new byte[length];
			this.keywordsMap.Read(bytes, 0, bytes.Length);
			MemoryStream stream = new MemoryStream(bytes);
			stream.Read(readBuffer, 0, 4);
			if (readBuffer[0] != 'E' || readBuffer[1] != 'x' || readBuffer[2] != 'i' || readBuffer[3] != 'f')
				return;

			if (PdfNumberReader.ReadUShort(stream, readBuffer) != 0x0)
				return;
			long offset = stream.Position;
			try
			{
				FormLoader tiffParser = new FormLoader();
				tiffParser.PrintTextFile(stream, offset, false, false);
				ConditionService entry = null;
				if (tiffParser.RegisterOutline[0].OrderView.TryGetValue(DatabaseHelper.windowSet, out entry))
					this.addressCount = (int)entry.OrderBuilder;
			}
			catch
			{
			}
		}

		private bool DetachToolbox()
		{
			// Reads the next marker and reports whether it is EOI; the calls shown here ignore the
			// result.
			if (this.OpenBitmap() != 0xd9)
				return false;
			return true;
		}

		private int OpenBitmap()
		{
			// Skips bytes until a 0xFF is followed by a byte that is neither 0xFF nor 0, and
			// returns that byte as the marker code. Stuffed 0xFF 0x00 pairs are passed over, and
			// -1 comes back at end of stream.
			int j1;
			while (true)
			{
				j1 = this.HideView();
				if (j1 != 0xFF && j1 != -1) continue;
				do { j1 = this.HideView(); }
				while (j1 == 0xFF);
				if (j1 != 0)
					break;
			}
			return j1;
		}

		private int FormatPath()
		{
			// Big-endian 16-bit value, or -1 if either byte is missing.
			int i1, j1;
			if ((i1 = this.HideView()) == -1) return
			-1;
			if ((j1 = this.HideView()) == -1) return
			-1;
			return
				(i1 << 8) + j1;
		}

		private int HideView()
		{
			// The next byte as 0..255, or -1 at end of stream.
			return this.keywordsMap.ReadByte();
		}
	}
}
