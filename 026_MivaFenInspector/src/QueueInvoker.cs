/*
 * Keeps a bitmap as a byte array with 4 bytes per pixel, which CloneMenuItem reads as red, green,
 * blue and alpha. BuildBitmap allocates the array and records the origin and far corner in
 * lockMap. The other members work on that array in place: blending toward white, vertical flip,
 * alpha scaling, swapping bytes 0 and 2, filling, cropping, stream output and row export.
 * QuoteWindow builds a TeltanexLoader of the same placement holding luma and alpha.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
	public class QueueInvoker :
		ControlHelper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QueueInvoker"/> class.
		/// </summary>
		/// <param name="lineAvailable">Width of the bitmap.</param>
		/// <param name="managerInitialized">Height of the bitmap.</param>
		public QueueInvoker(int lineAvailable, int managerInitialized) : this(0, 0, lineAvailable, managerInitialized)
		{
		}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public QueueInvoker()
			: this(0, 0, 0, 0)
		{
		}

		/// <summary>
		/// Takes origin first, then width and height.
		/// </summary>
		internal QueueInvoker(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
		{
			BuildBitmap(lineAvailable, managerInitialized, activeMessage, lastPropStore);
		}

		internal override void BuildBitmap(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
		{
			currentName = byte.MaxValue != 0;
			// Allocates 4 zeroed bytes per pixel, so 3 by 2 gives 24 bytes.
			this.lineAvailable = new byte[activeMessage * lastPropStore * 4];
			addressAvailable = byte.MaxValue;
			activeManager = (ImageResolver) byte.MaxValue;
			// Stores origin (x,y) and far corner (x+width, y+height); DetachRegistry and
			// QuoteWindow read this back.
			lockMap = new PartitionAttribute(lineAvailable, managerInitialized, lineAvailable + activeMessage, managerInitialized + lastPropStore);
		}

		/// <summary>
		/// Creates one RgbaSurfaceRenderer per slot, each bound to this bitmap; any previous array is
		/// replaced.
		/// </summary>
		internal override void ShowConnection(int lineAvailable)
		{
			messageCollection = new RgbaSurfaceRenderer[lineAvailable];
			for(int j = 0; j < lineAvailable; j += 1)
			{
				messageCollection[j] = new RgbaSurfaceRenderer(this);
			}
		}

		/// <summary>
		/// Blends semi-transparent pixels onto a white background.
		/// </summary>
		public override void CloneMenuItem()
		{
			lock(this)
			{
				// When the flag is off, pixels are left unchanged.
				if(ExtractStub)
				{
					for(int i = 0; i < lineAvailable.Length; i += 4)
					{
						byte alpha = lineAvailable[i + 3]; //alpha

						if(alpha < 255)
						{
							if(alpha == 0)
							{
								// Fully transparent pixels become opaque white.
								lineAvailable[i] = lineAvailable[i + 1] = lineAvailable[i + 2] = lineAvailable[i + 3] = 255;
							}
							else
							{
								byte red = lineAvailable[i];
								byte green = lineAvailable[i + 1];
								byte blue = lineAvailable[i + 2];

								// Alpha 128 with red 200 gives (25600 + 127*255) >> 8 = 226. The
								// pixel is then marked opaque.
								int invColor = (255 - alpha) * 255;

								red = (byte) ((alpha * red + invColor) >> 8);
								green = (byte) ((alpha * green + invColor) >> 8);
								blue = (byte) ((alpha * blue + invColor) >> 8);

								lineAvailable[i] = red;
								lineAvailable[i + 1] = green;
								lineAvailable[i + 2] = blue;
								lineAvailable[i + 3] = 255;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Flips image.
		/// </summary>
		public override void ResolveImage()
		{
			// Swaps row j with row SaveDevice-j-1. With a height of 5, rows 0 and 4 and rows 1 and
			// 3 trade places, and row 2 stays put.
			int dataSeatIndex = SaveDevice / 2;
			int dataRelStride = SelectIcon * 4;
			byte[] holeBuffer = new byte[dataRelStride];

			for(int j = 0; j < dataSeatIndex; j += 1)
			{
				Buffer.BlockCopy(lineAvailable, j * dataRelStride, holeBuffer, 0, dataRelStride);
				Buffer.BlockCopy(lineAvailable, (SaveDevice - j - 1) * dataRelStride, lineAvailable, j * dataRelStride, dataRelStride);
				Buffer.BlockCopy(holeBuffer, 0, lineAvailable, (SaveDevice - j - 1) * dataRelStride, dataRelStride);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override FormAttribute DetachRegistry(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, bool childVariable)
		{
			QueueInvoker newOption = new QueueInvoker(lineAvailable, managerInitialized, activeMessage, lastPropStore);

			if(childVariable)
			{
				for(int i = 0; i < lastPropStore; i += 1)
				{
					// Same row walk as an int bitmap, with offsets and lengths scaled by 4 bytes
					// per pixel.
					Array.Copy(this.lineAvailable, (((managerInitialized - lockMap.managerInitialized + i) * SelectIcon) + (lineAvailable - lockMap.lineAvailable)) * 4, newOption.lineAvailable, i * activeMessage * 4, activeMessage * 4);
				}
			}

			return newOption;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ResolveNetwork(byte lineAvailable, byte managerInitialized, byte activeMessage, byte lastPropStore)
		{
			// Writes the four arguments into each pixel in argument order.
			for(int j = 0; j < this.lineAvailable.Length; j += 4)
			{
				this.lineAvailable[j] = lineAvailable;
				this.lineAvailable[j + 1] = managerInitialized;
				this.lineAvailable[j + 2] = activeMessage;
				this.lineAvailable[j + 3] = lastPropStore;
			}
		}

		internal override void DetachVector(Stream lineAvailable)
		{
			// Writes width times height times 4 bytes in one call, which assumes the buffer holds
			// at least that many.
			lineAvailable.Write(this.lineAvailable, 0, SelectIcon * SaveDevice * 4);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void FreeView(byte lineAvailable)
		{
			for(int j = 0; j < this.lineAvailable.Length; j += 4)
			{
				// Scales alpha by the argument with rounding: alpha 200 and factor 128 give (128 +
				// 25600) >> 8 = 100. A factor of 255 turns alpha 255 into 254.
				this.lineAvailable[j + 3] = (byte)((128 + this.lineAvailable[j + 3] * lineAvailable) >> 8);
			}
		}

		public override void CleanComponent()
		{
			// Swaps bytes 0 and 2 of every pixel, which CloneMenuItem treats as red and blue.
			for(int i = 0; i < lineAvailable.Length; i += 4)
			{
				byte temp = lineAvailable[i];
				lineAvailable[i] = lineAvailable[i + 2];
				lineAvailable[i + 2] = temp;
			}
		}

		internal override bool ViewVector(int lineAvailable, int managerInitialized)
		{
			// True when width times height pixels, at 4 bytes each, fit in the buffer.
			return (lineAvailable * managerInitialized * 4 > this.lineAvailable.Length) == false;
		}

		internal override void LoadReference(object lineAvailable)
		{
			this.lineAvailable = (byte[])lineAvailable;
		}

		// Luma weights of the red, green and blue bytes (ITU-R BT.601), which QuoteWindow reads in
		// that order.
		private const double AS_BYTE = 0.299;
		private const double HS_BYTE = 0.587;
		private const double DB_BYTE = 0.114;

		internal TeltanexLoader QuoteWindow()
		{
			// The grey image gets the same origin and size as this bitmap.
			TeltanexLoader targetIndex = new TeltanexLoader(lockMap.lineAvailable, lockMap.managerInitialized, lockMap.ReplaceComponent, lockMap.AttachDrive);
			byte[] targetBuffer = targetIndex.TestOutline;

			for(int j = SelectIcon * SaveDevice, i = 0; i < j; i += 1)
			{
				// Puts luma in byte 0 and copies alpha to byte 3, leaving bytes 1 and 2 as the new
				// bitmap holds them. For (200,100,50), 59.8 + 58.7 + 5.7 truncates to 124.
				targetBuffer[4 * i] = (byte)((AS_BYTE * this.lineAvailable[4 * i] + HS_BYTE * this.lineAvailable[4 * i + 1] + DB_BYTE * this.lineAvailable[4 * i + 2]));
				targetBuffer[4 * i + 3] = this.lineAvailable[4 * i + 3]; //alpha
			}

			return targetIndex;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void QuoteComponent(int lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore)
		{
			int dataRelStride = lockMap.ReplaceComponent * 4;
			// Copies one row at the row index times the stride, with no reordering, unlike the int
			// and generic versions.
			Buffer.BlockCopy(TestOutline, lineAvailable * dataRelStride, managerInitialized, activeMessage, dataRelStride);
		}


	}
}
