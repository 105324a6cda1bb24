/*
 * Decodes a JPEG byte stream, read one byte at a time from the constructor's stream, into 8-bit
 * component samples. SortSymbol first parses markers up to the first scan through UnregisterConfig
 * and fixes the MCU geometry and the colour-transform mode. Progressive or non-interleaved input
 * is then decoded scan by scan into whole-image planes, which TestTeltanex finishes. Baseline
 * interleaved input instead gets a one-MCU-row buffer that ConnectPath refills on demand.
 * DisableStub, SaveBuilder and JoinCommand walk a shared row/column/component cursor over the
 * decoded samples. Bit-reader, predictor and restart state are fields shared by all decoding
 * methods, so SortSymbol must run before any pixel read, and SelectNode drops the buffers
 * afterwards.
 */
namespace MivaFen.Win
{
	using System;
	using System.IO;
	using MivaFen.Core;
	using MivaFen.Graphics;
	using MivaFen.Services;

	/// <summary>
	/// Holds all decoder state for one image read from one stream; the methods rely on SortSymbol
	/// having run first.
	/// </summary>
	internal class ToolboxList
	{
		/// <summary>
		/// Fixed-point multipliers for the inverse transform in CopyRegistry; they go with the
		/// rounding shifts used there, so a change to one needs a matching change to the other.
		/// </summary>
		private const int managerHeader = 4017;
		private const int queryPosition = 799;
		private const int childPath = 3406;
		private const int propStoreInstance = 2276;
		private const int windowEnabled = 1567;
		private const int generatorCollection = 3784;
		private const int previousNode = 5793;
		private const int lineLength = 2896;
		/// <summary>
		/// Colour-conversion coefficients scaled by 65536; each product sum is rounded with +32768
		/// and shifted right by 16 before the clamp lookup.
		/// </summary>
		private const int pathAvailable = 91881;
		private const int namesEnabled = -22553;
		private const int generatorID = -46802;
		private const int wrapperLength = 116130;
		/// <summary>
		/// Offset of the identity section in propStoreCollection, so propStoreCollection[userData +
		/// v] clamps any v from -256 to 511 into 0..255.
		/// </summary>
		private const int userData = 256;
		/// <summary>
		/// Set to 1 once the constructor has filled the clamp table.
		/// </summary>
		private int valuesDisposed;
		/// <summary>
		/// True for a progressive frame: set by DisconnectBuilder, cleared by SortStub.
		/// </summary>
		private bool versionAvailable;
		/// <summary>
		/// True when the current scan covers every frame component; together with versionAvailable
		/// it chooses between buffered and row-by-row decoding.
		/// </summary>
		private bool generator;
		/// <summary>
		/// Image width in samples, from the frame header.
		/// </summary>
		private int childSession;
		/// <summary>
		/// Image height, which SortSymbol may override.
		/// </summary>
		private int queryHeader;
		/// <summary>
		/// Number of frame components, 1 to 4 once a frame header has been accepted.
		/// </summary>
		private int valuesCount;
		/// <summary>
		/// Starts at 1 and is replaced only by a value read from an APP1 segment.
		/// </summary>
		private int timerInstance;
		/// <summary>
		/// MCU width in pixels: the largest horizontal sampling factor times 8; handlerEnabled is
		/// the same for height.
		/// </summary>
		private int parentCaption;
		private int handlerEnabled;
		/// <summary>
		/// Width rounded up to whole MCUs; it is the row stride of the pathLength planes and the
		/// length of each generatorHeader row.
		/// </summary>
		private int urlInitialized;
		/// <summary>
		/// Height rounded up to whole MCUs; used only in buffered mode.
		/// </summary>
		private int colorDisposed;
		/// <summary>
		/// Colour-transform mode: -1 until decided, 0 leaves samples as decoded, and any other
		/// value converts 3- or 4-component data.
		/// </summary>
		private int urlPosition;
		/// <summary>
		/// Frame components; the code uses each one's identifier (versionAvailable), sampling
		/// factors (generator, parentCaption), quantization table index (handlerEnabled) and DC
		/// predictor (urlInitialized).
		/// </summary>
		private IconTable[] dataInitialized;
		/// <summary>
		/// Set when an APP0 segment starts with the JFIF signature.
		/// </summary>
		private bool nameCollection;
		/// <summary>
		/// Set when an APP14 segment has been read.
		/// </summary>
		private bool pathPosition;
		/// <summary>
		/// Restart interval in MCUs, from DRI; 0 means no restart markers are expected.
		/// </summary>
		private int urlToken;
		/// <summary>
		/// lastHandler, fontHandle and currentVariable count the quantization, DC and AC tables
		/// defined so far, each as one more than the highest index seen.
		/// </summary>
		private int lastHandler;
		private int fontHandle;
		private int currentVariable;
		/// <summary>
		/// Read cursor: nodeSet is the component, cancelEnabled the column and rootTimer the row;
		/// rootTimer at or past queryHeader means the end of data.
		/// </summary>
		private int nodeSet;
		private int cancelEnabled;
		private int rootTimer;
		/// <summary>
		/// Row inside generatorHeader currently being read; reaching handlerEnabled triggers
		/// decoding of the next MCU row.
		/// </summary>
		private int firstWindow;
		/// <summary>
		/// MCUs left before the next restart marker; ProcessOutline reloads it from urlToken.
		/// </summary>
		private int lineList;
		/// <summary>
		/// Current scan parameters filled by GenerateStub: component count, which components take
		/// part, their table selectors, the spectral range and the approximation bits.
		/// </summary>
		private VectorDesigner firstAddress;
		/// <summary>
		/// Restart marker expected next; it cycles through 208 to 215.
		/// </summary>
		private int windowSet;
		/// <summary>
		/// Quantization tables, stored in row-major block order.
		/// </summary>
		private short[][] childId;
		/// <summary>
		/// DC Huffman tables; fontHeader holds the AC tables. Both are indexed by the selectors in
		/// the scan header.
		/// </summary>
		private ControlInfo[] nameHandle;
		private ControlInfo[] fontHeader;
		/// <summary>
		/// Remaining end-of-band run in progressive AC scans; while it is positive, BuildGroup only
		/// refines existing coefficients.
		/// </summary>
		private int lastMessage;
		/// <summary>
		/// Current entropy-coded byte; lastPropStore counts its bits not yet returned by
		/// EditAspect.
		/// </summary>
		private int uriCollection;
		private int lastPropStore;
		/// <summary>
		/// One MCU row per component, indexed [component][row][column]; 32 rows are enough because
		/// sampling factors are at most 4.
		/// </summary>
		private int[][][] generatorHeader;
		/// <summary>
		/// Whole-image planes per component, urlInitialized wide; they hold coefficient blocks
		/// during scans and are overwritten with samples by TestTeltanex.
		/// </summary>
		private int[][] pathLength;
		/// <summary>
		/// Clamp table of 768 entries: 256 zeros, then 0 to 255, then 256 entries of 255.
		/// </summary>
		private int[] propStoreCollection;
		/// <summary>
		/// Source stream; every byte is read through JoinGroup except the APP1 segment.
		/// </summary>
		private Stream addressList;
		/// <summary>
		/// Set from SortSymbol's first argument; JoinCommand then treats samples as CMYK and uses
		/// four bytes per pixel for three-component images.
		/// </summary>
		private bool previousLine;

		/// <summary>
		/// Allocates the fixed-size tables for up to four components and 32 MCU rows; image-sized
		/// buffers are created only by SortSymbol once the frame size is known.
		/// </summary>
		internal ToolboxList(Stream versionAvailable)
		{
			this.addressList = versionAvailable;
			// -1 lets SortSymbol choose the colour transform unless an APP14 segment sets it
			// first.
			this.urlPosition = -1;
			this.versionAvailable = this.generator = false;
			this.childSession = this.queryHeader = this.parentCaption
				= this.handlerEnabled = this.valuesCount = this.nodeSet
				= this.cancelEnabled = this.rootTimer = this.firstWindow = 0;
			this.timerInstance = 1;

			this.dataInitialized = new IconTable[4];

			this.firstAddress = new VectorDesigner();

			this.childId = new short[4][];
			this.generatorHeader = new int[4][][];
			this.generatorHeader[0] = new int[32][];
			this.generatorHeader[1] = new int[32][];
			this.generatorHeader[2] = new int[32][];
			this.generatorHeader[3] = new int[32][];
			this.pathLength = new int[4][];
			this.propStoreCollection = new int[768];

			this.childId[0] = new short[64];
			this.childId[1] = new short[64];
			this.childId[2] = new short[64];
			this.childId[3] = new short[64];

			this.nameHandle = new ControlInfo[4];
			this.fontHeader = new ControlInfo[4];

			this.nameHandle[0] = new ControlInfo();
			this.nameHandle[1] = new ControlInfo();
			this.nameHandle[2] = new ControlInfo();
			this.nameHandle[3] = new ControlInfo();

			this.fontHeader[0] = new ControlInfo();
			this.fontHeader[1] = new ControlInfo();
			this.fontHeader[2] = new ControlInfo();
			this.fontHeader[3] = new ControlInfo();

			for (int i = 0; i < 4; ++i)
			{
				for (int j = 0; j < 32; ++j)
				{
					this.generatorHeader[i][j] = null;
				}
				this.pathLength[i] = null;
			}

			// Fills the clamp table; e.g. propStoreCollection[256 + 300] is 255 and
			// propStoreCollection[256 - 5] is 0.
			if (this.valuesDisposed == 0)
			{
				for (int k = -userData; k < 0; ++k)
				{
					this.propStoreCollection[userData + k] = 0;
				}

				for (int k = 0; k < userData; ++k)
				{
					this.propStoreCollection[userData + k] = k;
				}

				for (int k = userData; k < 512; ++k)
				{
					this.propStoreCollection[userData + k] = 255;
				}

				this.valuesDisposed = 1;
			}
		}

		/// <summary>
		/// Maps the k-th coefficient in stream order to its index in a row-major 8x8 block; DQT
		/// entries and decoded coefficients are placed through it.
		/// </summary>
		private static int[] colorInitialized = new int[] { 0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28, 35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };

		/// <summary>
		/// Image width from the frame header.
		/// </summary>
		internal int AddAction
		{
			get
			{
				return this.childSession;
			}
		}

		/// <summary>
		/// Image height, after any override passed to SortSymbol.
		/// </summary>
		internal int ListStub
		{
			get
			{
				return this.queryHeader;
			}
		}

		/// <summary>
		/// Number of frame components.
		/// </summary>
		internal int FreeSelection
		{
			get
			{
				return this.valuesCount;
			}
		}

		/// <summary>
		/// Value taken from the APP1 directory entry, or 1 when none was found.
		/// </summary>
		internal int ProcessDevice
		{
			get
			{
				return this.timerInstance;
			}
		}

		/// <summary>
		/// True once an APP14 segment was parsed.
		/// </summary>
		internal bool AllocateSelection
		{
			get
			{
				return this.pathPosition;
			}
		}

		/// <summary>
		/// Parses the stream up to the first scan and prepares decoding; on any header error it
		/// returns false and reads then report end of data. versionAvailable selects CMYK output in
		/// JoinCommand. generator replaces the image height unless negative. parentCaption is the
		/// colour-transform mode for three-component images without JFIF or Adobe information, with
		/// -1 meaning no preference.
		/// </summary>
		internal bool SortSymbol(bool versionAvailable, int generator, int parentCaption)
		{
			this.previousLine = versionAvailable;

			this.versionAvailable = this.generator = false;
			this.childSession = this.queryHeader = this.valuesCount = this.lastHandler
				= this.fontHandle = this.currentVariable = 0;

			this.nameCollection = false;
			this.pathPosition = false;
			this.urlToken = 0;

			// UnregisterConfig stops at the first SOS; false means EOI or a malformed segment came
			// first.
			if (!this.UnregisterConfig())
			{
				this.rootTimer = this.queryHeader;
				return false;
			}

			if (generator >= 0)
			{
				this.queryHeader = generator;
			}

			// A single component is treated as 1x1 sampled whatever its header says, so its MCU is
			// one 8x8 block.
			if (this.valuesCount == 1)
			{
				this.dataInitialized[0].generator = this.dataInitialized[0].parentCaption = 1;
			}

			// The MCU size is the largest sampling factor on each axis times 8; e.g. factors 2x2,
			// 1x1, 1x1 give a 16x16 MCU.
			this.parentCaption = this.dataInitialized[0].generator;
			this.handlerEnabled = this.dataInitialized[0].parentCaption;

			for (int i = 1; i < this.valuesCount; ++i)
			{
				if (this.dataInitialized[i].generator > this.parentCaption)
				{
					this.parentCaption = this.dataInitialized[i].generator;
				}
				if (this.dataInitialized[i].parentCaption > this.handlerEnabled)
				{
					this.handlerEnabled = this.dataInitialized[i].parentCaption;
				}
			}

			this.parentCaption *= 8;
			this.handlerEnabled *= 8;

			// A prior Adobe segment wins. Otherwise JFIF forces conversion, then the caller's
			// choice applies, then the component identifiers decide. Images without three
			// components are left unconverted.
			if (this.urlPosition == -1)
			{
				if (this.valuesCount == 3)
				{
					if (this.nameCollection)
					{
						this.urlPosition = 1;
					}
					else if (parentCaption != -1)
					{
						this.urlPosition = parentCaption;
					}
					else if (this.dataInitialized[0].versionAvailable == 82
						&& this.dataInitialized[1].versionAvailable == 71
						&& this.dataInitialized[2].versionAvailable == 66)
					{
						// Identifiers 82, 71 and 66 on the three components, in that order, leave
						// the samples unconverted.
						this.urlPosition = 0;
					}
					else
					{
						this.urlPosition = 1;
					}
				}
				else
				{
					this.urlPosition = 0;
				}
			}

			// Progressive frames, and scans that do not cover every component, keep the whole
			// image in memory because later scans add to blocks written by earlier ones.
			if (this.versionAvailable || !this.generator)
			{
				// Rounds up to whole MCUs; e.g. width 100 with a 16-pixel MCU gives (100 + 15) /
				// 16 * 16 = 112.
				this.urlInitialized = (this.childSession + this.parentCaption - 1) / this.parentCaption * this.parentCaption;
				this.colorDisposed = (this.queryHeader + this.handlerEnabled - 1) / this.handlerEnabled * this.handlerEnabled;

				// The product is formed in 64 bits so an oversized frame fails here instead of
				// wrapping.
				if ((long)this.urlInitialized * this.colorDisposed > int.MaxValue)
				{
					this.rootTimer = this.queryHeader;
					return false;
				}

				for (int i = 0; i < this.valuesCount; ++i)
				{
					this.pathLength[i] = new int[this.urlInitialized * this.colorDisposed];
				}

				bool overwrittenBit;
				// Decodes one scan per pass; UnregisterConfig returns false at EOI, which ends the
				// loop. Each pass restarts the marker sequence at 208 and resets the bit reader
				// and predictors.
				do
				{
					this.windowSet = 208;

					this.ProcessOutline();
					this.TestTreeNode();

					overwrittenBit = this.UnregisterConfig();
				}
				while (overwrittenBit);

				// With all scans in place, dequantizes, transforms and colour-converts the planes.
				this.TestTeltanex();

				// Rewinds the read cursor to the first sample.
				this.nodeSet = 0;
				this.cancelEnabled = 0;
				this.rootTimer = 0;
			}
			else
			{
				// Baseline interleaved path: only one MCU row per component is kept, and
				// ConnectPath refills it when reads run past its end.
				this.urlInitialized = (this.childSession + this.parentCaption - 1) / this.parentCaption * this.parentCaption;

				for (int i = 0; i < this.valuesCount; ++i)
				{
					for (int j = 0; j < this.handlerEnabled; ++j)
					{
						this.generatorHeader[i][j] = new int[this.urlInitialized];
					}
				}

				this.nodeSet = 0;
				this.cancelEnabled = 0;
				this.rootTimer = 0;
				// Setting firstWindow to handlerEnabled makes the first read decode the first MCU
				// row.
				this.firstWindow = this.handlerEnabled;
				this.windowSet = 208;

				this.ProcessOutline();
			}

			return true;
		}

		/// <summary>
		/// Writes all decoded pixels. With generator true, the target must be a PdfImageStream
		/// whose first strip receives three bytes per pixel. Otherwise each image row goes to the
		/// stream as numberOfComponents bytes per pixel.
		/// </summary>
		internal void JoinCommand(Stream versionAvailable, bool generator)
		{
			// Three components with previousLine set are widened to four bytes per pixel;
			// SaveBuilder fills only the first valuesCount bytes.
			int numberOfComponents = this.valuesCount == 3 && this.previousLine ? 4 : this.valuesCount;

			if (generator)
			{
				byte[] scanLine = new byte[numberOfComponents];

				byte[] output = (versionAvailable as PdfImageStream).Strips[0];

				// Each pixel's four bytes become fractions in 0..1, PdfColorUtility converts them,
				// and the results are scaled back with rounding; e.g. 0.5 gives (byte)128.0 = 128.
				if (this.previousLine)
				{
					double r = 0;
					double g = 0;
					double b = 0;
					double[] cmyk = new double[4];

					byte r1 = 0;
					byte g1 = 0;
					byte b1 = 0;

					for (int pixel = 0; pixel < this.childSession * this.queryHeader; ++pixel)
					{
						this.SaveBuilder(scanLine, 0);
						cmyk[0] = scanLine[0] / 255.0;
						cmyk[1] = scanLine[1] / 255.0;
						cmyk[2] = scanLine[2] / 255.0;
						cmyk[3] = scanLine[3] / 255.0;

						PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref r, ref g, ref b);

						r1 = (byte)(r * 255 + 0.5);
						g1 = (byte)(g * 255 + 0.5);
						b1 = (byte)(b * 255 + 0.5);

						output[3 * pixel] = r1;
						output[(3 * pixel) + 1] = g1;
						output[(3 * pixel) + 2] = b1;
					}
				}
				else
				{
					// Copies the first three bytes of each pixel; any fourth component is dropped.
					for (int pixel = 0; pixel < this.childSession * this.queryHeader; ++pixel)
					{
						this.SaveBuilder(scanLine, 0);
						output[3 * pixel] = scanLine[0];
						output[(3 * pixel) + 1] = scanLine[1];
						output[(3 * pixel) + 2] = scanLine[2];
					}
				}
			}
			else
			{
				// One buffer is reused for every row, so each Write sends exactly one row.
				byte[] scanLines = new byte[numberOfComponents * this.childSession];

				for (int i = 0; i < this.queryHeader; ++i)
				{
					int j = 0;

					for (int k = 0; k < this.childSession; ++k)
					{
						this.SaveBuilder(scanLines, j);
						j += numberOfComponents;
					}

					versionAvailable.Write(scanLines, 0, scanLines.Length);
				}
			}
		}

		/// <summary>
		/// Releases the row and plane buffers; only SortSymbol allocates them again.
		/// </summary>
		internal void SelectNode()
		{
			for (int i = 0; i < 4; ++i)
			{
				for (int j = 0; j < 32; ++j)
				{
					this.generatorHeader[i][j] = null;
				}
				this.pathLength[i] = null;
			}
		}

		/// <summary>
		/// Returns the next single sample, advancing component first, then column, then row, and
		/// returns -1 once all rows are read. E.g. with three components, the first three calls
		/// return components 0, 1 and 2 of pixel 0.
		/// </summary>
		internal int DisableStub()
		{
			if (this.rootTimer >= this.queryHeader)
			{
				return -1;
			}

			int pixelValue;

			// Buffered mode reads straight from the planes, whose row stride is the padded width.
			if (this.versionAvailable || !this.generator)
			{
				pixelValue = this.pathLength[this.nodeSet][this.rootTimer * this.urlInitialized + this.cancelEnabled];

				if (++this.nodeSet == this.valuesCount)
				{
					this.nodeSet = 0;
					if (++this.cancelEnabled == this.childSession)
					{
						this.cancelEnabled = 0;
						++this.rootTimer;
					}
				}
			}
			else
			{
				// Row-buffer mode: when the buffered MCU row is used up, the next one is decoded;
				// if that fails, the data ends.
				if (this.firstWindow >= this.handlerEnabled)
				{
					if (!this.ConnectPath())
					{
						this.rootTimer = this.queryHeader;
						return -1;
					}
					this.nodeSet = 0;
					this.cancelEnabled = 0;
					this.firstWindow = 0;
				}
				pixelValue = this.generatorHeader[this.nodeSet][this.firstWindow][this.cancelEnabled];

				if (++this.nodeSet == this.valuesCount)
				{
					this.nodeSet = 0;
					if (++this.cancelEnabled == this.childSession)
					{
						this.cancelEnabled = 0;
						++this.rootTimer;
						++this.firstWindow;
						// After the last row, SearchBitmap reads the marker that follows the scan
						// data.
						if (this.rootTimer == this.queryHeader)
						{
							this.SearchBitmap();
						}
					}
				}
			}

			return pixelValue;
		}

		/// <summary>
		/// Copies every component of the next pixel into versionAvailable starting at index
		/// generator, then moves to the next pixel; it does nothing at end of data. nodeSet stays 0
		/// because a whole pixel is consumed at once.
		/// </summary>
		internal void SaveBuilder(byte[] versionAvailable, int generator)
		{
			if (this.rootTimer >= this.queryHeader)
			{
				return;
			}

			if (this.versionAvailable || !this.generator)
			{
				for (int i = 0; i < this.valuesCount; ++i)
				{
					versionAvailable[i + generator] = (byte)this.pathLength[i][this.rootTimer * this.urlInitialized + this.cancelEnabled];
				}

				this.nodeSet = 0;
				if (++this.cancelEnabled == this.childSession)
				{
					this.cancelEnabled = 0;
					++this.rootTimer;
				}
			}
			else
			{
				if (this.firstWindow >= this.handlerEnabled)
				{
					if (!this.ConnectPath())
					{
						this.rootTimer = this.queryHeader;
						return;
					}

					this.nodeSet = 0;
					this.cancelEnabled = 0;
					this.firstWindow = 0;
				}

				for (int i = 0; i < this.valuesCount; ++i)
				{
					versionAvailable[i + generator] = (byte)this.generatorHeader[i][this.firstWindow][this.cancelEnabled];
				}

				this.nodeSet = 0;
				if (++this.cancelEnabled == this.childSession)
				{
					this.cancelEnabled = 0;
					++this.rootTimer;
					++this.firstWindow;
					if (this.rootTimer == this.queryHeader)
					{
						this.SearchBitmap();
					}
				}
			}
		}

		/// <summary>
		/// Returns the sample under the cursor without advancing, decoding the next MCU row first
		/// if needed; -1 at end of data.
		/// </summary>
		private int SplitStore()
		{
			if (this.rootTimer >= this.queryHeader)
			{
				return -1;
			}

			if (this.versionAvailable || !this.generator)
			{
				return this.pathLength[this.nodeSet][this.rootTimer * this.urlInitialized + this.cancelEnabled];
			}
			else
			{
				if (this.firstWindow >= this.handlerEnabled)
				{
					if (!this.ConnectPath())
					{
						this.rootTimer = this.queryHeader;
						return -1;
					}
					this.nodeSet = 0;
					this.cancelEnabled = 0;
					this.firstWindow = 0;
				}
				return this.generatorHeader[this.nodeSet][this.firstWindow][this.cancelEnabled];
			}
		}

		/// <summary>
		/// Resets per-interval state: empties the bit buffer, reloads the restart count, and zeroes
		/// the DC predictors and end-of-band run. It runs at each scan start and after each restart
		/// marker.
		/// </summary>
		private void ProcessOutline()
		{
			this.lastPropStore = 0;
			this.lineList = this.urlToken;

			for (int i = 0; i < this.valuesCount; ++i)
			{
				this.dataInitialized[i].urlInitialized = 0;
			}

			this.lastMessage = 0;
		}

		/// <summary>
		/// Decodes one MCU row of a baseline interleaved scan into generatorHeader, upsamples
		/// subsampled components by repetition and applies the colour transform. Returns false on a
		/// Huffman, bit-stream or restart-marker error.
		/// </summary>
		private bool ConnectPath()
		{
			int[] toneBlock = new int[64];
			int[] destination = new int[64];

			// secondaryIndex is the left edge of the current MCU, moving by one MCU width across
			// the padded row.
			for (int secondaryIndex = 0; secondaryIndex < this.childSession; secondaryIndex += this.parentCaption)
			{
				// When the restart count reaches zero, a marker must come next and match the
				// expected one in sequence; anything else fails the row.
				if (this.urlToken > 0 && this.lineList == 0)
				{
					if (this.ExtractActivity() != this.windowSet)
					{
						return false;
					}

					if (++this.windowSet == 216)
					{
						this.windowSet = 208;
					}

					this.ProcessOutline();
				}

				for (int componentIndex = 0; componentIndex < this.valuesCount; ++componentIndex)
				{
					int samplingFactorCX = this.dataInitialized[componentIndex].generator;
					int samplingFactorCY = this.dataInitialized[componentIndex].parentCaption;
					// stepX and stepY are the pixels one component block spans; stepXBlock and
					// stepYBlock are how many output pixels each sample covers. E.g. in a 16x16
					// MCU a 1x1 component gives stepX = 16 and stepXBlock = 2, so each sample
					// fills a 2x2 square.
					int stepX = this.parentCaption / samplingFactorCX;
					int stepY = this.handlerEnabled / samplingFactorCY;
					int stepXBlock = stepX / 8;
					int stepYBlock = stepY / 8;

					for (int initialY = 0; initialY < this.handlerEnabled; initialY += stepY)
					{
						for (int initialX = 0; initialX < this.parentCaption; initialX += stepX)
						{
							// DC and AC tables come from the scan's selectors; the component's DC
							// predictor is updated in place.
							if (!this.BuildMenuItem(this.nameHandle[this.firstAddress.parentCaption[componentIndex]]
								, this.fontHeader[this.firstAddress.handlerEnabled[componentIndex]]
								, ref this.dataInitialized[componentIndex].urlInitialized, toneBlock))
							{
								return false;
							}

							// Dequantizes with the component's table and produces 64 clamped
							// samples in destination.
							this.CopyRegistry(this.childId[this.dataInitialized[componentIndex].handlerEnabled], toneBlock, destination);

							// Fast paths cover no upsampling and 2x2; the last branch handles any
							// other factor, such as 4x1 or 1x2.
							if (stepXBlock == 1 && stepYBlock == 1)
							{
								for (int i = 0, j = 0; i < 8; ++i, j += 8)
								{
									int[] row;
									int offset;
									row = this.generatorHeader[componentIndex][initialY + i];
									offset = secondaryIndex + initialX;
									row[offset] = destination[j];
									row[offset + 1] = destination[j + 1];
									row[offset + 2] = destination[j + 2];
									row[offset + 3] = destination[j + 3];
									row[offset + 4] = destination[j + 4];
									row[offset + 5] = destination[j + 5];
									row[offset + 6] = destination[j + 6];
									row[offset + 7] = destination[j + 7];
								}
							}
							else if (stepXBlock == 2 && stepYBlock == 2)
							{
								for (int i = 0, j = 0; i < 16; i += 2, j += 8)
								{
									int[] row, row1;
									int value;
									row = this.generatorHeader[componentIndex][initialY + i];
									row1 = this.generatorHeader[componentIndex][initialY + i + 1];
									int offset = secondaryIndex + initialX;
									int offset1 = secondaryIndex + initialX + 1;
									value = destination[j];
									row1[offset1] = row1[offset] = row[offset1] = row[offset] = value;
									int offset2 = secondaryIndex + initialX + 2;
									int offset3 = secondaryIndex + initialX + 3;
									value = destination[j + 1];
									row1[offset3] = row1[offset2] = row[offset3] = row[offset2] = value;
									int offset4 = secondaryIndex + initialX + 4;
									int offset5 = secondaryIndex + initialX + 5;
									value = destination[j + 2];
									row1[offset5] = row1[offset4] = row[offset5] = row[offset4] = value;
									int offset6 = secondaryIndex + initialX + 6;
									int offset7 = secondaryIndex + initialX + 7;
									value = destination[j + 3];
									row1[offset7] = row1[offset6] = row[offset7] = row[offset6] = value;
									int offset8 = secondaryIndex + initialX + 8;
									int offset9 = secondaryIndex + initialX + 9;
									value = destination[j + 4];
									row1[offset9] = row1[offset8] = row[offset9] = row[offset8] = value;
									int offset10 = secondaryIndex + initialX + 10;
									int offset11 = secondaryIndex + initialX + 11;
									value = destination[j + 5];
									row1[offset11] = row1[offset10] = row[offset11] = row[offset10] = value;
									int offset12 = secondaryIndex + initialX + 12;
									int offset13 = secondaryIndex + initialX + 13;
									value = destination[j + 6];
									row1[offset13] = row1[offset12] = row[offset13] = row[offset12] = value;
									int offset14 = secondaryIndex + initialX + 14;
									int offset15 = secondaryIndex + initialX + 15;
									value = destination[j + 7];
									row1[offset15] = row1[offset14] = row[offset15] = row[offset14] = value;
								}
							}
							else
							{
								// Writes destination[i * 8 + m] into a stepYBlock by stepXBlock
								// rectangle at its scaled position.
								for (int i = 0, k = 0; i < 8; ++i, k += stepYBlock)
								{
									for (int m = 0, j = 0; m < 8; ++m, j += stepXBlock)
									{
										for (int y = 0; y < stepYBlock; ++y)
										{
											for (int x = 0; x < stepXBlock; ++x)
											{
												this.generatorHeader[componentIndex][initialY + k + y][secondaryIndex + initialX + j + x] = destination[i * 8 + m];
											}
										}
									}
								}
							}
						}
					}
				}

				// Counts one MCU toward the restart interval.
				--this.lineList;

				// Converts the MCU just decoded. Three components go from YCbCr to RGB through the
				// clamp table. With four, the first three are converted and inverted (255 minus
				// the value) and the fourth is left as is.
				if (this.urlPosition != 0)
				{
					if (this.valuesCount == 3)
					{
						for (int i = 0; i < this.handlerEnabled; ++i)
						{
							for (int j = 0; j < this.parentCaption; ++j)
							{
								int y = this.generatorHeader[0][i][secondaryIndex + j];
								int cb = this.generatorHeader[1][i][secondaryIndex + j] - 128;
								int cr = this.generatorHeader[2][i][secondaryIndex + j] - 128;

								// Fixed point with rounding; e.g. y = 100 and cr = 0 give (6553600
								// + 32768) >> 16 = 100.
								int r = (y << 16) + pathAvailable * cr + 32768 >> 16;
								this.generatorHeader[0][i][secondaryIndex + j] = this.propStoreCollection[userData + r];

								int g = (y << 16) + namesEnabled * cb + generatorID * cr + 32768 >> 16;
								this.generatorHeader[1][i][secondaryIndex + j] = this.propStoreCollection[userData + g];

								int b = (y << 16) + wrapperLength * cb + 32768 >> 16;
								this.generatorHeader[2][i][secondaryIndex + j] = this.propStoreCollection[userData + b];
							}
						}
					}
					else if (this.valuesCount == 4)
					{
						for (int i = 0; i < this.handlerEnabled; ++i)
						{
							for (int j = 0; j < this.parentCaption; ++j)
							{
								int y = this.generatorHeader[0][i][secondaryIndex + j];
								int cb = this.generatorHeader[1][i][secondaryIndex + j] - 128;
								int cr = this.generatorHeader[2][i][secondaryIndex + j] - 128;

								int r = (y << 16) + pathAvailable * cr + 32768 >> 16;
								this.generatorHeader[0][i][secondaryIndex + j] = 255 - this.propStoreCollection[userData + r];

								int g = (y << 16) + namesEnabled * cb + generatorID * cr + 32768 >> 16;
								this.generatorHeader[1][i][secondaryIndex + j] = 255 - this.propStoreCollection[userData + g];

								int b = (y << 16) + wrapperLength * cb + 32768 >> 16;
								this.generatorHeader[2][i][secondaryIndex + j] = 255 - this.propStoreCollection[userData + b];
							}
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Decodes one scan of a buffered image into the coefficient blocks kept in pathLength. In
		/// a one-component scan the unit is a single block of that component. Otherwise it is a
		/// full MCU holding every block of the scan's components.
		/// </summary>
		private void TestTreeNode()
		{
			int[] test = new int[64];
			int i, stepX, stepY;

			// For one-component scans the loop steps by that component's block footprint; e.g. a
			// 1x1 component in a 16x16-MCU image is visited every 16 pixels.
			if (this.firstAddress.generator == 1)
			{
				i = 0;
				for (; i < this.valuesCount; ++i)
				{
					if (this.firstAddress.versionAvailable[i])
					{
						break;
					}
				}

				stepX = this.parentCaption / (this.dataInitialized[i]).generator;
				stepY = this.handlerEnabled / (this.dataInitialized[i]).parentCaption;
			}
			else
			{
				stepX = this.parentCaption;
				stepY = this.handlerEnabled;
			}

			// Walks the unpadded image size, one unit at a time.
			for (int originalY = 0; originalY < this.queryHeader; originalY += stepY)
			{
				for (int originalX = 0; originalX < this.childSession; originalX += stepX)
				{
					if (this.urlToken > 0 && this.lineList == 0)
					{
						if (this.ExtractActivity() != this.windowSet)
						{
							return;
						}

						if (++this.windowSet == 0xd8)
						{
							this.windowSet = 0xd0;
						}

						this.ProcessOutline();
					}

					for (i = 0; i < this.valuesCount; ++i)
					{
						if (this.firstAddress.versionAvailable[i])
						{
							int samplingFactorCX = (this.dataInitialized[i]).generator;
							int samplingFactorCY = (this.dataInitialized[i]).parentCaption;
							int stepXSampling = this.parentCaption / samplingFactorCX;
							int stepYSampling = this.handlerEnabled / samplingFactorCY;
							int stepYBlock = stepYSampling / 8;
							for (int initialY = 0; initialY < stepY; initialY += stepYSampling)
							{
								for (int initialX = 0; initialX < stepX; initialX += stepXSampling)
								{
									// A block sits in the plane where its pixels will end up, with
									// its eight rows spaced stepYBlock plane rows apart.
									// TestTeltanex reads it back with the same layout, so both
									// must change together.
									int[] pathIndexes = this.pathLength[i];
									int pathIndex = (originalY + initialY) * this.urlInitialized + (originalX + initialX);
									for (int y = 0, j = 0; y < 8; ++y, pathIndex += this.urlInitialized * stepYBlock, j += 8)
									{
										test[j] = pathIndexes[pathIndex];
										test[j + 1] = pathIndexes[pathIndex + 1];
										test[j + 2] = pathIndexes[pathIndex + 2];
										test[j + 3] = pathIndexes[pathIndex + 3];
										test[j + 4] = pathIndexes[pathIndex + 4];
										test[j + 5] = pathIndexes[pathIndex + 5];
										test[j + 6] = pathIndexes[pathIndex + 6];
										test[j + 7] = pathIndexes[pathIndex + 7];
									}

									// Progressive decoding refines the coefficients already
									// gathered from the plane, so scans accumulate; baseline
									// decoding overwrites all 64.
									if (this.versionAvailable)
									{
										if (!this.BuildGroup(this.nameHandle[this.firstAddress.parentCaption[i]]
											, this.fontHeader[this.firstAddress.handlerEnabled[i]]
											, ref this.dataInitialized[i].urlInitialized, test))
										{
											return;
										}
									}
									else
									{
										if (!this.BuildMenuItem(this.nameHandle[this.firstAddress.parentCaption[i]]
											, this.fontHeader[this.firstAddress.handlerEnabled[i]]
											, ref this.dataInitialized[i].urlInitialized, test))
										{
											return;
										}
									}

									// Writes the block back to the positions it was read from.
									pathIndexes = this.pathLength[i];
									pathIndex = (originalY + initialY) * this.urlInitialized + (originalX + initialX);
									for (int y = 0, j = 0; y < 8; ++y, pathIndex += this.urlInitialized * stepYBlock, j += 8)
									{
										pathIndexes[pathIndex] = test[j];
										pathIndexes[pathIndex + 1] = test[j + 1];
										pathIndexes[pathIndex + 2] = test[j + 2];
										pathIndexes[pathIndex + 3] = test[j + 3];
										pathIndexes[pathIndex + 4] = test[j + 4];
										pathIndexes[pathIndex + 5] = test[j + 5];
										pathIndexes[pathIndex + 6] = test[j + 6];
										pathIndexes[pathIndex + 7] = test[j + 7];
									}
								}
							}
						}
					}

					// Each unit counts toward the restart interval.
					--this.lineList;
				}
			}
		}

		/// <summary>
		/// Decodes one baseline block into handlerEnabled. The DC difference is added to the
		/// predictor passed by reference and stored at index 0, and AC coefficients are placed
		/// through colorInitialized. Returns false when a code or its value bits can't be read,
		/// which the helpers signal with 9999.
		/// </summary>
		private bool BuildMenuItem(ControlInfo versionAvailable, ControlInfo generator, ref int parentCaption, int[] handlerEnabled)
		{
			// The first symbol is the bit length of the DC difference; 0 means the predictor is
			// unchanged.
			int child = this.CloneMemory(versionAvailable);
			if (child == 9999)
			{
				return false;
			}

			int diff;
			if (child > 0)
			{
				diff = this.UpdateXmlFile(child);
				if (diff == 9999)
				{
					return false;
				}
			}
			else
			{
				diff = 0;
			}

			handlerEnabled[0] = parentCaption += diff;

			// AC positions default to zero because only nonzero coefficients are coded.
			for (int k = 1; k < 64; ++k)
			{
				handlerEnabled[k] = 0;
			}

			for (int k = 1; k < 64; )
			{
				int count = 0;

				int current = this.CloneMemory(generator);
				// Symbol 240 stands for sixteen zero coefficients; at most three in a row are
				// absorbed here.
				for (; (current == 240) && (count < 48); current = this.CloneMemory(generator))
				{
					count += 16;
				}

				if (current == 9999)
				{
					return false;
				}

				// Symbol 0 ends the block, leaving the rest zero.
				if (current == 0)
				{
					break;
				}

				// The high nibble is the zero run and the low nibble the value's bit length; e.g.
				// 0x32 skips three positions, then reads two value bits.
				count += current >> 4 & 15;

				child = current & 15;
				diff = this.UpdateXmlFile(child);
				if (diff == 9999)
				{
					return false;
				}

				// k moves past the run and the coefficient; a coefficient that would land beyond
				// position 63 is dropped.
				k += count;
				if (k < 64)
				{
					var index = colorInitialized[k++];
					handlerEnabled[index] = diff;
				}
			}

			return true;
		}

		/// <summary>
		/// Decodes one progressive block into handlerEnabled, adding to what earlier scans left
		/// there. The band runs from the scan's spectral start to its spectral end. New
		/// coefficients are shifted left by the low approximation bit, and refinement bits add or
		/// subtract one step at that bit.
		/// </summary>
		private bool BuildGroup(ControlInfo versionAvailable, ControlInfo generator, ref int parentCaption, int[] handlerEnabled)
		{
			int index = this.firstAddress.urlInitialized;
			int child, diff, tempDiff;

			// The band includes DC. A first DC scan decodes a difference against the predictor,
			// while a refinement scan reads a single bit. Either result is shifted into place and
			// added.
			if (index == 0)
			{
				if (this.firstAddress.dataInitialized == 0)
				{
					child = this.CloneMemory(versionAvailable);
					if (child == 9999)
					{
						return false;
					}
					if (child > 0)
					{
						diff = this.UpdateXmlFile(child);
						if (diff == 9999)
						{
							return false;
						}
					}
					else
					{
						diff = 0;
					}

					handlerEnabled[0] += (parentCaption += diff) << this.firstAddress.firstAddress;
				}
				else
				{
					tempDiff = this.EditAspect();
					if (tempDiff == -1)
					{
						return false;
					}

					handlerEnabled[0] += tempDiff << this.firstAddress.firstAddress;
				}

				++index;
			}

			// A spectral end of 0 means a DC-only scan.
			if (this.firstAddress.colorDisposed == 0)
			{
				return true;
			}

			// Inside an end-of-band run no new coefficients appear; only nonzero ones in the band
			// get a correction bit, and the run shrinks by one block.
			if (this.lastMessage > 0)
			{
				for (; index <= this.firstAddress.colorDisposed; )
				{
					var refinement = colorInitialized[index++];
					if (handlerEnabled[refinement] != 0)
					{
						tempDiff = this.EditAspect();
						if (tempDiff == -1)
						{
							return false;
						}

						if (tempDiff != 0)
						{
							handlerEnabled[refinement] += handlerEnabled[refinement] > 0 ? 1 << this.firstAddress.firstAddress : -(1 << this.firstAddress.firstAddress);
						}
					}
				}

				--this.lastMessage;
				return true;
			}

			// Reads run/size symbols until the band is filled or an end-of-band run starts.
			while (index <= this.firstAddress.colorDisposed)
			{
				child = this.CloneMemory(generator);
				if (child == 9999)
				{
					return false;
				}

				int refinement;
				// Symbol 240 skips sixteen zero-valued positions, reading a correction bit for
				// each nonzero coefficient passed on the way.
				if (child == 240)
				{
					for (int i = 0; i < 16; )
					{
						refinement = colorInitialized[index++ % colorInitialized.Length];
						if (handlerEnabled[refinement] == 0)
						{
							++i;
						}
						else
						{
							tempDiff = this.EditAspect();
							if (tempDiff == -1)
							{
								return false;
							}

							if (tempDiff != 0)
							{
								handlerEnabled[refinement] += handlerEnabled[refinement] > 0 ? 1 << this.firstAddress.firstAddress : -(1 << this.firstAddress.firstAddress);
							}
						}
					}
				}
				else
				{
					// A zero size nibble starts an end-of-band run of 2^r blocks plus r extra
					// bits, this block included. E.g. r = 2 with bits 10 gives 4 + 2 = 6, so this
					// block and five more end early.
					if ((child & 15) == 0)
					{
						refinement = (child >> 4);

						this.lastMessage = 0;
						for (int i = 0; i < refinement; ++i)
						{
							tempDiff = this.EditAspect();
							if (tempDiff == -1)
							{
								return false;
							}

							this.lastMessage = this.lastMessage << 1 | tempDiff;
						}

						this.lastMessage += 1 << refinement;

						for (; index <= this.firstAddress.colorDisposed; )
						{
							refinement = colorInitialized[index++];

							if (handlerEnabled[refinement] != 0)
							{
								tempDiff = this.EditAspect();
								if (tempDiff == -1)
								{
									return false;
								}

								if (tempDiff != 0)
								{
									handlerEnabled[refinement] += handlerEnabled[refinement] > 0 ? 1 << this.firstAddress.firstAddress : -(1 << this.firstAddress.firstAddress);
								}
							}
						}

						--this.lastMessage;
						break;
					}

					// Otherwise the symbol gives a run of zero-valued positions to skip and the
					// bit length of a new value.
					int count = child >> 4 & 15;
					child = child & 15;

					diff = this.UpdateXmlFile(child);
					if (diff == 9999)
					{
						return false;
					}

					// Walks forward, refining each nonzero coefficient met, and stops at the
					// (count + 1)-th zero-valued position.
					for (int i = 0; ;)
					{
						refinement = colorInitialized[index++ % colorInitialized.Length];

						while (handlerEnabled[refinement] != 0)
						{
							tempDiff = this.EditAspect();
							if (tempDiff == -1)
							{
								return false;
							}

							if (tempDiff != 0)
							{
								handlerEnabled[refinement] += handlerEnabled[refinement] > 0 ? 1 << this.firstAddress.firstAddress : -(1 << this.firstAddress.firstAddress);
							}

							refinement = colorInitialized[index++ % colorInitialized.Length];
						}

						if (i++ == count)
						{
							break;
						}
					}

					// The new coefficient goes at the position found, shifted by the low
					// approximation bit.
					handlerEnabled[refinement] = diff << this.firstAddress.firstAddress;
				}
			}

			return true;
		}

		/// <summary>
		/// Finishes a buffered image. For each MCU and component block it reads the stored
		/// coefficients, dequantizes and transforms them, and writes samples back into the same
		/// plane, upsampling by repetition. It then applies the same colour transform as
		/// ConnectPath, after which the planes hold only samples.
		/// </summary>
		private void TestTeltanex()
		{
			var pixelValue1 = new int[64];
			var pixelValue2 = new int[64];
			for (int initialY = 0; initialY < this.colorDisposed; initialY += this.handlerEnabled)
			{
				for (int initialX = 0; initialX < this.urlInitialized; initialX += this.parentCaption)
				{
					for (int componentIndex = 0; componentIndex < this.valuesCount; ++componentIndex)
					{
						// The component's quantization table, chosen by its frame-header index.
						short[] primaryTransform = this.childId[this.dataInitialized[componentIndex].handlerEnabled];
						int samplingFactorCX = this.dataInitialized[componentIndex].generator;
						int samplingFactorCY = this.dataInitialized[componentIndex].parentCaption;
						int stepX = this.parentCaption / samplingFactorCX;
						int stepY = this.handlerEnabled / samplingFactorCY;
						int stepXBlock = stepX / 8;
						int stepYBlock = stepY / 8;

						for (int i = 0; i < this.handlerEnabled; i += stepY)
						{
							for (int j = 0; j < this.parentCaption; j += stepX)
							{
								// Reads the block with the layout TestTreeNode stored it in.
								var pathIndexes = this.pathLength[componentIndex];
								int pathIndex = (initialY + i) * this.urlInitialized + (initialX + j);
								for (int y = 0, k = 0; y < 8; ++y, pathIndex += this.urlInitialized * stepYBlock, k += 8)
								{
									pixelValue1[k] = pathIndexes[pathIndex];
									pixelValue1[k + 1] = pathIndexes[pathIndex + 1];
									pixelValue1[k + 2] = pathIndexes[pathIndex + 2];
									pixelValue1[k + 3] = pathIndexes[pathIndex + 3];
									pixelValue1[k + 4] = pathIndexes[pathIndex + 4];
									pixelValue1[k + 5] = pathIndexes[pathIndex + 5];
									pixelValue1[k + 6] = pathIndexes[pathIndex + 6];
									pixelValue1[k + 7] = pathIndexes[pathIndex + 7];
								}

								this.CopyRegistry(primaryTransform, pixelValue1, pixelValue2);

								pathIndexes = this.pathLength[componentIndex];
								pathIndex = (initialY + i) * this.urlInitialized + (initialX + j);

								// Writes samples over the coefficients they came from; in the 1x1
								// case stepYBlock is 1, so the plain row stride is used.
								if (stepXBlock == 1 && stepYBlock == 1)
								{
									for (int y = 0, k = 0; y < 8; ++y, pathIndex += this.urlInitialized, k += 8)
									{
										pathIndexes[pathIndex] = pixelValue2[k] & 255;
										pathIndexes[pathIndex + 1] = pixelValue2[k + 1] & 255;
										pathIndexes[pathIndex + 2] = pixelValue2[k + 2] & 255;
										pathIndexes[pathIndex + 3] = pixelValue2[k + 3] & 255;
										pathIndexes[pathIndex + 4] = pixelValue2[k + 4] & 255;
										pathIndexes[pathIndex + 5] = pixelValue2[k + 5] & 255;
										pathIndexes[pathIndex + 6] = pixelValue2[k + 6] & 255;
										pathIndexes[pathIndex + 7] = pixelValue2[k + 7] & 255;
									}
								}
								else if (stepXBlock == 2 && stepYBlock == 2)
								{
									// pathIndex1 is the second row of each pair, so every sample
									// fills a 2x2 square.
									int pathIndex1 = pathIndex + this.urlInitialized;
									for (int y = 0, k = 0; y < 16; pathIndex += this.urlInitialized * 2, pathIndex1 += this.urlInitialized * 2, y += 2, k += 8)
									{
										pathIndexes[pathIndex] = pathIndexes[pathIndex + 1] = pathIndexes[pathIndex1] = pathIndexes[pathIndex1 + 1] = pixelValue2[k] & 255;
										pathIndexes[pathIndex + 2] = pathIndexes[pathIndex + 3] = pathIndexes[pathIndex1 + 2] = pathIndexes[pathIndex1 + 3] = pixelValue2[k + 1] & 255;
										pathIndexes[pathIndex + 4] = pathIndexes[pathIndex + 5] = pathIndexes[pathIndex1 + 4] = pathIndexes[pathIndex1 + 5] = pixelValue2[k + 2] & 255;
										pathIndexes[pathIndex + 6] = pathIndexes[pathIndex + 7] = pathIndexes[pathIndex1 + 6] = pathIndexes[pathIndex1 + 7] = pixelValue2[k + 3] & 255;
										pathIndexes[pathIndex + 8] = pathIndexes[pathIndex + 9] = pathIndexes[pathIndex1 + 8] = pathIndexes[pathIndex1 + 9] = pixelValue2[k + 4] & 255;
										pathIndexes[pathIndex + 10] = pathIndexes[pathIndex + 11] = pathIndexes[pathIndex1 + 10] = pathIndexes[pathIndex1 + 11] = pixelValue2[k + 5] & 255;
										pathIndexes[pathIndex + 12] = pathIndexes[pathIndex + 13] = pathIndexes[pathIndex1 + 12] = pathIndexes[pathIndex1 + 13] = pixelValue2[k + 6] & 255;
										pathIndexes[pathIndex + 14] = pathIndexes[pathIndex + 15] = pathIndexes[pathIndex1 + 14] = pathIndexes[pathIndex1 + 15] = pixelValue2[k + 7] & 255;
									}
								}
								else
								{
									// General factor: each sample fills stepYBlock rows of
									// stepXBlock pixels.
									for (int k = 0, y = 0; y < 8; pathIndex += this.urlInitialized * stepYBlock, ++y)
									{
										for (int x = 0, column = 0; x < 8; ++x, column += stepXBlock, ++k)
										{
											int index = pathIndex + column;
											for (int inner_m = 0; inner_m < stepYBlock; ++inner_m, index += this.urlInitialized)
											{
												for (int inner_n = 0; inner_n < stepXBlock; ++inner_n)
												{
													pathIndexes[index + inner_n] = pixelValue2[k] & 255;
												}
											}
										}
									}
								}
							}
						}
					}

					// Same conversion as ConnectPath, one MCU at a time across its full width.
					if (this.urlPosition != 0)
					{
						if (this.valuesCount == 3)
						{
							for (int i = 0; i < this.handlerEnabled; ++i)
							{
								var pathIndexes = this.pathLength[0];
								var pathIndex = (initialY + i) * this.urlInitialized + initialX;
								var pathIndexes1 = this.pathLength[1];
								var pathIndex1 = (initialY + i) * this.urlInitialized + initialX;
								var pathIndexes2 = this.pathLength[2];
								var pathIndex2 = (initialY + i) * this.urlInitialized + initialX;

								for (int j = 0; j < this.parentCaption; ++j)
								{
									int y = pathIndexes[pathIndex];
									int cb = pathIndexes1[pathIndex1] - 128;
									int cr = pathIndexes2[pathIndex2] - 128;

									int r = (y << 16) + pathAvailable * cr + 32768 >> 16;
									pathIndexes[pathIndex++] = this.propStoreCollection[userData + r];

									int g = (y << 16) + namesEnabled * cb + generatorID * cr + 32768 >> 16;
									pathIndexes1[pathIndex1++] = this.propStoreCollection[userData + g];

									int b = (y << 16) + wrapperLength * cb + 32768 >> 16;
									pathIndexes2[pathIndex2++] = this.propStoreCollection[userData + b];
								}
							}
						}
						else if (this.valuesCount == 4)
						{
							for (int i = 0; i < this.handlerEnabled; ++i)
							{
								var pathIndexes = this.pathLength[0];
								var pathIndex = (initialY + i) * this.urlInitialized + initialX;
								var pathIndexes1 = this.pathLength[1];
								var pathIndex1 = (initialY + i) * this.urlInitialized + initialX;
								var pathIndexes2 = this.pathLength[2];
								var pathIndex2 = (initialY + i) * this.urlInitialized + initialX;

								for (int j = 0; j < this.parentCaption; ++j)
								{
									int y = pathIndexes[pathIndex];
									int cb = pathIndexes1[pathIndex1] - 128;
									int cr = pathIndexes2[pathIndex2] - 128;

									int r = (y << 16) + pathAvailable * cr + 32768 >> 16;
									pathIndexes[pathIndex++] = 255 - this.propStoreCollection[userData + r];

									int g = (y << 16) + namesEnabled * cb + generatorID * cr + 32768 >> 16;
									pathIndexes1[pathIndex1++] = 255 - this.propStoreCollection[userData + g];

									int b = (y << 16) + wrapperLength * cb + 32768 >> 16;
									pathIndexes2[pathIndex2++] = 255 - this.propStoreCollection[userData + b];
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Dequantizes the 64 coefficients in generator by multiplying with the table in
		/// versionAvailable, then runs a separable integer inverse DCT in place, rows first, then
		/// columns. Level-shifted, clamped samples go into parentCaption. generator is overwritten,
		/// so callers refill it for every block.
		/// </summary>
		private void CopyRegistry(short[] versionAvailable, int[] generator, int[] parentCaption)
		{
			for (int i = 0; i < 64; ++i)
			{
				generator[i] *= versionAvailable[i];
			}

			// Row pass over each group of eight.
			for (int i = 0; i < 64; i += 8)
			{
				// A row with only a DC term yields eight equal outputs, which skips the full
				// butterfly.
				if (generator[i + 1] == 0 &&
					generator[i + 2] == 0 &&
					generator[i + 3] == 0 &&
					generator[i + 4] == 0 &&
					generator[i + 5] == 0 &&
					generator[i + 6] == 0 &&
					generator[i + 7] == 0)
				{
					int t = (previousNode * generator[i] + 512) >> 10;
					generator[i] = t;
					generator[i + 1] = t;
					generator[i + 2] = t;
					generator[i + 3] = t;
					generator[i + 4] = t;
					generator[i + 5] = t;
					generator[i + 6] = t;
					generator[i + 7] = t;
				}
				else
				{
					// The row pass uses smaller shifts than the column pass and scales two inputs
					// by <<4, leaving extra precision that the final (v + 8) >> 4 removes.
					int p2 = previousNode * generator[i] + 128 >> 8;
					int p3 = previousNode * generator[i + 4] + 128 >> 8;
					int p4 = generator[i + 2];
					int p5 = generator[i + 6];
					int p1 = lineLength * (generator[i + 1] - generator[i + 7]) + 128 >> 8;
					int p8 = lineLength * (generator[i + 1] + generator[i + 7]) + 128 >> 8;
					int p6 = generator[i + 3] << 4;
					int p7 = generator[i + 5] << 4;

					int t = p2 - p3 + 1 >> 1;
					p2 = p2 + p3 + 1 >> 1;
					p3 = t;
					t = p4 * generatorCollection + p5 * windowEnabled + 128 >> 8;
					p4 = p4 * windowEnabled - p5 * generatorCollection + 128 >> 8;
					p5 = t;
					t = p1 - p7 + 1 >> 1;
					p1 = p1 + p7 + 1 >> 1;
					p7 = t;
					t = p8 + p6 + 1 >> 1;
					p6 = p8 - p6 + 1 >> 1;
					p8 = t;
					t = p2 - p5 + 1 >> 1;
					p2 = p2 + p5 + 1 >> 1;
					p5 = t;
					t = p3 - p4 + 1 >> 1;
					p3 = p3 + p4 + 1 >> 1;
					p4 = t;
					t = p1 * propStoreInstance + p8 * childPath + 2048 >> 12;
					p1 = p1 * childPath - p8 * propStoreInstance + 2048 >> 12;
					p8 = t;
					t = p6 * queryPosition + p7 * managerHeader + 2048 >> 12;
					p6 = p6 * managerHeader - p7 * queryPosition + 2048 >> 12;
					p7 = t;
					generator[i] = p2 + p8;
					generator[i + 7] = p2 - p8;
					generator[i + 1] = p3 + p7;
					generator[i + 6] = p3 - p7;
					generator[i + 2] = p4 + p6;
					generator[i + 5] = p4 - p6;
					generator[i + 3] = p5 + p1;
					generator[i + 4] = p5 - p1;
				}
			}

			// Column pass, with the same all-zero shortcut down each column.
			for (int i = 0; i < 8; ++i)
			{
				if (generator[i + 8] == 0 &&
					generator[i + 16] == 0 &&
					generator[i + 24] == 0 &&
					generator[i + 32] == 0 &&
					generator[i + 40] == 0 &&
					generator[i + 48] == 0 &&
					generator[i + 56] == 0)
				{
					int t = (previousNode * generator[i] + 8192) >> 14;
					generator[i] = t;
					generator[i + 8] = t;
					generator[i + 16] = t;
					generator[i + 24] = t;
					generator[i + 32] = t;
					generator[i + 40] = t;
					generator[i + 48] = t;
					generator[i + 56] = t;
				}
				else
				{
					int p2 = previousNode * generator[i] + 2048 >> 12;
					int p3 = previousNode * generator[i + 32] + 2048 >> 12;
					int p4 = generator[i + 16];
					int p5 = generator[i + 48];
					int p1 = lineLength * (generator[i + 8] - generator[i + 56]) + 2048 >> 12;
					int p8 = lineLength * (generator[i + 8] + generator[i + 56]) + 2048 >> 12;
					int p6 = generator[i + 24];
					int p7 = generator[i + 40];
					int t = p2 - p3 + 1 >> 1;
					p2 = p2 + p3 + 1 >> 1;
					p3 = t;
					t = p4 * generatorCollection + p5 * windowEnabled + 2048 >> 12;
					p4 = p4 * windowEnabled - p5 * generatorCollection + 2048 >> 12;
					p5 = t;
					t = p1 - p7 + 1 >> 1;
					p1 = p1 + p7 + 1 >> 1;
					p7 = t;
					t = p8 + p6 + 1 >> 1;
					p6 = p8 - p6 + 1 >> 1;
					p8 = t;
					t = p2 - p5 + 1 >> 1;
					p2 = p2 + p5 + 1 >> 1;
					p5 = t;
					t = p3 - p4 + 1 >> 1;
					p3 = p3 + p4 + 1 >> 1;
					p4 = t;
					t = p1 * propStoreInstance + p8 * childPath + 2048 >> 12;
					p1 = p1 * childPath - p8 * propStoreInstance + 2048 >> 12;
					p8 = t;
					t = p6 * queryPosition + p7 * managerHeader + 2048 >> 12;
					p6 = p6 * managerHeader - p7 * queryPosition + 2048 >> 12;
					p7 = t;
					generator[i] = p2 + p8;
					generator[i + 56] = p2 - p8;
					generator[i + 8] = p3 + p7;
					generator[i + 48] = p3 - p7;
					generator[i + 16] = p4 + p6;
					generator[i + 40] = p4 - p6;
					generator[i + 24] = p5 + p1;
					generator[i + 32] = p5 - p1;
				}
			}

			// 384 is the clamp table's 256 offset plus a 128 level shift. E.g. v = 0 gives index
			// 384 and sample 128, and v = 2048 gives index 512 and sample 255.
			for (int i = 0; i < 64; ++i)
			{
				// An index outside the table leaves that output slot unchanged.
				int p = 384 + (generator[i] + 8 >> 4);
				if (p >= 0 && p < this.propStoreCollection.Length)
				{
					parentCaption[i] = this.propStoreCollection[p];
				}
			}
		}

		/// <summary>
		/// Decodes one Huffman symbol with the canonical table built by SortPath. Bits are appended
		/// most significant first; after i bits, a code within that length's range maps to its
		/// first symbol index plus the offset. Returns 9999 if input ends or nothing matches within
		/// 16 bits.
		/// </summary>
		private int CloneMemory(ControlInfo versionAvailable)
		{
			short code = 0;
			int i = 0;
			do
			{
				int bit;
				if ((bit = this.EditAspect()) == -1)
				{
					return 9999;
				}

				code = (short)((code << 1) + bit);
				++i;

				if ((code - versionAvailable.generator[i]) < versionAvailable.parentCaption[i])
				{
					code -= versionAvailable.generator[i];
					return versionAvailable.handlerEnabled[versionAvailable.versionAvailable[i] + code];
				}
			}
			while (i < 16);

			return 9999;
		}

		/// <summary>
		/// Reads versionAvailable bits and sign-extends them the JPEG way, so values below half the
		/// range are negative. E.g. with size 3, bits 010 give 2 - 7 = -5 and bits 101 give 5.
		/// Returns 9999 if input ends.
		/// </summary>
		private int UpdateXmlFile(int versionAvailable)
		{
			int value = 0;
			for (int i = 0; i < versionAvailable; ++i)
			{
				int bit;
				if ((bit = this.EditAspect()) == -1)
				{
					return 9999;
				}
				value = (value << 1) + bit;
			}

			if (value < (1 << (versionAvailable - 1)))
			{
				value -= (1 << versionAvailable) - 1;
			}

			return value;
		}

		/// <summary>
		/// Returns the next entropy-coded bit, most significant first, or -1. A 255 byte must be
		/// followed by a stuffed 0, with extra 255 fill skipped; any other follower is a marker,
		/// which is consumed, and -1 is returned.
		/// </summary>
		private int EditAspect()
		{
			if (this.lastPropStore == 0)
			{
				int value;
				if ((value = this.JoinGroup()) == -1)
				{
					return -1;
				}

				if (value == 255)
				{
					int value1;

					do
					{
						value1 = this.JoinGroup();
					}
					while (value1 == 255);

					if (value1 != 0)
					{
						return -1;
					}
				}

				this.uriCollection = value;
				this.lastPropStore = 0x08;
			}

			int bit = this.uriCollection >> this.lastPropStore - 1 & 1;
			--this.lastPropStore;

			return bit;
		}

		/// <summary>
		/// Reads marker segments until a scan starts, filling frame, table and scan state. Returns
		/// true only after an SOS header is parsed; end of input, EOI, an unknown marker below 0xe0
		/// or a failing segment all return false. SortSymbol uses it for the first scan and for
		/// every later one.
		/// </summary>
		internal bool UnregisterConfig()
		{
			int code = 0;
			bool done = false;

			while (!done)
			{
				code = this.ExtractActivity();
				switch (code)
				{
					case -1:
						return false;
					case 0xc0: // SOF0
					case 0xc1: // SOF1
						if (!this.SortStub())
						{
							return false;
						}
						break;
					case 0xc2: // SOF2
						if (!this.DisconnectBuilder())
						{
							return false;
						}
						break;
					case 0xc4: // DHT
						if (!this.SortPath())
						{
							return false;
						}
						break;
					case 0xdb: // DQT
						if (!this.ToggleConnection())
						{
							return false;
						}
						break;
					case 0xdd: // DRI
						if (!this.BuildSymbol())
						{
							return false;
						}
						break;
					case 0xe0: // APP0
						if (!this.CloneAssistant())
						{
							return false;
						}
						break;
					case 0xe1: // APP1
						this.ExtractProcess();
						break;
					case 0xee: // APP14
						if (!this.FindOutline())
						{
							return false;
						}
						break;
					case 0xd8: // SOI
						break;
					case 0xd9: // EOI
						return false;
					case 0xda: // SOS
						if (!this.GenerateStub())
						{
							return false;
						}
						done = true;
						break;
					default:
						// Other markers at or above 0xe0 are skipped by their length field, which
						// counts its own two bytes.
						if (code >= 0xe0)
						{
							var length = this.ReduceEditor() - 2;

							for (var i = 0; i < length; ++i)
							{
								int data = this.JoinGroup();
							}
						}
						else
						{
							return false;
						}
						break;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads a baseline frame header: precision must be 8, width positive and there must be 1
		/// to 4 components. Each component needs sampling factors 1 to 4 and a quantization table
		/// index below 4.
		/// </summary>
		private bool SortStub()
		{
			// The segment length is not used; the component count fixes how many bytes follow.
			this.ReduceEditor();
			int precision = this.JoinGroup();

			this.queryHeader = this.ReduceEditor();
			this.childSession = this.ReduceEditor();

			this.valuesCount = this.JoinGroup();
			// A bad component count also resets valuesCount to 0, so no stale count remains.
			if (this.valuesCount <= 0 || this.valuesCount > 4)
			{
				this.valuesCount = 0;
				return false;
			}

			if (precision != 8)
			{
				return false;
			}

			if (this.childSession <= 0 || this.queryHeader < 0)
			{
				return false;
			}

			for (int i = 0; i < this.valuesCount; ++i)
			{
				this.dataInitialized[i] = new IconTable();
				this.dataInitialized[i].versionAvailable = this.JoinGroup();
				int hv = this.JoinGroup();
				this.dataInitialized[i].generator = hv >> 4 & 15;
				this.dataInitialized[i].parentCaption = hv & 15;
				this.dataInitialized[i].handlerEnabled = this.JoinGroup();

				if (!this.HasValidComponent(this.dataInitialized[i]))
				{
					return false;
				}
			}

			this.versionAvailable = false;
			return true;
		}

		/// <summary>
		/// Same as SortStub for a progressive frame, which makes SortSymbol buffer the whole image.
		/// </summary>
		private bool DisconnectBuilder()
		{
			int count = this.ReduceEditor();

			int precision = this.JoinGroup();

			this.queryHeader = this.ReduceEditor();
			this.childSession = this.ReduceEditor();

			this.valuesCount = this.JoinGroup();
			if (this.valuesCount <= 0 || this.valuesCount > 4)
			{
				this.valuesCount = 0;
				return false;
			}

			if (precision != 8)
			{
				return false;
			}

			if (this.childSession <= 0 || this.queryHeader < 0)
			{
				return false;
			}

			for (int i = 0; i < this.valuesCount; ++i)
			{
				this.dataInitialized[i] = new IconTable();
				this.dataInitialized[i].versionAvailable = this.JoinGroup();
				int hv = this.JoinGroup();
				this.dataInitialized[i].generator = hv >> 4 & 15;
				this.dataInitialized[i].parentCaption = hv & 15;
				this.dataInitialized[i].handlerEnabled = this.JoinGroup();

				if (!this.HasValidComponent(this.dataInitialized[i]))
				{
					return false;
				}
			}

			this.versionAvailable = true;
			return true;
		}

		/// <summary>
		/// These limits keep MCU sizes within the 32-row buffers and table indexes within the four
		/// quantization tables.
		/// </summary>
		private bool HasValidComponent(IconTable component)
		{
			return component.generator >= 1 && component.generator <= 4
				&& component.parentCaption >= 1 && component.parentCaption <= 4
				&& component.handlerEnabled >= 0 && component.handlerEnabled < this.childId.Length;
		}

		/// <summary>
		/// Reads a scan header: the component list with DC/AC table selectors, then spectral start
		/// and end and the approximation-bit byte. Fails on a bad count, wrong length, unknown
		/// component or out-of-range selector.
		/// </summary>
		private bool GenerateStub()
		{
			var length = this.ReduceEditor() - 2;

			this.firstAddress.generator = this.JoinGroup();
			if (this.firstAddress.generator <= 0 || this.firstAddress.generator > 4)
			{
				this.firstAddress.generator = 0;
				return false;
			}

			--length;
			// The length after the count byte must be two bytes per component plus three trailing
			// bytes; e.g. three components need a length field of 12.
			if (length != 2 * this.firstAddress.generator + 3)
			{
				return false;
			}

			// An interleaved scan of all components can be decoded row by row; anything less
			// forces buffering.
			this.generator = this.firstAddress.generator == this.valuesCount;

			for (int i = 0; i < this.valuesCount; ++i)
			{
				this.firstAddress.versionAvailable[i] = false;
			}

			int index = 0;
			for (int i = 0; i < this.firstAddress.generator; ++i)
			{
				int componentIndex = this.JoinGroup();
				// Components usually appear in frame order, so position i is tried before
				// searching.
				if (componentIndex == this.dataInitialized[i].versionAvailable)
				{
					index = i;
				}
				else
				{
					for (index = 0; index < this.valuesCount; ++index)
					{
						if (componentIndex == this.dataInitialized[index].versionAvailable)
						{
							break;
						}
					}
					if (index == this.valuesCount)
					{
						return false;
					}
				}

				this.firstAddress.versionAvailable[index] = true;

				// The high nibble picks the DC table, the low nibble the AC table.
				int tableIndex = this.JoinGroup();
				if (tableIndex < 0 || (tableIndex >> 4 & 15) >= this.nameHandle.Length || (tableIndex & 15) >= this.fontHeader.Length)
				{
					return false;
				}
				this.firstAddress.parentCaption[index] = (tableIndex >> 4 & 15);
				this.firstAddress.handlerEnabled[index] = (tableIndex & 15);
			}

			// Spectral start and end, then the high and low approximation nibbles.
			this.firstAddress.urlInitialized = this.JoinGroup();
			this.firstAddress.colorDisposed = this.JoinGroup();
			int temp = this.JoinGroup();
			this.firstAddress.dataInitialized = temp >> 4 & 15;
			this.firstAddress.firstAddress = temp & 15;

			return true;
		}

		/// <summary>
		/// Reads a DQT segment, which may define several tables. Each has a 4-bit precision (0 for
		/// 8-bit entries, 1 for 16-bit) and an index below 4, and its entries are stored in block
		/// order through colorInitialized.
		/// </summary>
		private bool ToggleConnection()
		{
			int len = this.ReduceEditor() - 2;

			while (len > 0)
			{
				int code = this.JoinGroup();
				int pq = (code >> 4) & 0x0F;
				int tq = (code & 0x0F);

				if (pq > 1 || tq >= 4)
				{
					return false;
				}

				// lastHandler grows only while tables are defined in order 0, 1, 2 and so on.
				if (tq == this.lastHandler)
				{
					this.lastHandler = (tq + 1);
				}

				for (int i = 0; i < 64; ++i)
				{
					if (pq != 0)
					{
						this.childId[tq][colorInitialized[i]] = (short)this.ReduceEditor();
					}
					else
					{
						this.childId[tq][colorInitialized[i]] = (short)this.JoinGroup();
					}
				}

				// One index byte plus 64 or 128 bytes of entries.
				if (pq != 0)
				{
					len -= 129;
				}
				else
				{
					len -= 65;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads a DHT segment of one or more tables. Bit 0x10 of the first byte picks AC
		/// (fontHeader) over DC (nameHandle), and the low nibble is the index. For each code length
		/// 1 to 16 it stores the running symbol count, the first code and the code count, then
		/// reads the symbols.
		/// </summary>
		private bool SortPath()
		{
			int len = this.ReduceEditor() - 2;

			while (len > 0)
			{
				int hv = this.JoinGroup();
				--len;

				if ((hv & 0x0F) >= 4)
				{
					return false;
				}

				ControlInfo table;
				if ((hv & 0x10) != 0)
				{
					hv = (hv & 0x0F);
					if (hv >= this.currentVariable)
					{
						this.currentVariable = hv + 1;
					}
					table = this.fontHeader[hv];
				}
				else
				{
					hv = (hv & 0x0F);
					if (hv >= this.fontHandle)
					{
						this.fontHandle = hv + 1;
					}
					table = this.nameHandle[hv];
				}

				// Canonical code assignment. E.g. counts 0, 1, 5 for lengths 1 to 3 give one 2-bit
				// code 00 and 3-bit codes 010 to 110, whose symbols start at index 1.
				int huffman_value = 0;
				short huffman_code = 0;
				for (int i = 1; i <= 16; ++i)
				{
					int v = this.JoinGroup();
					table.versionAvailable[i] = huffman_value;
					table.generator[i] = huffman_code;
					table.parentCaption[i] = (short)v;
					huffman_value += v;
					huffman_code = (short)((huffman_code + v) << 1);
				}

				len -= 16;

				for (int i = 0; i < huffman_value; ++i)
				{
					table.handlerEnabled[i] = this.JoinGroup();
				}

				len -= huffman_value;
			}

			return true;
		}

		/// <summary>
		/// Reads DRI: the length must be 4, and the value becomes the restart interval; 0 disables
		/// restart markers.
		/// </summary>
		private bool BuildSymbol()
		{
			if (this.ReduceEditor() != 4)
			{
				return false;
			}

			this.urlToken = this.ReduceEditor();
			return true;
		}

		/// <summary>
		/// Reads APP0, flagging JFIF when the first five bytes are the JFIF signature followed by a
		/// zero, then skips the rest.
		/// </summary>
		private bool CloneAssistant()
		{
			char[] data = new char[5];
			int len = this.ReduceEditor();
			len -= 2;

			if (len >= 5)
			{
				for (int i = 0; i < 5; ++i)
				{
					int code;
					if ((code = this.JoinGroup()) == -1)
					{
						return false;
					}
					data[i] = (char)code;
				}

				len -= 5;
				if (data[0] == 'J' && data[1] == 'F' && data[2] == 'I' && data[3] == 'F' && data[4] == 0)
				{
					this.nameCollection = true;
				}
			}

			while (len > 0)
			{
				if (this.JoinGroup() == -1)
				{
					return false;
				}
				--len;
			}

			return true;
		}

		/// <summary>
		/// Reads APP14. If its first twelve bytes contain Adobe followed by a zero byte, the
		/// twelfth byte becomes the colour-transform mode; otherwise the mode returns to -1. The
		/// remaining bytes are skipped, and 14 covers the length field plus the twelve bytes read.
		/// </summary>
		private bool FindOutline()
		{
			var data = new char[12];
			var length = this.ReduceEditor();

			if (length < 14)
			{
				return false;
			}

			for (var i = 0; i < 12; ++i)
			{
				int code;
				if ((code = this.JoinGroup()) == -1)
				{
					return false;
				}
				data[i] = (char)code;
			}

			var str = new string(data);
			this.urlPosition = str.IndexOf("Adobe\0") != -1 ? (int)data[11] : -1;
			this.pathPosition = true;

			for (var i = 14; i < length; ++i)
			{
				if (this.JoinGroup() == -1)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads an APP1 segment straight from addressList, taking the whole segment before any
		/// check so a rejected one is still skipped. If it starts with the expected four-byte
		/// signature and a zero 16-bit value, GroupToken parses the rest. One entry of its first
		/// directory, when present, sets timerInstance.
		/// </summary>
		private void ExtractProcess()
		{
			var data = new byte[64];
			var markerLength = (int)PdfNumberReader.ReadUShort(this.addressList, data) - 2;

			var buffer = new byte[markerLength];
			var read = this.addressList.Read(buffer, 0, buffer.Length);

			var markerData = new MemoryStream(buffer);
			var count = markerData.Read(data, 0, 4);

			if (data[0] != 0x45 || data[1] != 0x78 || data[2] != 0x69 || data[3] != 0x66)
				return;

			if (PdfNumberReader.ReadUShort(markerData, data) != 0)
				return;

			var start = markerData.Position;

			// Parsing errors are caught and ignored, leaving timerInstance as it was.
			try
			{
				var tiffReader = new GroupToken();
				tiffReader.SplitDockingPane(markerData, start, false, false);

				AddinDictionary directory;
				if (tiffReader.DeployAspect[0].BuildTextFile.TryGetValue(NetworkFactory.fontHandle, out directory))
				{
					this.timerInstance = (int)directory.HideBuilder;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads the next marker and reports whether it is EOI.
		/// </summary>
		private bool SearchBitmap()
		{
			if (this.ExtractActivity() != 217)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Skips to the next marker and returns its code, or -1 at end of input. Bytes before a 255
		/// are discarded and repeated 255 fill is skipped. A 255 followed by 0 is stuffed data, so
		/// the search continues.
		/// </summary>
		private int ExtractActivity()
		{
			int code;
			do
			{
				while ((code = this.JoinGroup()) != 255 && code != -1)
				{
				}

				do
				{
					code = this.JoinGroup();
				}
				while (code == 255);

				if (code != 0)
				{
					break;
				}
			}
			while (true);

			return code;
		}

		/// <summary>
		/// Reads a big-endian 16-bit value; -1 if either byte is missing.
		/// </summary>
		private int ReduceEditor()
		{
			int value;
			if ((value = this.JoinGroup()) == -1)
			{
				return -1;
			}

			int next;
			if ((next = this.JoinGroup()) == -1)
			{
				return -1;
			}

			return (value << 8) + next;
		}

		/// <summary>
		/// Next byte from the source, or -1 at end of stream.
		/// </summary>
		private int JoinGroup()
		{
			return this.addressList.ReadByte();
		}
	}
}
