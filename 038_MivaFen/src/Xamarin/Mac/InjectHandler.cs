/*
 * Holds two small helpers. ClientType packs a string of ASCII digits into one code per digit pair.
 * ProjectCollection stores image header values given to its constructor and derives trimmed sizes
 * from them.
 */
using System;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Encodes pairs of digits into single barcode codes.
	/// </summary>
	internal class ClientType : StubTree
	{
		internal ClientType() { }

		/// <summary>
		/// Each pair of digits becomes one byte: its two-digit value plus 130. "47" gives 4 * 10 +
		/// 7 + 130 = 177.
		/// </summary>
		internal override byte[] BatchBuildMenu(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			byte[] values = data;
			// An odd count gets a leading '0', so "123" becomes "0123" and encodes to 131 and 153.
			if ((values.Length % 2) == 1)
			{
				values = new byte[(data.Length + 1)];
				values[0] = (byte)'0';
				Array.Copy(data, 0, values, 1, data.Length);
			}

			byte[] encoded = new byte[values.Length / 2];
			for (int i = 0; i < encoded.Length; i++)
			{
				// A non-digit throws, with its position in the padded array appended to the
				// message.
				if (values[(2 * i)] < '0' || values[(2 * i)] > '9')
				{
					throw new Graphics.PdfBarcodeException(PaneInfo.ReplaceView(28234) + (2 * i).ToString());
				}
				if (values[(2 * i) + 1] < '0' || values[(2 * i) + 1] > '9')
				{
					throw new Graphics.PdfBarcodeException(PaneInfo.ReplaceView(28234) + ((2 * i) + 1).ToString());
				}
				encoded[i] = (byte)(((values[(2 * i)] - '0') * 10) + (values[(2 * i) + 1] - '0') + 130);
			}
			return encoded;
		}

		internal override int ReplaceView(byte[] data)
		{
			if (data == null)
			{
				return base.ReplaceView(data);
			}

			// The number of codes is the digit count halved and rounded up: 5 digits give 3. Any
			// non-digit returns Int32.MaxValue instead.
			int result = (data.Length + 1) / 2;
			for (int i = 0; i < data.Length; i++)
			{
				if (data[i] < '0' || data[i] > '9')
				{
					result = Int32.MaxValue;
					break;
				}
			}
			return result;
		}
	}

	internal class ProjectCollection
	{
		private int width, height;
		private int bitDepth, colorType, compressionMethod, filterMethod, interlaceMethod;

		private int compressedDataLength;

		internal ProjectCollection(int width, int height, int bitDepth, int colorType, int compressedDataLength,
		                                   int compressionMethod, int filterMethod, int interlaceMethod)
		{
			this.width = width;
			this.height = height;
			this.bitDepth = bitDepth;
			this.colorType = colorType;
			this.compressedDataLength = compressedDataLength;
			this.compressionMethod = compressionMethod;
			this.filterMethod = filterMethod;
			this.interlaceMethod = interlaceMethod;
		}

		internal int UncheckPartition
		{
			get
			{
				return width;
			}
		}

		internal int UnregisterView
		{
			get
			{
				return height;
			}
		}

		internal int ConnectRegistry
		{
			get
			{
				// Integer division truncates: width 100 and colorType 4 give (100 - 8) / 4 = 23.
				return (this.width - 2 * this.colorType) / this.colorType;
			}
		}

		internal int BatchBuildTemplate
		{
			get
			{
				return (this.height - 2 * this.bitDepth) / this.bitDepth;
			}
		}

		internal int SelectComponent
		{
			get
			{
				return this.bitDepth;
			}
		}

		internal int ExitDomain
		{
			get
			{
				return this.colorType;
			}
		}

		internal int PublishBookmark
		{
			get
			{
				// Multiplies back, giving a multiple of colorType no larger than width - 2 *
				// colorType; the example above gives 23 * 4 = 92.
				return this.ConnectRegistry * this.colorType;
			}
		}

		internal int ViewTreeNode
		{
			get
			{
				// Same rounding as PublishBookmark, applied to height with bitDepth as the step.
				return this.BatchBuildTemplate * this.bitDepth;
			}
		}

		internal int OpenDisk
		{
			get
			{
				return this.compressedDataLength;
			}
		}

		internal int DisableNetwork
		{
			get
			{
				return this.compressionMethod;
			}
		}

		internal int CleanOptions
		{
			get
			{
				return this.filterMethod;
			}
		}

		internal int CleanEditor
		{
			get
			{
				return this.interlaceMethod;
			}
		}
	}
}
