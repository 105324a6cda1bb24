/*
 * One tile has a pixel size, a 64-bit key packing its identifiers, and a SolutionTable pixel
 * buffer that exists only between BuildProject and disposal. The constructors pack a flag, the
 * document id, a value from the source, a part number and the tile row and column into the key,
 * and the properties unpack each field. OpenMenuItem copies rows from a larger int pixel array
 * into the table. UncheckTeltanex zeroes the table, and Dispose or the finalizer drop it.
 */
using System;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	internal class ToolboxList : IDisposable
	{
		private SolutionTable table;

		private double scale;

		private bool highQuality;

		/// <summary>
		/// Factor that turns a tile row or column from the key into a pixel offset.
		/// </summary>
		internal const int lockInstance = 512;

		private const int ByteMask = 255;

		private const int ByteShift = 8;

		private const int WordShift = 16;

		private const int WordMask = 65535;

		private const int ValueShift = 32;

		private const int ValueMask = 16777215;

		private const int DocumentShift = 56;

		private const int DocumentMask = 127;

		internal const int currentNode = 63;

		internal const int idList = 1;

		private IntPtr address = IntPtr.Zero;

		private VectorTree tree;

		private int slot;

		private long key;

		private int width;

		private int height;

		private bool pending;

		private int[] markers;

		private bool disposed;

		private bool shared;

		internal ToolboxList(ToolbarQueue s, int flag, int value, int part, int tileY, int tileX, int width, int height)
			: this(s, flag, value, part, tileY, tileX, width, height, 0)
		{
		}

		private ToolboxList(ToolbarQueue s, int flag, int value, int part, int tileY, int tileX, int width, int height, int unused)
		{
			tree = s;
			this.width = width;
			this.height = height;
			pending = true;
			// Key layout: flag at bit 63, document id in bits 56–62, the value in 32–55, part in
			// 16–31, tileY in 8–15 and tileX in 0–7. Inputs are not masked, so each must be
			// non-negative and fit its width or it spills into neighbouring fields. Example: doc
			// 1, value 2, part 3, row 4, column 5 gives (1<<56)|(2<<32)|(3<<16)|(4<<8)|5.
			key = (long)flag << currentNode | (long)s.ReplaceSelection.DocumentID << DocumentShift;
			key = key | (long)s.DisconnectProject.TestCondition << ValueShift | (long)part << WordShift | (long)tileY << 8 | tileX;
			slot = s.SplitAssistant;
		}

		internal ToolboxList(SymbolHelper s, int flag, int part, int tileY, int tileX, int width, int height)
		{
			tree = s;
			this.width = width;
			this.height = height;
			pending = true;
			// Same layout as the other constructor, with the value field taken from
			// DeleteIcon.AllocateBitmap.
			key = (long)flag << currentNode | (long)s.TestOutline.ReplaceSelection.DocumentID << DocumentShift;
			key = key | (long)s.DeleteIcon.AllocateBitmap << ValueShift | (long)part << WordShift | (long)tileY << 8 | tileX;
			slot = s.SplitAssistant;
			pending = true;
		}

		internal SolutionTable ChangeActivity
		{
			get
			{
				return table;
			}
		}

		/// <summary>
		/// Each call replaces the table with a new frozen one and clears it, so pixels from earlier
		/// content do not survive.
		/// </summary>
		internal void BuildProject(bool valueChanged, double logCategory, StubService bufferedString)
		{
			highQuality = valueChanged;
			scale = logCategory;
			table = new SolutionTable(width, height, logCategory);
			table.Freeze();
			UncheckTeltanex(valueChanged);
		}

		internal bool RemoveRegistry
		{
			// True after BuildProject and until disposal drops the table.
			get
			{
				return table != null;
			}
		}

		internal void PublishAssembly()
		{
			if (markers != null)
			{
				// Every marker is reset to the same value. This does nothing while markers is
				// null.
				for (int i = 0; i < markers.Length; i++)
				{
					markers[i] = -65281;
				}
			}
		}

		internal void AttachNode()
		{
		}

		/// <summary>
		/// BuildProject must run first, since the table is null until then. Each of the height rows
		/// copies width*4 bytes. The source offset counts ints, then is multiplied by 4 into bytes.
		/// Example: width 256, arrayOffset 10, inputBytesPerRow 1024, inputIndex 512 gives row 0
		/// source byte (10*1024+512)*4 = 43008, copying 1024 bytes to destination 0.
		/// </summary>
		internal void OpenMenuItem(int[] intArray, int inputIndex, int arrayOffset, int inputBytesPerRow)
		{
			int num = width * 4;
			int num2 = 0;
			while (num2 < height)
			{
				Buffer.BlockCopy(intArray, ((num2 + arrayOffset) * inputBytesPerRow + inputIndex) * 4, table.TestCondition, num2 * num, num);
				num2++;
			}
		}

		protected virtual void CloneStore(bool disposing)
		{
			// The disposed flag makes repeated calls, and a later finalizer run, do nothing.
			if (!disposed)
			{
				if (table != null)
				{
					table = null;
					address = IntPtr.Zero;
				}
				disposed = true;
			}
		}

		internal void UncheckTeltanex(bool valueChanged)
		{
			if (table != null)
			{
				Array.Clear(table.TestCondition, 0, table.TestCondition.Length);
			}
		}

		internal VectorTree CloneNetwork
		{
			get
			{
				return tree;
			}
			set
			{
				tree = value;
			}
		}

		internal int PrintDeployment
		{
			get
			{
				return slot;
			}
			set
			{
				slot = value;
			}
		}

		internal long ExitReference
		{
			get
			{
				return key;
			}
		}

		internal int CheckFile
		{
			get
			{
				// Extracts bit 63, the flag passed to the constructor.
				return (int)(key >> currentNode & 1L);
			}
		}

		internal int InsertStub
		{
			get
			{
				return (int)(key >> DocumentShift & 127L);
			}
		}

		internal int IncreaseVector
		{
			get
			{
				return (int)(key >> ValueShift & 16777215L);
			}
		}

		internal int ListPackage
		{
			get
			{
				return (int)(key >> WordShift & 65535L);
			}
		}

		internal int RemoveStore
		{
			get
			{
				return (int)(key >> 8 & 255L);
			}
		}

		internal int CleanDeployment
		{
			get
			{
				return (int)(key & 255L);
			}
		}

		internal int AttachIcon
		{
			get
			{
				// Column times 512. Tile column 3 gives 1536.
				return CleanDeployment * lockInstance;
			}
		}

		internal int SearchConfig
		{
			get
			{
				// Row times 512, in the same way as AttachIcon.
				return RemoveStore * lockInstance;
			}
		}

		internal int SortTextFile
		{
			get
			{
				return width;
			}
		}

		internal int ClearAssembly
		{
			get
			{
				return height;
			}
		}

		internal bool ToggleDialog
		{
			get
			{
				return pending;
			}
			set
			{
				pending = value;
			}
		}

		internal int[] AddStream
		{
			get
			{
				return markers;
			}
			set
			{
				markers = value;
			}
		}

		internal bool InsertComponent
		{
			get
			{
				return disposed;
			}
		}

		internal bool ReplaceAssistant
		{
			get
			{
				return shared;
			}
			set
			{
				shared = value;
			}
		}

		/// <summary>
		/// Copies only the identity: the key, size, tree and slot. The table, markers and pending,
		/// shared and disposed flags of this tile keep their own values.
		/// </summary>
		internal void ConnectOutline(ToolboxList s)
		{
			key = s.ExitReference;
			width = s.SortTextFile;
			height = s.ClearAssembly;
			tree = s.CloneNetwork;
			slot = s.PrintDeployment;
		}

		~ToolboxList()
		{
			CloneStore(false);
		}

		public void Dispose()
		{
			CloneStore(true);
			GC.SuppressFinalize(this);
		}
	}
}
