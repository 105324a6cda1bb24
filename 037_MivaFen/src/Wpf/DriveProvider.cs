/*
 * Decodes a baseline or progressive JPEG stream into 8-bit samples for each component, converting
 * YCbCr (and inverted Adobe YCCK) data to RGB when a color transform applies. AllocateBuilder
 * calls ViewGroup to parse markers up to the first scan. It then takes one of two paths.
 * Progressive or non-interleaved images have every scan decoded into full-size planes and are
 * transformed once at the end by TransformCoefficients. Interleaved baseline images are decoded
 * lazily, one MCU row at a time, by DecodeMcuRow. ConnectMemory, CleanWindow and UpdateStub then
 * read the samples through the shared cursor fields, so AllocateBuilder must succeed before any of
 * them is used.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Media;

namespace MivaFen.Wpf
{
	/// <summary>Decoder for a baseline or progressive JPEG encoded stream.</summary>
	internal class DriveProvider
	{
		// Fixed point (12 bit) constants for the inverse discrete cosine transform.
		private const int Cos1 = 4017;
		private const int Sin1 = 799;
		private const int Cos3 = 3406;
		private const int Sin3 = 2276;
		private const int Cos6 = 1567;
		private const int Cos2 = 3784;
		/// <summary>
		/// 5793/4096 is about 1.4142 and 2896/4096 about 0.7071, on the same 12-bit scale as the
		/// cosine and sine values above.
		/// </summary>
		private const int Sqrt2 = 5793;
		private const int HalfSqrt2 = 2896;

		// Fixed point (16 bit) constants for the YCbCr to RGB conversion.
		private const int CrToR = 91881;
		private const int CbToG = -22553;
		private const int CrToG = -46802;
		private const int CbToB = 116130;

		// Position of the value 0 in the clamping table.
		private const int ClampOffset = 256;

		// Zig-zag order of the coefficients in a block.
		private static int[] zigZag = new int[]
		{
			0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5,
			12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
			35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51,
			58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63
		};

		/// <summary>
		/// Set by the frame marker. Together with interleaved it decides whether the whole image is
		/// held in planes or only one MCU row is held in mcuRows.
		/// </summary>
		private bool progressive;
		/// <summary>
		/// True when the most recent scan header lists every frame component. Only the first scan's
		/// value decides the path in AllocateBuilder.
		/// </summary>
		private bool interleaved;
		/// <summary>
		/// Pixel size of one MCU: 8 times the largest sampling factor in that direction, so at most
		/// 32.
		/// </summary>
		private int mcuWidth;
		private int mcuHeight;
		/// <summary>
		/// Image width rounded up to a whole number of MCUs. It is the row stride of every plane
		/// and the length of every MCU row buffer.
		/// </summary>
		private int paddedWidth;
		private int paddedHeight;
		/// <summary>
		/// -1 means not yet known. 0 leaves samples as decoded; any other value makes the decoder
		/// convert YCbCr to RGB, inverting the result for 4-component images.
		/// </summary>
		private int colorTransform;
		private bool jfifFound;
		private bool adobeFound;
		/// <summary>
		/// Number of MCUs between restart markers; 0 means the stream has no restart markers.
		/// </summary>
		private int restartInterval;
		private int quantTableCount;
		private int dcTableCount;
		private int acTableCount;
		/// <summary>
		/// Read cursor shared by ConnectMemory, CleanWindow and the decode paths. The component
		/// index moves fastest, then x, then y.
		/// </summary>
		private int currentComponent;
		private int currentX;
		private int currentY;
		/// <summary>
		/// Row inside the current MCU row buffer. A value of mcuHeight or more means the next MCU
		/// row must be decoded first.
		/// </summary>
		private int currentRow;
		/// <summary>
		/// MCUs still to decode before a restart marker is expected; ResetDecoder reloads it from
		/// restartInterval.
		/// </summary>
		private int restartsLeft;
		/// <summary>
		/// Restart marker the decoder expects next. It cycles from 0xD0 to 0xD7 and wraps back to
		/// 0xD0.
		/// </summary>
		private int nextRestartMarker;
		/// <summary>
		/// Number of further blocks in a progressive AC end-of-band run that carry no new
		/// coefficients, only refinement bits.
		/// </summary>
		private int endOfBandRun;
		/// <summary>
		/// Current entropy-coded byte and the count of its bits not yet consumed, read most
		/// significant bit first.
		/// </summary>
		private int bitBuffer;
		private int bitsLeft;
		private Stream input;
		private bool cmykOutput;
		private int clampTableBuilt;
		private int width;
		private int height;
		private int componentCount;
		private int orientation;
		/// <summary>
		/// Per-component frame data, filled by the frame readers in frame order.
		/// </summary>
		private MethodType[] components = new MethodType[4];
		/// <summary>
		/// Parameters of the scan currently being decoded, rewritten by ReadScanHeader.
		/// </summary>
		private CommanselneNoer scan = new CommanselneNoer();
		private short[][] quantTables = new short[4][];
		private WindowInvoker[] dcTables = new WindowInvoker[4];
		private WindowInvoker[] acTables = new WindowInvoker[4];
		/// <summary>
		/// Row buffers for each component. There are 32 per component because the sampling factors
		/// are limited to 4, which caps mcuHeight at 32.
		/// </summary>
		private int[][][] mcuRows = new int[4][][];
		/// <summary>
		/// Full-size arrays, one per component. During scans they hold coefficients; after
		/// TransformCoefficients they hold 0..255 samples.
		/// </summary>
		private int[][] planes = new int[4][];
		/// <summary>
		/// Lookup table covering inputs from -256 to 511 around ClampOffset; it clamps any of them
		/// to 0..255 with a single index.
		/// </summary>
		private int[] clampTable = new int[768];

		/// <summary>Creates an instance of the jpeg image decoder.</summary>
		/// <param name="stream">Data stream that contains the encoded image.</param>
		internal DriveProvider(Stream stream)
		{
			this.input = stream;
			// -1 lets AllocateBuilder choose a transform unless an Adobe segment sets one first.
			this.colorTransform = -1;
			this.progressive = this.interleaved = false;
			this.width = this.height = 0;
			this.orientation = 1;
			this.mcuWidth = this.mcuHeight = 0;
			this.componentCount = 0;
			this.currentComponent = 0;
			this.currentX = this.currentY = this.currentRow = 0;

			// 32 rows per component covers the largest possible mcuHeight; AllocateBuilder
			// allocates only the first mcuHeight rows.
			this.mcuRows[0] = new int[32][];
			this.mcuRows[1] = new int[32][];
			this.mcuRows[2] = new int[32][];
			this.mcuRows[3] = new int[32][];

			this.quantTables[0] = new short[64];
			this.quantTables[1] = new short[64];
			this.quantTables[2] = new short[64];
			this.quantTables[3] = new short[64];

			this.dcTables[0] = new WindowInvoker();
			this.dcTables[1] = new WindowInvoker();
			this.dcTables[2] = new WindowInvoker();
			this.dcTables[3] = new WindowInvoker();

			this.acTables[0] = new WindowInvoker();
			this.acTables[1] = new WindowInvoker();
			this.acTables[2] = new WindowInvoker();
			this.acTables[3] = new WindowInvoker();

			// Buffers start empty; AllocateBuilder allocates them once the frame size is known.
			for (int c = 0; c < 4; c++)
			{
				for (int row = 0; row < 32; row++)
				{
					this.mcuRows[c][row] = null;
				}
				this.planes[c] = null;
			}

			// The flag is an instance field that starts at 0, so every new decoder fills its own
			// table here.
			if (this.clampTableBuilt == 0)
			{
				// Build the table that clamps the values to the 0..255 range.
				for (int i = -256; i < 0; i++)
				{
					// Inputs from -256 to -1 map to 0, inputs from 0 to 255 map to themselves, and
					// inputs from 256 to 511 map to 255; for example clampTable[256 + 300] is 255.
					this.clampTable[ClampOffset + i] = 0;
				}
				for (int i = 0; i < ClampOffset; i++)
				{
					this.clampTable[ClampOffset + i] = i;
				}
				for (int i = ClampOffset; i < 512; i++)
				{
					this.clampTable[ClampOffset + i] = 255;
				}
				this.clampTableBuilt = 1;
			}
		}

		/// <summary>Width in pixels of the picture.</summary>
		internal int EnableTextFile
		{
			get { return this.width; }
		}

		/// <summary>Height in pixels of the picture.</summary>
		internal int QuoteCommand
		{
			get { return this.height; }
		}

		/// <summary>Color components used in the picture.</summary>
		internal int SplitSelection
		{
			get { return this.componentCount; }
		}

		/// <summary>Orientation of the picture as given by the Exif data.</summary>
		internal int DeployBuilder
		{
			// Stays 1 unless an APP1 segment provides an orientation tag.
			get { return this.orientation; }
		}

		/// <summary>True if an Adobe segment gave the color transform.</summary>
		internal bool OpenEmulator
		{
			get { return this.adobeFound; }
		}

		/// <summary>Decodes the image data from the jpeg stream.</summary>
		/// <param name="cmykOutput">True if the samples are written as CMYK.</param>
		/// <param name="heightOverride">Height to use instead of the encoded one, or a negative value.</param>
		/// <param name="defaultTransform">Color transform to use for 3 component images, or -1.</param>
		/// <returns>true if decoding successful</returns>
		internal bool AllocateBuilder(bool cmykOutput, int heightOverride, int defaultTransform)
		{
			// Per-frame state is cleared so each call starts from fresh header values.
			this.cmykOutput = cmykOutput;
			this.progressive = this.interleaved = false;
			this.width = this.height = 0;
			this.componentCount = 0;
			this.quantTableCount = 0;
			this.dcTableCount = 0;
			this.acTableCount = 0;
			this.jfifFound = false;
			this.adobeFound = false;
			this.restartInterval = 0;

			// Reads markers through the first start of scan. On failure the cursor is placed at
			// the end, so readers return immediately.
			if (!this.ViewGroup())
			{
				this.currentY = this.height;
				return(false);
			}

			// A non-negative override replaces the encoded height before any buffer size is
			// computed from it.
			if (heightOverride >= 0)
				this.height = heightOverride;

			// A single-component image is treated as 1x1 sampling, so its MCU is one 8x8 block
			// whatever factors the frame stated.
			if (this.componentCount == 1)
				this.components[0].managerInitialized = this.components[0].pathHeader = 1;

			// Compute the MCU dimension.
			this.mcuWidth = this.components[0].managerInitialized;
			this.mcuHeight = this.components[0].pathHeader;
			for (int c = 1; c < this.componentCount; c++)
			{
				if (this.components[c].managerInitialized > this.mcuWidth)
					this.mcuWidth = this.components[c].managerInitialized;

				if (this.components[c].pathHeader > this.mcuHeight)
					this.mcuHeight = this.components[c].pathHeader;
			}

			this.mcuWidth *= 8; // Number of pixels per mcu block.
			this.mcuHeight *= 8; // Number of pixels per mcu block.

			// The order of precedence is an Adobe value, then JFIF (convert), then the caller's
			// default, then component ids for RGB (no conversion), then conversion. Images without
			// 3 components are not converted unless Adobe said so.
			if (this.colorTransform == -1)
			{
				if (this.componentCount == 3)
				{
					if (this.jfifFound)
						this.colorTransform = 1;
					else if (defaultTransform != -1)
						this.colorTransform = defaultTransform;
					else if (this.components[0].logPosition == 82 &&
						this.components[1].logPosition == 71 &&
						this.components[2].logPosition == 66)
					{
						// Component ids 'R', 'G', 'B'.
						this.colorTransform = 0;
					}
					else
						this.colorTransform = 1;
				}
				else
					this.colorTransform = 0;
			}

			// Progressive images and images whose first scan is not interleaved need every scan
			// before any pixel is final, so the whole image is kept.
			if (this.progressive || ! this.interleaved)
			{
				// The entire picture will be made out of mcu blocks
				this.paddedWidth = (this.width + this.mcuWidth - 1)/this.mcuWidth * this.mcuWidth;
				this.paddedHeight = (this.height + this.mcuHeight - 1)/this.mcuHeight * this.mcuHeight;

				// create memory for the picture and color channels.
				for (int c = 0; c < this.componentCount; c++)
				{
					// Every plane is full resolution. Subsampled components get their samples
					// replicated later, so every plane shares one stride.
					this.planes[c] = new int[(this.paddedWidth * this.paddedHeight)];
				}

				// Each pass decodes the scan whose header was just read; ViewGroup then reads
				// ahead to the next scan and returns false at the end of the image or on error.
				do
				{
					// decode the coefficients of each scan.
					this.nextRestartMarker = 0xD0;
					this.ResetDecoder();
					this.DecodeScan();
				}
				while (this.ViewGroup());

				// dequantize, transform and convert the colors.
				this.TransformCoefficients();

				// The read cursor starts at the first sample of the first pixel.
				this.currentComponent = 0;
				this.currentX = 0;
				this.currentY = 0;
			}
			else
			{
				// Single pass; only one row of mcu blocks is kept in memory.
				this.paddedWidth = (this.width + this.mcuWidth - 1)/this.mcuWidth * this.mcuWidth;

				for (int c = 0; c < this.componentCount; c++)
				{
					for (int row = 0; row < this.mcuHeight; row++)
					{
						this.mcuRows[c][row] = new int[(this.paddedWidth)];
					}
				}

				this.currentComponent = 0;
				this.currentX = 0;
				this.currentY = 0;
				// Setting the row to mcuHeight makes the first read decode the first MCU row.
				this.currentRow = this.mcuHeight;

				this.nextRestartMarker = 0xD0;
				// Only the decoder state is reset here; entropy data is read later, when the first
				// sample is requested.
				this.ResetDecoder();
			}
			return(true);
		}

		/// <summary>Writes the decoded samples of the picture.</summary>
		/// <param name="stream">Stream that receives the samples.</param>
		/// <param name="toImageStream">True if the stream is an image stream whose strip receives RGB samples.</param>
		internal void UpdateStub(Stream stream, bool toImageStream)
		{
			int numberOfComponents = this.componentCount;

			// In image-stream mode the samples go, three bytes per pixel, into the first strip of
			// the PdfImageStream, which must already be large enough for width times height
			// pixels.
			if (toImageStream)
			{
				// CleanWindow fills one byte per component of the next pixel into this buffer.
				byte[] color = new byte[numberOfComponents];
				object target = stream;
				byte[] buffer = (target as MivaFen.Core.PdfImageStream).Strips[0];

				// CMYK samples are scaled to 0..1, converted to RGB by the graphics utility, then
				// scaled back to bytes.
				if (this.cmykOutput && this.componentCount == 4)
				{
					double r = 0;
					double g = 0;
					double b = 0;
					double[] cmykF = new double[4];
					for (int xy = 0; xy < (this.width * this.height); xy++)
					{
						this.CleanWindow(color, 0);
						cmykF[0] = color[0] / 255.0;
						cmykF[1] = color[1] / 255.0;
						cmykF[2] = color[2] / 255.0;
						cmykF[3] = color[3] / 255.0;
						MivaFen.Graphics.PdfColorUtility.ConvertCmykToRgb(cmykF, 0, ref r, ref g, ref b);

						// Adding 0.5 before the byte cast rounds to the nearest value; for example
						// r = 0.5 gives 128.
						buffer[(3 * xy)] = (byte)(r * 255.0d + 0.5);
						buffer[(3 * xy) + 1] = (byte)(g * 255.0d + 0.5);
						buffer[(3 * xy) + 2] = (byte)(b * 255.0d + 0.5);
					}
					return;
				}

				// Otherwise the first three component bytes of each pixel are copied unchanged.
				for (int xy = 0; xy < (this.width * this.height); xy++)
				{
					this.CleanWindow(color, 0);
					buffer[(3 * xy)] = color[0];
					buffer[(3 * xy) + 1] = color[1];
					buffer[(3 * xy) + 2] = color[2];
				}
				return;
			}

			// Raw mode writes one image row at a time, with the components of each pixel stored
			// next to each other.
			byte[] imageData = new byte[(numberOfComponents * this.width)];
			for (int y = 0; y < this.height; y++)
			{
				int pos = 0;
				for (int x = 0; x < this.width; x++)
				{
					// CleanWindow moves the cursor forward one pixel, so these calls walk the
					// image in raster order.
					this.CleanWindow(imageData, pos);
					pos += numberOfComponents;
				}

				stream.Write(imageData, 0, imageData.Length);
			}
		}

		/// <summary>Clears the decoder memory space for a new image.</summary>
		internal void RebuildMenu()
		{
			// Only the row arrays and planes are released; the outer mcuRows arrays stay so
			// AllocateBuilder can fill them again.
			for (int c=0; c<4; c++)
			{
				for (int row=0; row<32; row++)
				{
					this.mcuRows[c][row] = null;
				}

				this.planes[c] = null;
			}
		}

		/// <summary>Returns the next sample of the picture, or -1 at the end.</summary>
		internal int ConnectMemory()
		{
			// A cursor at or past the last row means there are no more samples; failed decodes
			// also set this state on purpose.
			if (this.currentY >= this.height)
				return(-1);

			if (this.progressive || ! this.interleaved)
			{
				// Planes use paddedWidth as the stride, so the padding columns are never returned.
				int value = this.planes[this.currentComponent][this.currentY*this.paddedWidth + this.currentX];
				// One sample is returned per call. For an RGB image the calls yield R, G, B of
				// pixel 0, then R, G, B of pixel 1, and so on.
				if (++this.currentComponent == this.componentCount)
				{
					this.currentComponent = 0;
					if (++this.currentX == this.width)
					{
						this.currentX = 0;
						this.currentY++;
					}
				}
				return(value);
			}

			if (this.currentRow >= this.mcuHeight)
			{
				// The next MCU row is decoded only when the buffered one is used up. A failure
				// ends the stream early instead of returning partial rows.
				if (! this.DecodeMcuRow())
				{
					this.currentY = this.height; // throw away the rest
					return(-1);
				}
				this.currentComponent = 0;
				this.currentX = 0;
				this.currentRow = 0;
			}

			int value2 = this.mcuRows[this.currentComponent][this.currentRow][this.currentX];
			if (++this.currentComponent == this.componentCount)
			{
				this.currentComponent = 0;
				if (++this.currentX == this.width)
				{
					this.currentX = 0;
					this.currentY++;
					// currentRow advances with currentY because each MCU row buffer holds
					// mcuHeight consecutive image rows.
					this.currentRow++;
					// After the last pixel the end-of-image marker is consumed; the result is not
					// checked.
					if (this.currentY == this.height)
						this.ReadEndOfImage();
				}
			}
			return(value2);
		}

		/// <summary>Writes the components of the next pixel to the given array.</summary>
		internal void CleanWindow(byte[] colorBytes, int pos)
		{
			// Same cursor rules as ConnectMemory, but all components of a pixel are written at
			// once, truncated to bytes.
			if (this.currentY >= this.height)
				return;

			if (this.progressive || ! this.interleaved)
			{
				for (int c=0; c<this.componentCount; c++)
				{
					colorBytes[c+pos] = (byte)(this.planes[c][this.currentY*this.paddedWidth+this.currentX]);
				}

				// Resetting the component index keeps a later ConnectMemory call aligned with the
				// first component of the next pixel.
				this.currentComponent = 0;
				if (++this.currentX == this.width)
				{
					this.currentX = 0;
					this.currentY++;
				}
				return;
			}

			// Same lazy decoding as in ConnectMemory: a new MCU row is decoded when the buffered
			// rows run out.
			if (this.currentRow >= this.mcuHeight)
			{
				if (! this.DecodeMcuRow())
				{
					this.currentY = this.height; // throw away the rest
					return;
				}
				this.currentComponent = 0;
				this.currentX = 0;
				this.currentRow = 0;
			}

			for (int c=0; c<this.componentCount; c++)
				colorBytes[c+pos] = (byte)(this.mcuRows[c][this.currentRow][this.currentX]);

			this.currentComponent = 0;
			if (++this.currentX == this.width)
			{
				this.currentX = 0;
				this.currentY++;
				this.currentRow++;
				if (this.currentY == this.height)
					this.ReadEndOfImage();
			}
		}

		/// <summary>Resets the bit reader, the restart counter and the dc predictors.</summary>
		private void ResetDecoder()
		{
			// Dropping the buffered bits matters after a restart marker, because the next entropy
			// data begins on a fresh byte.
			this.bitsLeft = 0;
			this.restartsLeft = this.restartInterval;

			// Reset the dc predictor of each component.
			for (int c = 0; c < this.componentCount; c++)
			{
				// lockMap is each component's DC predictor; the block decoders update it by
				// reference.
				this.components[c].lockMap = 0;
			}
			// A restart also ends any pending progressive end-of-band run.
			this.endOfBandRun = 0;
		}

		/// <summary>Decodes one row of minimum coded units of an interleaved baseline image.</summary>
		private bool DecodeMcuRow()
		{
			// Scratch blocks reused for every block in the row.
			int[] coefficients = new int[64];
			int[] samples = new int[64];

			// Each iteration decodes one MCU, mcuWidth pixels wide, across the full mcuHeight
			// rows.
			for (int x=0; x<this.width; x+=this.mcuWidth)
			{
				// End of the restart interval; attempt to find the reset marker.
				if ((this.restartInterval > 0) && (this.restartsLeft == 0))
				{
					if (this.ReadMarker() != this.nextRestartMarker)
						return(false);

					// Synchronize to the next reset marker.
					if (++this.nextRestartMarker == 0xD8) this.nextRestartMarker = 0xD0;

					// Reset dc offset to 0
					this.ResetDecoder();
				}

				for (int c=0; c<this.componentCount; c++)
				{
					// The pixel span of one block of this component. For example, with mcuWidth 16
					// a factor of 1 gives 16 (scaleX 2, each sample repeated twice) and a factor
					// of 2 gives 8 (scaleX 1).
					int blockWidth = this.mcuWidth/this.components[c].managerInitialized;
					int blockHeight = this.mcuHeight/this.components[c].pathHeader;
					int scaleX = blockWidth/8;
					int scaleY = blockHeight/8;

					// For each row of the MCU
					for (int yy=0; yy < this.mcuHeight; yy+=blockHeight)
					{
						// For each column of the MCU
						for (int xx=0; xx < this.mcuWidth; xx+=blockWidth)
						{
							// The DC and AC tables come from the scan header, indexed by the
							// component's frame position.
							if (!
							this.DecodeBlock(this.dcTables[this.scan.pathHeader[c]], this.acTables[this.scan.firstWindow[c]],
								ref this.components[c].lockMap, coefficients))
								return(false); // problem in decoding the block.

							// Dequantize and perform the inverse transform.
							this.InverseTransform(this.quantTables[this.components[c].firstWindow], coefficients, samples);

							// Full-resolution component: each block row is copied directly into
							// eight buffer rows.
							if (scaleX == 1 && scaleY == 1)
							{
								int bpos=0;
								for (int v=0; v<8; v++)
								{
									int[] line = this.mcuRows[c][yy+v];
									line[x+xx] = samples[bpos];
									line[x+xx+1] = samples[bpos+1];
									line[x+xx+2] = samples[bpos+2];
									line[x+xx+3] = samples[bpos+3];
									line[x+xx+4] = samples[bpos+4];
									line[x+xx+5] = samples[bpos+5];
									line[x+xx+6] = samples[bpos+6];
									line[x+xx+7] = samples[bpos+7];
									bpos += 8;
								}
							}
							else if (scaleX == 2 && scaleY == 2)
							{
								int bpos=0;
								for (int v=0; v<16;)
								{
									int[] line = this.mcuRows[c][yy+v];
									int[] lineNext = this.mcuRows[c][yy+v+1];
									line[x+xx] = lineNext[x+xx+1] = lineNext[x+xx] = line[x+xx+1] = samples[bpos];
									line[x+xx+2] = line[x+xx+3] = lineNext[x+xx+2] = lineNext[x+xx+3] = samples[bpos+1];
									line[x+xx+4] = line[x+xx+5] = lineNext[x+xx+4] = lineNext[x+xx+5] = samples[bpos+2];
									line[x+xx+6] = line[x+xx+7] = lineNext[x+xx+6] = lineNext[x+xx+7] = samples[bpos+3];
									line[x+xx+8] = line[x+xx+9] = lineNext[x+xx+8] = lineNext[x+xx+9] = samples[bpos+4];
									line[x+xx+10] = line[x+xx+11] = lineNext[x+xx+10] = lineNext[x+xx+11] = samples[bpos+5];
									line[x+xx+12] = line[x+xx+13] = lineNext[x+xx+12] = lineNext[x+xx+13] = samples[bpos+6];
									line[x+xx+14] = line[x+xx+15] = lineNext[x+xx+14] = lineNext[x+xx+15] = samples[bpos+7];
									v += 2;
									bpos += 8;
								}
							}
							else
							{
								// Otherwise repeat the block data
								int bpos=0;
								for (int v=0, rowOffset=0; v<8; v++, rowOffset+=scaleY)
								{
									for (int u=0, colOffset=0; u<8; u++, colOffset+=scaleX)
									{
										for (int ci=0; ci<scaleY; ci++)
										{
											for (int cj=0; cj<scaleX; cj++)
											{
												this.mcuRows[c][yy+rowOffset+ci][x+xx+colOffset+cj] = samples[bpos];
											}
										}
										bpos += 1;
									}
								}
							}
						}
					}
				}
				// One MCU has finished, so it counts toward the restart interval.
				this.restartsLeft--;

				// The conversion runs on this MCU's columns only after all its components are
				// decoded, because each output mixes all three inputs.
				if (this.colorTransform != 0)
				{
					// convert from YCbCr to RGB here...
					if (this.componentCount == 3)
					{
						for (int yy=0; yy < this.mcuHeight; yy++)
						{
							for (int xx=0; xx < this.mcuWidth; xx++)
							{
								int luma = this.mcuRows[0][yy][x+xx];
								int cb = this.mcuRows[1][yy][x+xx] - 128;
								int cr = this.mcuRows[2][yy][x+xx] - 128;
								// For example, luma 100 and cr 10 give (6553600 + 918810 + 32768)
								// >> 16 = 114, close to 100 + 1.402 * 10.
								int R = ((luma << 16) + CrToR * cr + 32768) >> 16;
								this.mcuRows[0][yy][x+xx] = this.clampTable[ClampOffset + R];

								int G = ((luma << 16) + CbToG * cb + CrToG * cr + 32768) >> 16;
								this.mcuRows[1][yy][x+xx] = this.clampTable[ClampOffset + G];

								int B = ((luma << 16) + CbToB * cb + 32768) >> 16;
								this.mcuRows[2][yy][x+xx] = this.clampTable[ClampOffset + B];
							}
						}
					}
					else if (this.componentCount == 4)
					{
						// images generated by adobe software are in inverted format.
						for (int yy=0; yy < this.mcuHeight; yy++)
						{
							for (int xx=0; xx < this.mcuWidth; xx++)
							{
								int luma = this.mcuRows[0][yy][x+xx];
								int cb = this.mcuRows[1][yy][x+xx] - 128;
								int cr = this.mcuRows[2][yy][x+xx] - 128;
								int R = ((luma << 16) + CrToR * cr + 32768) >> 16;
								this.mcuRows[0][yy][x+xx] = (255 - this.clampTable[ClampOffset + R]);

								int G = ((luma << 16) + CbToG * cb + CrToG * cr + 32768) >> 16;
								this.mcuRows[1][yy][x+xx] = (255 - this.clampTable[ClampOffset + G]);

								int B = ((luma << 16) + CbToB * cb + 32768) >> 16;
								this.mcuRows[2][yy][x+xx] = (255 - this.clampTable[ClampOffset + B]);
							}
						}
					}
				}
			}

			return(true);
		}

		/// <summary>Decodes the coefficients of one scan into the component planes.</summary>
		private void DecodeScan()
		{
			// The full-plane path stores each block's coefficients in its plane and reloads them,
			// so later progressive scans can add to them.
			int[] coefficients = new int[64];
			int c, scanWidth, scanHeight;
			// A one-component scan is not interleaved. Its unit is a single block of that
			// component, spanning mcuWidth divided by its factor.
			if (this.scan.managerInitialized == 1)
			{
				// If only one component is encoded in the scan,
				// use it to determine the size of the units.
				c = 0;
				for (; c < this.componentCount; c++)
				{
					if (this.scan.logPosition[c])
						break;
				}

				// For example, a component with factor 1 in a 16-pixel MCU steps 16 pixels per
				// block; with factor 2 it steps 8.
				scanWidth = this.mcuWidth/this.components[c].managerInitialized;
				scanHeight = this.mcuHeight/this.components[c].pathHeader;
			}
			else
			{
				// An interleaved scan steps one MCU at a time.
				scanWidth = this.mcuWidth;
				scanHeight = this.mcuHeight;
			}

			// Units are started while their top-left corner lies inside the image. The padding
			// added in AllocateBuilder gives the last partial unit room.
			for (int y=0; y < this.height; y+=scanHeight)
			{
				for (int x=0; x < this.width; x+=scanWidth)
				{
					// The restart check here is per scan unit, matching how the encoder counts the
					// interval.
					if ((this.restartInterval > 0) && (this.restartsLeft == 0))
					{
						// End of the restart interval; attempt to find the reset marker.
						if (this.ReadMarker() != this.nextRestartMarker)
							return;

						// Synchronize to the next reset marker.
						if (++this.nextRestartMarker == 0xD8) this.nextRestartMarker = 0xD0;

						// Reset dc offset to 0
						this.ResetDecoder();
					}

					// Only components flagged in the current scan header are decoded.
					for (c=0; c < this.componentCount; c++)
					{
						if (this.scan.logPosition[c])
						{
							int blockWidth = this.mcuWidth/this.components[c].managerInitialized;
							int blockHeight = this.mcuHeight/this.components[c].pathHeader;
							// Coefficients of a block occupy 8 consecutive columns on every
							// scaleY-th row starting at the block's corner. TransformCoefficients
							// reads the same layout before writing samples over it.
							int scaleY = blockHeight/8;

							for (int yy=0; yy < scanHeight; yy+=blockHeight)
							{
								for (int xx=0; xx < scanWidth; xx+=blockWidth)
								{
									int[] plane = this.planes[c];
									int pos = (y+yy)*this.paddedWidth + (x+xx);

									for (int i=0, line=0; i < 8; i++, line+=8)
									{
										coefficients[line] = plane[pos];
										coefficients[line+1] = plane[pos+1];
										coefficients[line+2] = plane[pos+2];
										coefficients[line+3] = plane[pos+3];
										coefficients[line+4] = plane[pos+4];
										coefficients[line+5] = plane[pos+5];
										coefficients[line+6] = plane[pos+6];
										coefficients[line+7] = plane[pos+7];
										pos += this.paddedWidth * scaleY;
									}

									// Progressive scans refine coefficients that are already
									// stored; baseline blocks are decoded in full.
									if (this.progressive)
									{
										if (!
											this.DecodeProgressiveBlock(this.dcTables[this.scan.pathHeader[c]],
											this.acTables[this.scan.firstWindow[c]], ref this.components[c].lockMap, coefficients))
											return;
									}
									else if (!
										this.DecodeBlock(this.dcTables[this.scan.pathHeader[c]],
										this.acTables[this.scan.firstWindow[c]], ref this.components[c].lockMap, coefficients))
										return;

									// The updated coefficients go back to the same 8x8 layout they
									// were read from.
									plane = this.planes[c];
									pos = (y+yy)*this.paddedWidth + (x+xx);
									for (int i=0, line=0; i < 8; i++, line+=8)
									{
										plane[pos] = coefficients[line];
										plane[pos+1] = coefficients[line+1];
										plane[pos+2] = coefficients[line+2];
										plane[pos+3] = coefficients[line+3];
										plane[pos+4] = coefficients[line+4];
										plane[pos+5] = coefficients[line+5];
										plane[pos+6] = coefficients[line+6];
										plane[pos+7] = coefficients[line+7];
										pos += this.paddedWidth * scaleY;
									}
								}
							}
						}
					}
					// One unit finished, so it counts toward the restart interval.
					this.restartsLeft--;
				}
			}
		}

		/// <summary>Decodes the huffman coded coefficients of a baseline block.</summary>
		private bool DecodeBlock(WindowInvoker dcTable, WindowInvoker acTable, 
			ref int predictor, int[] coefficients)
		{
			// Decoding the DC coefficient.
			// -The first 'n' bits of the stream represents DC coefficient.
			// -n corresponds to the value of huffman coded value.
			int t = this.DecodeHuffman(dcTable);
			if (t == 9999) 
				return(false);

			int diff;
			// A size of 0 means the difference is zero and no extra bits follow.
			if (t > 0)
			{
				diff = this.ReceiveExtend(t);
				if (diff == 9999) 
					return(false);
			}
			else
				diff = 0;

			// Reset the AC coefficients to 0, as zero runs are not stored.
			coefficients[0] = predictor = predictor + diff;

			// AC coefficients start at zero because runs of zeros are skipped in the stream.
			for (int i = 1; i < 64; i++)
			{
				coefficients[i] = 0;
			}

			// AC Coefficient decoding.
			// The huffman decoded value 0xrs:
			//  r is the number of consecutive '0's,
			//  s is number of bits that represent the ac coefficient.
			for (int i = 1; i < 64; )
			{
				int run = 0;
				// Codes for 16-zero runs are absorbed first, with their zeros added to run.
				int rs = this.GenerateIconLoop(acTable, ref run);
				if (rs == 9999)
					return(false); // An error, could not find the value.

				// A value of 0 is the end-of-block code.
				if (rs == 0)	// only zeros to the end of the block.
					break;

				// The high nibble gives further zeros before the coefficient.
				run += (rs >> 4) & 0x0F;

				t = (rs & 0x0F);
				diff = this.ReceiveExtend(t);
				if (diff == 9999) 
					return(false);

				// For example, i = 1 with a run of 2 gives i = 3, so the value goes to zigZag[3] =
				// 8 and i becomes 4.
				i += run;
				// Positions past 63 are not stored, so a run that overflows the block writes
				// nothing.
				if (i < 64)
				{
					int index = DriveProvider.zigZag[i++];
					coefficients[index] = diff;
				}
			}
			return(true);
		}

		/// <summary>Reads an ac code, skipping up to three runs of 16 zeros.</summary>
		private int GenerateIconLoop(WindowInvoker acTable, ref int run)
		{
			// 0xF0 stands for 16 zero coefficients. Up to three of them are collected, giving a
			// run of 16, 32 or 48. For example, two such codes followed by 0x23 return 0x23 with
			// run 32, and DecodeBlock adds 2 to reach 34.
			int rs = this.DecodeHuffman(acTable);
			for (; rs == 0xF0 && (run < 48); run += 16, rs = this.DecodeHuffman(acTable)) {}
			return(rs);
		}

		/// <summary>Decodes the coefficients of a block in a progressive scan.</summary>
		private bool DecodeProgressiveBlock(WindowInvoker dcTable, WindowInvoker acTable,
			ref int predictor, int[] coefficients)
		{
			// k starts at the scan's first spectral index, lockMap on the scan.
			int k = this.scan.lockMap;
			int t, diff, bit;

			if (k == 0)
			{
				// nextPath is the high bit position of successive approximation; 0 marks the first
				// pass for these coefficients.
				if (this.scan.nextPath == 0)
				{
					// First scan of the DC coefficient.
					t = this.DecodeHuffman(dcTable);
					if (t == 9999) 
						return(false);

					if (t > 0)
					{
						diff = this.ReceiveExtend(t);
						if (diff == 9999) 
							return(false);
					}
					else
						diff = 0;

					// The new DC value is shifted left by the point transform addressInstance and
					// added to the stored coefficient, which is zero on a first pass.
					coefficients[0] += (predictor = predictor + diff) << this.scan.addressInstance;
				}
				else
				{
					// Refinement of the DC coefficient.
					bit = this.ReadBit();
					if (bit == -1) 
						return(false);

					coefficients[0] += bit << this.scan.addressInstance;
				}
				// Moves past the DC index, so a scan that also covers AC values continues at 1.
				k++;
			}

			// in some images the data resides in the dc scan only.
			if (this.scan.generatorDisposed == 0)
				return(true);

			// Inside an end-of-band run this block has no new coefficients; only nonzero ones in
			// the band get a correction bit.
			if (this.endOfBandRun > 0)
			{
				// Inside an end of band run; only the nonzero coefficients are refined.
				while (k <= this.scan.generatorDisposed)
				{
					int index = DriveProvider.zigZag[k++];
					if (coefficients[index] != 0)
					{
						bit = this.ReadBit();
						if (bit == -1) 
							return(false);
						if (bit != 0)
							coefficients[index] += 1 << this.scan.addressInstance;
					}
				}

				// One block of the run has been used up.
				this.endOfBandRun--;
				return(true);
			}

			while (k <= this.scan.generatorDisposed)
			{
				int rs = this.DecodeHuffman(acTable);
				if (rs == 9999) 
					return(false);

				// 0xF0 skips 16 coefficients that are still zero. Nonzero ones passed on the way
				// take a refinement bit and do not count toward the 16.
				if (rs == 0xF0)
				{
					// Run of 16 zero coefficients.
					for (int i=0; i<16; )
					{
						// The modulo keeps the table index between 0 and 63.
						int index = DriveProvider.zigZag[k++ % DriveProvider.zigZag.Length];
						if (coefficients[index] == 0)
						{
							i++;
						}
						else
						{
							bit = this.ReadBit();
							if (bit == -1) 
								return(false);
							if (bit != 0)
								coefficients[index] += 1 << this.scan.addressInstance;
						}
					}
				}
				else if ((rs & 0x0F) == 0)
				{
					// End of band run.
					int bits = rs >> 4;
					this.endOfBandRun = 0;
					for (int i=0; i<bits; i++)
					{
						bit = this.ReadBit();
						if (bit == -1) 
							return(false);
						this.endOfBandRun = (this.endOfBandRun << 1) | bit;
					}

					this.endOfBandRun += 1 << bits;

					// The rest of this block's band is refined before the run moves on to later
					// blocks.
					while (k <= this.scan.generatorDisposed)
					{
						int index = DriveProvider.zigZag[k++];
						if (coefficients[index] != 0)
						{
							bit = this.ReadBit();
							if (bit == -1) 
								return(false);
							if (bit != 0)
								coefficients[index] += 1 << this.scan.addressInstance;
						}
					}

					// This block is counted, so 4 blocks remain in the example.
					this.endOfBandRun--;
					break;
				}
				else
				{
					// Run of zeros followed by a new coefficient; the nonzero
					// coefficients met on the way are refined.
					int run = (rs >> 4) & 0x0F;
					t = rs & 0x0F;

					diff = this.ReceiveExtend(t);
					if (diff == 9999) 
						return(false);

					int current;
					int i = 0;
					do
					{
						current = DriveProvider.zigZag[k++ % DriveProvider.zigZag.Length];
						while (coefficients[current] != 0)
						{
							bit = this.ReadBit();
							if (bit == -1) 
								return(false);
							if (bit != 0)
								coefficients[current] += 1 << this.scan.addressInstance;

							current = DriveProvider.zigZag[k++ % DriveProvider.zigZag.Length];
						}
						i++;
					}
					while (i <= run);
					// The new value is stored shifted left by the point transform, so later
					// refinement bits fill the lower positions.
					coefficients[current] = diff << this.scan.addressInstance;
				}
			}
			return(true);
		}

		/// <summary>Dequantizes, transforms and color converts the coefficients of all planes.</summary>
		private void TransformCoefficients()
		{
			// Scratch blocks reused for every block of the image.
			int[] coefficients = new int[64];
			int[] samples = new int[64];

			// The whole padded area is processed in MCUs, matching the layout DecodeScan used.
			for (int y=0; y < this.paddedHeight; y+=this.mcuHeight)
			{
				for (int x=0; x < this.paddedWidth; x+=this.mcuWidth)
				{
					for (int c=0; c<this.componentCount; c++)
					{
						// Each component uses its own quantization table and its own replication
						// factors.
						short[] quant = this.quantTables[this.components[c].firstWindow];
						int blockWidth = this.mcuWidth/this.components[c].managerInitialized;
						int blockHeight = this.mcuHeight/this.components[c].pathHeader;
						int scaleX = blockWidth/8;
						int scaleY = blockHeight/8;

						for (int yy=0; yy < this.mcuHeight; yy+=blockHeight)
						{
							for (int xx=0; xx < this.mcuWidth; xx+=blockWidth)
							{
								int[] plane = this.planes[c];
								int pos = (y+yy)*this.paddedWidth + (x+xx);

								// Reads the coefficient layout written by DecodeScan: 8 columns on
								// every scaleY-th row.
								for (int i=0, line=0; i < 8; i++, line+=8)
								{
									coefficients[line] = plane[pos];
									coefficients[line+1] = plane[pos+1];
									coefficients[line+2] = plane[pos+2];
									coefficients[line+3] = plane[pos+3];
									coefficients[line+4] = plane[pos+4];
									coefficients[line+5] = plane[pos+5];
									coefficients[line+6] = plane[pos+6];
									coefficients[line+7] = plane[pos+7];
									pos += this.paddedWidth * scaleY;
								}

								this.InverseTransform(quant, coefficients, samples);

								plane = this.planes[c];
								pos = (y+yy)*this.paddedWidth + (x+xx);
								// The samples are already 0..255 from the clamp table; the mask
								// keeps each value to one byte.
								if (scaleX == 1 && scaleY == 1)
								{
									int current=0;
									for (int i=0; i < 8; i++)
									{
										plane[pos]= (samples[current] & 0xff);
										plane[pos+1]= (samples[current+1] & 0xff);
										plane[pos+2]= (samples[current+2] & 0xff);
										plane[pos+3]= (samples[current+3] & 0xff);
										plane[pos+4]= (samples[current+4] & 0xff);
										plane[pos+5]= (samples[current+5] & 0xff);
										plane[pos+6]= (samples[current+6] & 0xff);
										plane[pos+7]= (samples[current+7] & 0xff);
										pos += this.paddedWidth;
										current += 8;
									}
								}
								else if (scaleX == 2 && scaleY == 2)
								{
									// given points at the row below pos, so each sample is written
									// into a 2x2 square.
									int given = pos + this.paddedWidth;
									int current=0;
									for (int i=0; i < 16; i+=2)
									{
										plane[pos] = plane[pos + 1] = plane[given] = plane[given + 1] = (samples[current] & 0xff);
										plane[(pos + 2)] = plane[(pos + 3)] = plane[(given + 2)] = plane[(given + 3)] = (samples[(current + 1)] & 0xff);
										plane[(pos + 4)] = plane[(pos + 5)] = plane[(given + 4)] = plane[(given + 5)] = (samples[(current + 2)] & 0xff);
										plane[(pos + 6)] = plane[(pos + 7)] = plane[(given + 6)] = plane[(given + 7)] = (samples[(current + 3)] & 0xff);
										plane[(pos + 8)] = plane[(pos + 9)] = plane[(given + 8)] = plane[(given + 9)] = (samples[(current + 4)] & 0xff);
										plane[(pos + 10)] = plane[(pos + 11)] = plane[(given + 10)] = plane[(given + 11)] = (samples[(current + 5)] & 0xff);
										plane[(pos + 12)] = plane[(pos + 13)] = plane[(given + 12)] = plane[(given + 13)] = (samples[(current + 6)] & 0xff);
										plane[(pos + 14)] = plane[(pos + 15)] = plane[(given + 14)] = plane[(given + 15)] = (samples[(current + 7)] & 0xff);
										pos += this.paddedWidth*2;
										given += this.paddedWidth*2;
										current += 8;
									}
								}
								else
								{
									// Otherwise repeat the block data
									int current=0;
									for (int i=0; i < 8; i++)
									{
										int posi = 0;
										for (int j=0; j < 8; j++)
										{
											int pose = pos + posi;
											for (int l=0; l<scaleY; l++)
											{
												for (int k=0; k<scaleX; k++)
												{
													plane[pose + k] = (samples[current] & 0xff);
												}
												pose += this.paddedWidth;
											}
											current++;
											posi += scaleX;
										}
										pos += this.paddedWidth*scaleY;
									}
								}
							}
						}
					}

					// Conversion runs only after every component of this MCU has been transformed,
					// because each output pixel needs all three inputs.
					if (this.colorTransform != 0)
					{
						if (this.componentCount == 3)
						{
							for (int yy=0; yy < this.mcuHeight; yy++)
							{
								// The three planes share one index per pixel, and the conversion
								// writes back into them in place.
								int[] destA = this.planes[0];
								int pos1 = (y+yy)*this.paddedWidth + x;
								int[] destB = this.planes[1];
								int pos2 = (y+yy)*this.paddedWidth + x;
								int[] destC = this.planes[2];
								int pos3 = (y+yy)*this.paddedWidth + x;

								for (int xx=0; xx < this.mcuWidth; xx++)
								{
									int luma = destA[pos1];
									int cb = destB[pos2] - 128;
									int cr = destC[pos3] - 128;
									int R = ((luma << 16) + CrToR * cr + 32768) >> 16;
									destA[pos1++] = this.clampTable[ClampOffset + R];

									int G = ((luma << 16) + CbToG * cb + CrToG * cr + 32768) >> 16;
									destB[pos2++] = this.clampTable[ClampOffset + G];

									int B = ((luma << 16) + CbToB * cb + 32768) >> 16;
									destC[pos3++] = this.clampTable[ClampOffset + B];
								}
							}
						}
						else if (this.componentCount == 4)
						{
							// images generated by adobe software are in inverted format.
							for (int yy=0; yy < this.mcuHeight; yy++)
							{
								int[] destA = this.planes[0];
								int pos1 = (y+yy)*this.paddedWidth + x;
								int[] destB = this.planes[1];
								int pos2 = (y+yy)*this.paddedWidth + x;
								int[] destC = this.planes[2];
								int pos3 = (y+yy)*this.paddedWidth + x;

								for (int xx=0; xx < this.mcuWidth; xx++)
								{
									int luma = destA[pos1];
									int cb = destB[pos2] - 128;
									int cr = destC[pos3] - 128;
									int R = ((luma << 16) + CrToR * cr + 32768) >> 16;
									destA[pos1++] = (255 - this.clampTable[ClampOffset + R]);

									int G = ((luma << 16) + CbToG * cb + CrToG * cr + 32768) >> 16;
									destB[pos2++] = (255 - this.clampTable[ClampOffset + G]);

									int B = ((luma << 16) + CbToB * cb + 32768) >> 16;
									destC[pos3++] = (255 - this.clampTable[ClampOffset + B]);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>Dequantizes and performs the inverse discrete cosine transform on a block.</summary>
		private void InverseTransform(short[] quantum, int[] coefficients, int[] samples)
		{
			// In-place row and column passes in fixed point, each a 1-D inverse DCT built from
			// butterflies and rotations.
			int m0, m1, m2, m3, m4, m5;
			int p, n, m;

			// De-quantization
			for (int i = 0; i < 64; i++)
				coefficients[i] *= quantum[i];

			// Transform of the rows.
			for (int i = 0; i < 64; i += 8)
			{
				// If every AC value in the row is zero, the whole row equals one scaled DC value
				// and the butterflies are skipped.
				if ((coefficients[i + 1] | coefficients[i + 2] | coefficients[i + 3] | coefficients[i + 4] |
					coefficients[i + 5] | coefficients[i + 6] | coefficients[i + 7]) == 0 )
				{
					// Only the DC value is present.
					int value = (Sqrt2 * coefficients[i] + 0x200) >> 10;
					coefficients[i]     = value;
					coefficients[i + 1] = value;
					coefficients[i + 2] = value;
					coefficients[i + 3] = value;
					coefficients[i + 4] = value;
					coefficients[i + 5] = value;
					coefficients[i + 6] = value;
					coefficients[i + 7] = value;
				}
				else
				{
					// Shifting by 8 instead of 12 leaves the row results 16 times larger, which
					// keeps fractional bits for the column pass. The two halving butterflies below
					// bring both branches to the same overall scale.
					p = (Sqrt2 * coefficients[i    ] + 128) >> 8;
					n = (Sqrt2 * coefficients[i + 4] + 128) >> 8;
					m0 = coefficients[i + 2];
					m1 = coefficients[i + 6];
					m2 = (HalfSqrt2 * (coefficients[i + 1] - coefficients[i + 7]) + 128) >> 8;
					m3 = (HalfSqrt2 * (coefficients[i + 1] + coefficients[i + 7]) + 128) >> 8;
					// Shifting by 4 gives the odd inputs the same factor of 16 that the >> 8
					// shifts give the other inputs.
					m4 = (coefficients[i + 3] << 4);
					m5 = (coefficients[i + 5] << 4);

					// First butterfly stage. Each (a + b + 1) >> 1 halves with rounding, to keep
					// the values in range.
					m = (p - n + 1) >> 1;
					p = (p + n + 1) >> 1;
					n = m;
					// Rotates inputs 2 and 6 by the 12-bit factors Cos2 and Cos6; the >> 8 keeps
					// the factor-16 scale.
					m = (m0 * Cos2 + m1 * Cos6 + 128) >> 8;
					m0 = (m0 * Cos6 - m1 * Cos2 + 128) >> 8;
					m1 = m;
					m = (m2 - m5 + 1) >> 1;
					m2 = (m2 + m5 + 1) >> 1;
					m5 = m;
					m = (m3 + m4 + 1) >> 1;
					m4 = (m3 - m4 + 1) >> 1;
					m3 = m;

					m = (p - m1 + 1) >> 1;
					p = (p + m1 + 1) >> 1;
					m1 = m;
					m = (n - m0 + 1) >> 1;
					n = (n + m0 + 1) >> 1;
					m0 = m;
					// Final rotations of the odd part use 12-bit rounding.
					m = (m2 * Sin3 + m3 * Cos3 + 2048) >> 12;
					m2 = (m2 * Cos3 - m3 * Sin3 + 2048) >> 12;
					m3 = m;
					m = (m4 * Sin1 + m5 * Cos1 + 2048) >> 12;
					m4 = (m4 * Cos1 - m5 * Sin1 + 2048) >> 12;
					m5 = m;

					// Outputs pair the even and odd halves as sums and differences.
					coefficients[i]     = p + m3;
					coefficients[i + 7] = p - m3;
					coefficients[i + 1] = n + m5;
					coefficients[i + 6] = n - m5;
					coefficients[i + 2] = m0 + m4;
					coefficients[i + 5] = m0 - m4;
					coefficients[i + 3] = m1 + m2;
					coefficients[i + 4] = m1 - m2;
				}
			}

			// Transform of the columns.
			for (int i = 0; i < 8; i++)
			{
				if ((coefficients[i + 8] | coefficients[i + 16] | coefficients[i + 24] | coefficients[i + 32] |
					coefficients[i + 40] | coefficients[i + 48] | coefficients[i + 56]) == 0)
				{
					// Continuing the example, a column of 362 gives (5793 * 362 + 8192) >> 14 =
					// 128.
					int value = (Sqrt2 * coefficients[i] + 0x2000) >> 14;
					coefficients[i] = value;
					coefficients[i + 8] = value;
					coefficients[i + 16] = value;
					coefficients[i + 24] = value;
					coefficients[i + 32] = value;
					coefficients[i + 40] = value;
					coefficients[i + 48] = value;
					coefficients[i + 56] = value;
				}
				else
				{
					// Here the shifts are by 12, because the row pass already carries the extra
					// factor of 16.
					p = (Sqrt2 * coefficients[i] + 2048) >> 12;
					n = (Sqrt2 * coefficients[i + 32] + 2048) >> 12;
					m0 = coefficients[i + 16];
					m1 = coefficients[i + 48];
					m2 = (HalfSqrt2 * (coefficients[i + 8] - coefficients[i + 56]) + 2048) >> 12;
					m3 = (HalfSqrt2 * (coefficients[i + 8] + coefficients[i + 56]) + 2048) >> 12;
					m4 = coefficients[i + 24];
					m5 = coefficients[i + 40];

					m = (p - n + 1) >> 1;
					p = (p + n + 1) >> 1;
					n = m;
					m = (m0 * Cos2 + m1 * Cos6 + 2048) >> 12;
					m0 = (m0 * Cos6 - m1 * Cos2 + 2048) >> 12;
					m1 = m;
					m = (m2 - m5 + 1) >> 1;
					m2 = (m2 + m5 + 1) >> 1;
					m5 = m;
					m = (m3 + m4 + 1) >> 1;
					m4 = (m3 - m4 + 1) >> 1;
					m3 = m;

					m = (p - m1 + 1) >> 1;
					p = (p + m1 + 1) >> 1;
					m1 = m;
					m = (n - m0 + 1) >> 1;
					n = (n + m0 + 1) >> 1;
					m0 = m;
					m = (m2 * Sin3 + m3 * Cos3 + 2048) >> 12;
					m2 = (m2 * Cos3 - m3 * Sin3 + 2048) >> 12;
					m3 = m;
					m = (m4 * Sin1 + m5 * Cos1 + 2048) >> 12;
					m4 = (m4 * Cos1 - m5 * Sin1 + 2048) >> 12;
					m5 = m;

					coefficients[i]      = p + m3;
					coefficients[i + 56] = p - m3;
					coefficients[i + 8]  = n + m5;
					coefficients[i + 48] = n - m5;
					coefficients[i + 16] = m0 + m4;
					coefficients[i + 40] = m0 - m4;
					coefficients[i + 24] = m1 + m2;
					coefficients[i + 32] = m1 - m2;
				}
			}

			// The rounding shift by 4 removes the factor of 16, then 128 is added as the level
			// shift. In the example, (128 + 8) >> 4 = 8 gives sample 136.
			for (int i = 0; i < 64; i++)
			{
				// re-center to the 0..255 range and clip through the clamping table.
				int value = ClampOffset + 128 + ((coefficients[i] + 8) >> 4);

				// Only indices inside the 768-entry table are looked up, which means raw results
				// from -384 to 383.
				if (value >= 0 && value < this.clampTable.Length)
					samples[i] = this.clampTable[value];
			}
		}

		/// <summary>Decodes a huffman coded value from the stream.</summary>
		/// <returns>The decoded huffman value on success. On failure returns 9999.</returns>
		private int DecodeHuffman(WindowInvoker table)
		{
			// Canonical decoding: bits are added to code one at a time until code falls inside the
			// range of codes with that length.
			short code = 0;
			int length = 0;

			do
			{
				int bit;
				if ((bit = this.ReadBit()) == -1) return(9999);
				code = (short)((code << 1) + bit);
				length++;

				// managerInitialized holds the first code of each length and pathHeader the number
				// of codes. For example, with two 2-bit codes starting at 0, the bits 0 then 1
				// give code 1, which lies in range at length 2.
				if (code - table.managerInitialized[length] < table.pathHeader[length])
				{
					code -= table.managerInitialized[length];
					// logPosition gives the index of the first symbol of this length, so the
					// offset inside the range selects the symbol in firstWindow.
					return(table.firstWindow[table.logPosition[length] + code]);
				}
			}
			while (length < 16);

			// No code matched within 16 bits. 9999 is the shared failure value that every caller
			// checks.
			return(9999);
		}

		/// <summary>Reads the given number of bits and converts them to a signed value.</summary>
		/// <returns>The signed value, or 9999 on failure</returns>
		private int ReceiveExtend(int count)
		{
			// Bits are read most significant first.
			int value = 0;
			for (int i = 0; i < count; i++)
			{
				int bit;
				if ((bit = this.ReadBit()) == -1) return(9999);
				value = (value << 1) + bit;
			}

			// Values below half of the range are negative.
			if (value < (1 << (count - 1)))
				value -= (1 << count) - 1;

			return(value);
		}

		/// <summary>Reads one bit of the entropy coded data.</summary>
		/// <returns>The bit or -1 on failure</returns>
		private int ReadBit()
		{
			// A new byte is fetched only when the previous one is used up, and ResetDecoder forces
			// the same after a restart.
			if (this.bitsLeft == 0)
			{
				// Read a byte from the stream.
				int data;
				if ((data = this.ReadByte()) == -1) 
					return(-1);
				else if (data == 0xFF)
				{
					int value;
					do
					{
						value = this.ReadByte();
					}
					while (value == 0xFF);

					if (value != 0)
						return(-1);
				}

				this.bitBuffer = data;
				this.bitsLeft = 0x08;
			}

			// Takes the highest unread bit of the buffered byte.
			int bit = (this.bitBuffer >> (this.bitsLeft-1)) & 0x01;
			this.bitsLeft--;
			return(bit);
		}

		/// <summary>Reads the markers of the stream up to the start of the next scan.</summary>
		/// <returns>false at the end of the image or on error</returns>
		internal bool ViewGroup()
		{
			// Handles segments in stream order until a start of scan is read. Tables and frame
			// data from earlier segments stay in the fields.
			int marker = 0;
			bool found = false;

			while (!found)
			{
				marker = this.ReadMarker();
				switch (marker)
				{
					case 0xC0: // SOF0 or SOF1, baseline huffman coded
					case 0xC1:
						if (!this.ReadBaselineFrame()) return(false);
						break;
					case 0xC2: // SOF2, progressive huffman coded
						if (!this.ReadProgressiveFrame()) return(false);
						break;
					case 0xC4: // DHT, define huffman tables
						if (!this.ReadHuffmanTables()) return(false);
						break;
					case -1: // unexpected end of stream.
						return(false);
					case 0xD8: // SOI, start of image
						break;
					case 0xD9: // EOI, end of image
						return(false);
					case 0xDA: // SOS, start of scan
						if (!this.ReadScanHeader()) return(false);
						found = true;
						break;
					case 0xDB: // DQT, define quantization tables
						if (!this.ReadQuantizationTables()) return(false);
						break;
					case 0xDD: // DRI, restart interval
						if (!this.ReadRestartInterval()) return(false);
						break;
					case 0xE0: // APP0, JFIF
						if (!this.ReadJfifSegment()) return(false);
						break;
					case 0xE1: // APP1, Exif orientation
						// The Exif reader returns nothing; it consumes its segment and keeps
						// orientation at 1 when parsing fails.
						this.ReadExifSegment();
						break;
					case 0xEE: // APP14, Adobe color transform
						if (!this.ReadAdobeSegment()) return(false);
						break;
					default:
						// Other application segments are skipped,
						// other markers are not supported.
						if (marker >= 0xE0)
						{
							// The segment length includes its own two bytes, so only the rest is
							// skipped.
							int len = this.ReadUInt16() - 2;
							for (int i=0; i<len; i++)
							{
								this.ReadByte();
							}
						}
						else
							return(false);
						break;
				}
			}
			return(true);
		}

		/// <summary>Reads the start of frame of a baseline image.</summary>
		private bool ReadBaselineFrame()
		{
			// length of the segment
			this.ReadUInt16();

			// Bits per sample.
			int precision = this.ReadByte();

			// Record the height of the image
			this.height = this.ReadUInt16();

			// Record the width of the image
			this.width = this.ReadUInt16();

			// Components are limited to 1 through 4, the size of the component, table and buffer
			// arrays.
			this.componentCount = this.ReadByte();
			if (this.componentCount <= 0 || this.componentCount > 4)
			{
				this.componentCount = 0;
				return(false); // not supported number of components.
			}

			if (precision != 0x08)
				return(false); // Not supported precision. only 8 bits per sample

			for (int c=0; c<this.componentCount; c++)
			{
				this.components[c] = new MethodType();
				// The component id read here is matched later by ReadScanHeader and by the RGB id
				// check.
				this.components[c].logPosition = this.ReadByte();

				int value = this.ReadByte();
				// The high nibble is the horizontal sampling factor (managerInitialized), the low
				// nibble the vertical factor (pathHeader); the next byte is the quantization table
				// index (firstWindow).
				this.components[c].managerInitialized = (value >> 4) & 0x0F;
				this.components[c].pathHeader = (value & 0x0F);
				this.components[c].firstWindow = this.ReadByte();

				if (!this.IsValidFrameComponent(this.components[c]))
					return(false);
			}

			this.progressive = false;
			return(true);
		}

		/// <summary>Reads the start of frame of a progressive image.</summary>
		private bool ReadProgressiveFrame()
		{
			// length of the segment
			this.ReadUInt16();

			// Bits per sample.
			int precision = this.ReadByte();

			// Record the height of the image
			this.height = this.ReadUInt16(); 

			// Record the width of the image
			this.width = this.ReadUInt16(); 

			this.componentCount = this.ReadByte();
			if (this.componentCount <= 0 || this.componentCount > 4)
			{
				this.componentCount = 0;
				return(false); // not supported number of components.
			}

			if (precision != 0x08)
				return(false); // Not supported precision. only 8 bits per sample

			for (int c = 0; c < this.componentCount; c++)
			{
				this.components[c] = new MethodType();
				this.components[c].logPosition = this.ReadByte();

				int value = this.ReadByte();
				this.components[c].managerInitialized = (value >> 4) & 0x0F;
				this.components[c].pathHeader = (value & 0x0F);
				this.components[c].firstWindow = this.ReadByte();

				if (!this.IsValidFrameComponent(this.components[c]))
					return(false);
			}

			// Same layout as the baseline frame; only this flag differs.
			this.progressive = true;
			return(true);
		}

		/// <summary>Checks the sampling factors (1..4) and the quantization table index of a frame component.</summary>
		private bool IsValidFrameComponent(MethodType component)
		{
			// Factors of 1 to 4 keep mcuWidth and mcuHeight at 32 or less, within the 32 row
			// buffers. An index below 4 keeps the table lookup inside quantTables.
			return (component.managerInitialized >= 1 && component.managerInitialized <= 4 &&
				component.pathHeader >= 1 && component.pathHeader <= 4 &&
				component.firstWindow >= 0 && component.firstWindow < 4);
		}

		/// <summary>Starts a scan</summary>
		private bool ReadScanHeader()
		{
			// The length field counts itself, so 2 is subtracted.
			int length = this.ReadUInt16() - 2;

			// The number of components in this scan, which may not exceed the frame's count.
			this.scan.managerInitialized = this.ReadByte();

			if (this.scan.managerInitialized <= 0 || this.scan.managerInitialized > 4 ||
				this.scan.managerInitialized > this.componentCount)
			{
				this.scan.managerInitialized = 0;
				return(false); // not supported number of components.
			}

			length--;
			// Components * (component id + huffman table indexes) + 3 scan parameters.
			if (length != (2*this.scan.managerInitialized+3))
				return(false);

			this.interleaved = (this.scan.managerInitialized == this.componentCount);

			// Default - scan component is false.
			for (int c = 0; c < this.componentCount; c++)
			{
				// Every flag is cleared, so components left over from the previous scan are not
				// decoded again.
				this.scan.logPosition[c] = false;
			}

			int index;
			for (int i = 0; i < this.scan.managerInitialized; i++)
			{
				int id = this.ReadByte();

				// If the id matches the component at this position, the scan follows frame order
				// and no search is needed.
				if (id == this.components[i].logPosition)
				{
					// ids are usually in the order of the frame.
					index = i;
				}
				else
				{
					// Look up the component with this id.
					index = 0;
					for (; index < this.componentCount; index++)
					{
						if (id == this.components[index].logPosition)
							break;
					}

					// An id that matches no frame component rejects the scan.
					if (index == this.componentCount)
					{
						return(false);
					}
				}

				// set the flag to signify that the component needs to be scanned.
				this.scan.logPosition[index] = true;

				// Huffman tables indexes (Dc/Ac) - each 4 bits
				int value = this.ReadByte();
				// Table indexes are stored by frame position, which is how the block decoders look
				// them up.
				this.scan.pathHeader[index] = (value >> 4) & 0x0F;
				this.scan.firstWindow[index] = (value & 0x0F);

				if (this.scan.pathHeader[index] > 3 || this.scan.firstWindow[index] > 3)
					return(false); // Only 4 huffman tables are allowed.
			}

			// spectral selection and successive approximation.
			this.scan.lockMap = this.ReadByte();
			this.scan.generatorDisposed = this.ReadByte(); 
			int data = this.ReadByte();
			this.scan.nextPath = (data >> 4) & 0x0F;
			this.scan.addressInstance = (data & 0x0F);	// Get the point transform value.

			// For progressive scans the band must lie within 0..63 with start not past end, which
			// keeps the unguarded zigZag lookups in range.
			if (this.progressive &&
				(this.scan.generatorDisposed < 0 || this.scan.generatorDisposed > 63 ||
				this.scan.lockMap < 0 || this.scan.lockMap > this.scan.generatorDisposed))
				return(false);

			return(true);
		}

		/// <summary>Get the quantization table for the file</summary>
		private bool ReadQuantizationTables()
		{
			// Several tables may share one segment; the loop runs until the declared length is
			// used up.
			int len = this.ReadUInt16() - 2;
			while (len > 0)
			{
				// get the table.
				int t = this.ReadByte();
				// The high nibble selects 8-bit or 16-bit entries, and the low nibble the table
				// slot 0..3.
				int precision = (t >> 4) & 0x0F; // 0 - 8 bit values, 1 - 16 bit values.
				t &= 0x0F;
				if (precision > 1 || t >= 4)
					return(false);

				if (t == this.quantTableCount)
					this.quantTableCount = t+1;

				// Entries arrive in zig-zag order and are stored in natural order through the
				// table.
				for (int i = 0; i < 64; ++i)
				{
					if (precision != 0x00)
					{
						this.quantTables[t][DriveProvider.zigZag[i]]
							= (short)(this.ReadUInt16());
					}
					else
					{
						this.quantTables[t][DriveProvider.zigZag[i]]
							= (short)(this.ReadByte());
					}
				}

				// Each table takes 1 id byte plus 64 or 128 value bytes.
				if (precision != 0x00)
					len -= 129;
				else
					len -= 65;
			}
			return(true);
		}

		/// <summary>Load in the huffman data.</summary>
		private bool ReadHuffmanTables()
		{
			// Several tables may share one segment; length tracks the bytes still to read.
			int length = this.ReadUInt16() - 2;

			while (length > 0)
			{
				int index = this.ReadByte();
				length--;

				if ((index & 0x0F) > 3) return(false); // Only 4 huffman tables are allowed.

				WindowInvoker table;
				// Bit 4 of the id byte selects an AC table, otherwise the table is DC.
				if ((index & 0x10) != 0)
				{
					// AC table
					index &= 0x0F;
					if (index >= this.acTableCount)
						this.acTableCount = index+1;

					table = this.acTables[index];
				}
				else
				{
					// DC table
					index &= 0x0F;
					if (index >= this.dcTableCount)
						this.dcTableCount = index+1;

					table = this.dcTables[index];
				}

				int num = 0;
				short code = 0;

				// Get the counts for all 16 code lengths and compute the first code of each.
				for (int i = 1; i <= 16; i++)
				{
					int n = this.ReadByte();
					table.logPosition[i] = num;
					table.managerInitialized[i] = code;
					table.pathHeader[i] = (short)n;
					num += n;
					code = (short)((code + n) << 1);
				}
				length -= 16;

				// More than 256 symbols is rejected before any symbol is read.
				if (num > 256)
					return(false); // A huffman table holds at most 256 values.

				for (int i = 0; i < num; i++)
				{
					table.firstWindow[i] = this.ReadByte();
				}
				length -= num;
			}
			return(true);
		}

		/// <summary>Reads the number of mcu blocks in a restart interval.</summary>
		private bool ReadRestartInterval()
		{
			// A restart interval segment always has length 4: the length field itself plus a
			// 16-bit count.
			if (this.ReadUInt16() != 4)
				return(false);

			this.restartInterval = this.ReadUInt16(); 
			return(true);
		}

		/// <summary>Reads the APP0 segment, checks for the 'JFIF\0' identifier.</summary>
		private bool ReadJfifSegment()
		{
			// The identifier check is skipped for segments shorter than 5 bytes; the rest of the
			// segment is always consumed.
			char[] ident = new char[5];
			int len = this.ReadUInt16();
			len -= 2;

			if (len >= 5)
			{
				for (int i=0; i<5; i++)
				{
					int result;
					if ((result = this.ReadByte()) == -1) return(false);
					ident[i] = (char)result;
				}
				len -= 5;

				if (ident[0] == 'J' && ident[1] == 'F' && 
					ident[2] == 'I' && ident[3] == 'F' && ident[4] == 0)
				{
					// JFIF makes AllocateBuilder choose YCbCr conversion for 3-component images.
					this.jfifFound = true;
				}
			}

			while (len > 0)
			{
				if (this.ReadByte() == -1) return(false);
				len--;
			}
			return(true);
		}

		/// <summary>Gets the color transform from the Adobe segment.</summary>
		private bool ReadAdobeSegment()
		{
			char[] ident = new char[12];
			int len = this.ReadUInt16();
			// 14 covers the 2 length bytes plus the 12 identifier bytes read below.
			if (len < 14) return(false);

			for (int i=0; i<12; i++)
			{
				int result;
				if ((result = this.ReadByte()) == -1) return(false);
				ident[i] = (char)result;
			}

			string data = new string(ident);
			// If the identifier contains the expected text, the value of the 12th byte becomes the
			// transform; otherwise -1 lets AllocateBuilder choose.
			this.colorTransform = (data.IndexOf(FunctionContext.SearchEditor(70836)) == -1) ? -1 : ident[11];
			this.adobeFound = true;

			// remove rest of the data in the marker.
			for (int i=14; i<len; i++)
				if (this.ReadByte() == -1) return(false);

			return(true);
		}

		/// <summary>Reads the orientation from the exif data.</summary>
		private void ReadExifSegment()
		{
			// The header buffer is scratch space for the reads and for the first four bytes of the
			// segment.
			byte[] header = new byte[64];

			// get the length of the APP1 segment
			byte[] data = new byte[MivaFen.Services.PdfNumberReader.ReadUShort(this.input, header) - 2];
			this.input.Read(data, 0, data.Length);

			MemoryStream stream = new MemoryStream(data);
			stream.Read(header, 0, 4);

			// "Exif" identifier
			if (header[0] != 0x45 || header[1] != 0x78 || header[2] != 0x69 || header[3] != 0x66)
			{
				return; // not exif data
			}

			// The two bytes after the identifier must be zero.
			if (MivaFen.Services.PdfNumberReader.ReadUShort(stream, header) != 0)
				return;

			// The position where the TIFF data begins is passed to the reader.
			long streamPos = stream.Position;
			try 
			{
				// Any failure while parsing is ignored, and orientation keeps its previous value.
				ClientContext reader = new ClientContext();
				reader.SortAddin(stream, streamPos, false, false);

				// Get the image orientation.
				XmlFileAttribute entry = null;
				// Only the first directory is searched, using the key DirectoryManager.lineSet.
				if (reader.SearchEditor[0].RegisterMemory.TryGetValue(DirectoryManager.lineSet, out entry))
					this.orientation = (int)entry.PublishComponent;
			}
			catch
			{
			}
		}

		/// <summary>Checks that the end of image marker follows.</summary>
		private bool ReadEndOfImage()
		{
			// Consumes the marker that should follow the last entropy-coded byte.
			if (this.ReadMarker() != 0xD9)
				return(false);
			return(true);
		}

		/// <summary>Gets the next marker from the data stream.</summary>
		private int ReadMarker()
		{
			int match;
			do
			{
				// Bytes before a 0xFF are skipped. A stuffed 0xFF 0x00 pair is not a marker, so
				// the scan continues.
				match = this.ReadByte();

				if (match == 0xFF || match == -1)
				{
					do
					{
						// Fill bytes of 0xFF are skipped. At the end of the stream both reads
						// return -1, which is not 0, so -1 is returned.
						match = this.ReadByte();
					}
					while (match == 0xFF);

					if (match != 0)
						break;
				}
			}
			while (true);

			return(match);
		}

		/// <summary>16 bit value from input stream.</summary>
		/// <returns>Two byte value from stream, if end of stream -1.</returns>
		private int ReadUInt16()
		{
			// Big-endian: the first byte is the high byte. -1 signals the end of the stream.
			int value = this.ReadByte();
			if (value == -1) return(-1);

			int value2 = this.ReadByte();
			if (value2 == -1) return(-1);

			return((value << 8) + value2);
		}

		/// <summary>Get a byte from the input stream.</summary>
		/// <returns>Byte value, if end of stream -1.</returns>
		private int ReadByte()
		{
			return(this.input.ReadByte());
		}
	}
}
