/*
 * Holds one tile of a rendered page: its bitmap, pixel size, dirty and in-use flags, a version
 * taken from its source, and a 64-bit key packing layer, document, page, level, row and column.
 * ClientList caches tokens by that key, and the decoding properties read the fields back, with row
 * and column giving the tile's pixel offset. HideEditor creates the frozen bitmap and zeroes it,
 * HideReference copies pixel rows into it, and DeleteForm lets a token be reused for another tile.
 * Disposing only drops the bitmap.
 */
using System;

namespace MivaFen.View.Wpf
{
	internal class MenuItemToken : IDisposable
	{
		internal const int activeValues = 512;
		private const int ByteMask = 255;
		private const int ByteShift = 8;
		private const int WordShift = 16;
		private const int WordMask = 65535;
		private const int PageShift = 32;
		private const int PageMask = 16777215;
		private const int DocumentShift = 56;
		private const int DocumentMask = 127;
		internal const int firstTimer = 63;
		internal const int reasonSet = 1;

		internal MenuItemToken(XmlFileQueue source, int layer, int level, int row, int column, int width, int height)
		{
			this.source = source;
			this.width = width;
			this.height = height;
			this.dirty = true;
			// Bit 63 holds the layer's lowest bit, bits 56-62 the document id, 32-55 the page,
			// 16-31 the level, 8-15 the row and 0-7 the column. The parts are OR-ed unmasked, so
			// decoding holds only while each fits its width. For example, document 1, page 3,
			// level 2, row 4, column 5 gives 0x0100000300020405.
			this.key = (long)layer << 63 | (long)source.ReduceTemplate.DocumentID << DocumentShift;
			this.key |= (((long)source.ReduceDevice.EnableFile << PageShift) | (long)level << WordShift | (long)row << 8 | (long)column);
			// ClientList reuses a cached tile only while this still equals the version of a new
			// request.
			this.version = source.RemoveProcess;
		}

		internal MenuItemToken(ActionEventArgs source, int layer, int level, int row, int column, int width, int height)
		{
			this.source = source;
			this.width = width;
			this.height = height;
			this.dirty = true;
			this.key = (long)layer << 63 | (long)source.ChangeMemory.ReduceTemplate.DocumentID << DocumentShift;
			this.key |= (((long)source.CloneConfig.NavigateIcon << PageShift) | (long)level << WordShift | (long)row << 8 | (long)column);
			this.version = source.RemoveProcess;
			this.dirty = true;
		}
		private BookmarkSet bitmap;
		private double scale;
		private bool clearFlag;
		internal BookmarkSet TestFunction
		{
			get
			{
				return this.bitmap;
			}
		}

		internal void HideEditor(bool clear, double scale, PluginFactory factory)
		{
			this.clearFlag = clear;
			this.scale = scale;
			this.bitmap = new BookmarkSet(this.width, this.height, scale);
			this.bitmap.Freeze();
			this.EditBuilder(clear);
		}

		internal bool BatchBuildIcon
		{
			get
			{
				return this.bitmap != null;
			}
		}

		internal void BuildPage()
		{
			if (this.pixelBuffer != null)
			{
				// Fills every entry of the separate pixelBuffer with one constant; does nothing
				// while it is null.
				for (int i = 0; i < this.pixelBuffer.Length; i++)
				{
					this.pixelBuffer[i] = -65281;
				}
			}
		}

		internal void ReplaceDatabase()
		{
		}

		internal void HideReference(int[] sourcePixels, int x, int y, int stride)
		{
			// Copies height rows of width pixels out of a larger int image whose stride counts
			// pixels; BlockCopy works in bytes, hence the factors of 4. With width 512, stride
			// 1024, x 512 and y 0, row 1 reads from byte (1024 + 512) * 4 = 6144 and writes 2048
			// bytes at byte 2048.
			int num = this.width * 4;
			for (int i = 0; i < this.height; i++)
			{
				Buffer.BlockCopy(sourcePixels, ((i + y) * stride + x) * 4, this.bitmap.EnableFile, i * num, num);
			}
		}
		private IntPtr nativeBuffer = IntPtr.Zero;
		protected virtual void DisposeServer(bool disposing)
		{
			// Runs once; it only drops the bitmap reference and resets nativeBuffer, and the
			// finalizer reaches it with disposing false.
			if (!this.disposed)
			{
				if (this.bitmap != null)
				{
					this.bitmap = null;
					this.nativeBuffer = IntPtr.Zero;
				}
				this.disposed = true;
			}
		}

		internal void EditBuilder(bool clear)
		{
			if (this.bitmap != null)
			{
				Array.Clear(this.bitmap.EnableFile, 0, this.bitmap.EnableFile.Length);
			}
		}

		internal PaneLoader RegisterMenuItem
		{
			get
			{
				return this.source;
			}
			set
			{
				this.source = value;
			}
		}

		internal int HideDisk
		{
			get
			{
				return this.version;
			}
			set
			{
				this.version = value;
			}
		}

		internal long DetachActivity
		{
			get
			{
				return this.key;
			}
		}

		internal int ListAspect
		{
			get
			{
				return (int)(this.key >> 63 & 1L);
			}
		}

		internal int NavigateSolution
		{
			get
			{
				return (int)(this.key >> DocumentShift & (long)DocumentMask);
			}
		}

		internal int CloseSymbol
		{
			get
			{
				return (int)(this.key >> PageShift & (long)PageMask);
			}
		}

		internal int NavigateFunction
		{
			get
			{
				return (int)(this.key >> WordShift & (long)WordMask);
			}
		}

		internal int RegisterClient
		{
			get
			{
				return (int)(this.key >> 8 & 255L);
			}
		}

		internal int OpenPath
		{
			get
			{
				return (int)(this.key & 255L);
			}
		}

		/// <summary>
		/// Column times the 512-pixel tile edge: column 5 gives a horizontal offset of 2560;
		/// ProcessPlugin does the same with the row.
		/// </summary>
		internal int DisconnectPlugin
		{
			get
			{
				return this.OpenPath * 512;
			}
		}

		internal int ProcessPlugin
		{
			get
			{
				return this.RegisterClient * 512;
			}
		}

		internal int RemoveTemplate
		{
			get
			{
				return this.width;
			}
		}

		internal int ReplaceRegistry
		{
			get
			{
				return this.height;
			}
		}

		internal bool ExtractForm
		{
			get
			{
				return this.dirty;
			}
			set
			{
				this.dirty = value;
			}
		}

		internal int[] RemoveConfig
		{
			get
			{
				return this.pixelBuffer;
			}
			set
			{
				this.pixelBuffer = value;
			}
		}

		internal bool UnregisterMenuItem
		{
			get
			{
				return this.disposed;
			}
		}

		internal bool EnableDomain
		{
			get
			{
				return this.inUse;
			}
			set
			{
				this.inUse = value;
			}
		}

		/// <summary>
		/// Takes over another token's key, size, source and version so one object can stand for a
		/// different tile; bitmap, pixelBuffer and flags are left as they were.
		/// </summary>
		internal void DeleteForm(MenuItemToken other)
		{
			this.key = other.DetachActivity;
			this.width = other.RemoveTemplate;
			this.height = other.ReplaceRegistry;
			this.source = other.RegisterMenuItem;
			this.version = other.HideDisk;
		}

		~MenuItemToken()
		{
			this.DisposeServer(false);
		}

		public void Dispose()
		{
			this.DisposeServer(true);
			GC.SuppressFinalize(this);
		}
		private PaneLoader source;
		private int version;
		private long key;
		private int width;
		private int height;
		private bool dirty;
		private int[] pixelBuffer;
		private bool disposed;
		private bool inUse;
	}
}
