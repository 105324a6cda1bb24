/*
 * Describes one rendered tile: a 64-bit key packing its owner and position, its pixel size, a
 * stamp copied from its creator, an update flag, an optional pixel array and an optional
 * StoreStack bitmap. AllocateAssistant creates and clears the bitmap, SelectToolbar copies pixel
 * rows into it, and Dispose frees it unless DeleteOptions asks to keep it. The accessor properties
 * unpack the key fields.
 */
using System;
using System.Runtime.InteropServices;
using MivaFen.Rendering.Core;

using Point = System.Drawing.Point;

namespace MivaFen.View.Win
{
	internal class SymbolFactory : IDisposable
	{
		#region Well known flags

		/// <summary>
		/// Multiplier for ReplaceStream and EnableTemplate: a byte-field value of 3 yields 1536.
		/// </summary>
		internal const int lastFont = 512;

		/// <summary>
		/// Key layout from high to low: bit 63 flag, bits 56-62 document id (7 bits), bits 32-55 id
		/// (24 bits), bits 16-31 column (16 bits), bits 8-15 row, bits 0-7 level.
		/// </summary>
		private const int ByteMask = 0xFF;
		private const int ByteShift = 8;
		private const int WordShift = 0x10;
		private const int WordMask = 0xFFFF;
		private const int IdShift = 32;
		private const int IdMask = 0xFFFFFF;
		private const int DocumentShift = 56;
		private const int DocumentMask = 0x7F;
		internal const int handlerInstance = 63;
		internal const int nameHandle = 0x1;

		#endregion

		/// <summary>
		/// True when the tile is built from a DeviceDesigner, false when built from an
		/// XmlFileSerializer.
		/// </summary>
		private bool isCalculated;
		private int stamp;
		private long key;
		private int width;
		private int height;
		private bool needsUpdate;
		private int[] dataCache;
		private bool isDisposed;
		private bool keepLayer;
		private StoreStack layer;

		/// <summary>
		/// Fields are ORed in without masking. Each value must be non-negative and fit its width,
		/// or it spills into the fields above; a negative level sets every high bit. Only flag's
		/// lowest bit survives the shift to bit 63. Example: flag 0, document 3, id 5, column 2,
		/// row 1 and level 4 give 0x0300000500020104.
		/// </summary>
		internal SymbolFactory(DeviceDesigner designer, int flag, int column, int row, int level, int width, int height)
		{
			this.isCalculated = true;
			this.width = width;
			this.height = height;
			this.needsUpdate = true;

			this.key = (long)flag << SymbolFactory.handlerInstance |
					(long)designer.EnableDevice.DocumentID << SymbolFactory.DocumentShift;
			this.key = this.key | (long)designer.UpdatePane.DisconnectMemory << SymbolFactory.IdShift | (long)column << SymbolFactory.WordShift | ((long)row << 8) | level;

			this.stamp = designer.DeleteToolbox;
		}



		internal SymbolFactory(XmlFileSerializer serializer, int flag, int column, int row, int level, int width, int height)
		{
			this.isCalculated = false;
			this.width = width;
			this.height = height;
			this.needsUpdate = true;

			this.key = (long)flag << SymbolFactory.handlerInstance | (long)serializer.SplitAssistant.EnableDevice.DocumentID << SymbolFactory.DocumentShift;
			this.key = this.key | ((long)serializer.GenerateBuilder.AttachStream << SymbolFactory.IdShift) | ((long)column << SymbolFactory.WordShift) |
					((long)row << 8) | level;
			this.stamp = serializer.DeleteToolbox;
			this.needsUpdate = true;
		}



		internal bool FindSolution
		{
			get
			{
				return this.isCalculated;
			}
		}



		internal int RemoveAssistant
		{
			get
			{
				return this.stamp;
			}
			set
			{
				this.stamp = value;
			}
		}



		internal long RegisterGroup
		{
			get
			{
				return this.key;
			}
		}



		internal int PrintToolbar
		{
			get
			{
				// A set flag makes the key negative, so the arithmetic shift gives -1; masking
				// with 1 still yields 1.
				return (int)((this.key >> SymbolFactory.handlerInstance) & 0x1);
			}
		}



		internal int SortSolution
		{
			get
			{
				return (int)((this.key >> SymbolFactory.DocumentShift) & SymbolFactory.DocumentMask);
			}
		}



		internal int AttachStream
		{
			get
			{
				return (int)((this.key >> SymbolFactory.IdShift) & SymbolFactory.IdMask);
			}
		}



		internal int SortControl
		{
			get
			{
				return (int)((this.key >> SymbolFactory.WordShift) & SymbolFactory.WordMask);
			}
		}



		internal int ListComponent
		{
			get
			{
				return (int)((this.key >> 8) & SymbolFactory.ByteMask);
			}
		}



		internal int AttachSolution
		{
			get
			{
				return (int)(this.key & SymbolFactory.ByteMask);
			}
		}



		internal int ReplaceStream
		{
			get
			{
				// The lowest key byte (the constructors' level argument) times 512, so level 2
				// gives 1024.
				return this.AttachSolution * SymbolFactory.lastFont;
			}
		}



		internal int EnableTemplate
		{
			get
			{
				// The row byte times 512, so row 1 gives 512.
				return this.ListComponent * SymbolFactory.lastFont;
			}
		}



		internal int DisconnectPartition
		{
			get
			{
				return this.width;
			}
		}



		internal int LoadOptions
		{
			get
			{
				return this.height;
			}
		}



		internal bool GenerateSelection
		{
			get
			{
				return this.needsUpdate;
			}
			set
			{
				this.needsUpdate = value;
			}
		}



		internal int[] SearchMenu
		{
			get
			{
				return this.dataCache;
			}
			set
			{
				this.dataCache = value;
			}
		}



		internal bool DeployEmulator
		{
			get
			{
				return this.isDisposed;
			}
		}



		internal bool DeleteOptions
		{
			get
			{
				return this.keepLayer;
			}
			set
			{
				this.keepLayer = value;
			}
		}



		/// <summary>
		/// Only key, size and stamp are copied. The layer, pixel cache, update flag and calculated
		/// state remain this tile's own.
		/// </summary>
		internal void CleanDialog(SymbolFactory other)
		{
			this.key = other.RegisterGroup;
			this.width = other.DisconnectPartition;
			this.height = other.LoadOptions;
			this.stamp = other.RemoveAssistant;
		}

		#region IDisposable implementation

		public void Dispose()
		{
			this.UpdateTemplate(true);
		}

		#endregion

		internal StoreStack InsertComponent
		{
			get
			{
				return this.layer;
			}
		}

		/// <summary>
		/// The new bitmap is cleared to transparent or white before it is stored in the field that
		/// InsertComponent returns.
		/// </summary>
		internal void AllocateAssistant(bool transparent, double dpi, StubContext context)
		{
			StoreStack newLayer = new StoreStack(this.width, this.height, (float)dpi, context);
			this.SortBookmark(newLayer, transparent);
			this.layer = newLayer;
		}



		internal bool ToggleAssistant
		{
			get
			{
				return this.layer != null;
			}
		}



		internal void OrderTemplate()
		{
		}



		internal void FreeFile()
		{
		}



		/// <summary>
		/// Copies height rows of width ints from a source array, whose stride is counted in ints,
		/// into the layer, whose rows are packed at width*4 bytes. Example: stride 1024, offsetX
		/// 512, offsetY 0, width 256: row 1 reads from index 1536 and writes at byte 1024. The
		/// layer must be allocated, and the source must cover every row read.
		/// </summary>
		internal void SelectToolbar(int[] pixels, int offsetX, int offsetY, int stride)
		{
			for (int i = 0; i < this.height; i++)
			{
				Marshal.Copy(pixels, ((i + offsetY) * stride) + offsetX,
						IntPtr.Add(this.layer.DisconnectMemory, i * this.width * 4), this.width);
			}
		}

		/// <summary>
		/// The tile is marked disposed in either case. When DeleteOptions is set, the layer
		/// survives and stays reachable through InsertComponent.
		/// </summary>
		protected virtual void UpdateTemplate(bool disposing)
		{
			this.isDisposed = true;

			if (this.layer != null)
			{
				if (this.keepLayer == false)
				{
					this.layer.Dispose();
					this.layer = null;
				}
			}
		}



		/// <summary>
		/// A null target is ignored.
		/// </summary>
		internal void SortBookmark(StoreStack target, bool transparent)
		{
			if (target != null)
			{
				using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(target.GenerateToolbar))
				{
					gr.Clear(transparent ? System.Drawing.Color.Transparent : System.Drawing.Color.White);
				}
			}
		}
	}
}
