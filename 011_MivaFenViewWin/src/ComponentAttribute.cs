/*
 * Turns one rendered tile's position, size and owner into a single 64-bit cache key, and owns the
 * native pixel buffer the tile is drawn into. The two constructors pack the key from the owner
 * object, and the bit-field properties unpack it. DisablePage must be called before DeleteGroup,
 * because DeleteGroup copies rows into the buffer DisablePage allocates. ExitToolbox lets a cache
 * reuse an existing instance, and its buffer, for another tile of the same size. Dispose and the
 * finalizer both go through ClearTemplate, which releases the buffer only once.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using MivaFen.Rendering.Win;

namespace MivaFen.View.Win
{
	internal class ComponentAttribute : IDisposable
	{
		/// <summary>
		/// Tile edge in pixels; the column and row indexes are multiplied by this same 512 in
		/// ListTextFile and FreeSelection.
		/// </summary>
		internal const int valuesCount = 512;

		private const int handlerCollection = 255;

		private const int userDataLength = 8;

		private const int keywordsID = 16;

		private const int lastCaption = 65535;

		private const int lineAvailable = 32;

		private const int nextMessage = 16777215;

		private const int captionLength = 56;

		private const int parentHandler = 127;

		internal const int rootQuery = 63;

		internal const int lockToken = 1;

		/// <summary>
		/// Owner of the tile; the constructors store either a ProcessTree or a MenuSite here.
		/// </summary>
		private RegistryType reasonInitialized;

		/// <summary>
		/// Identity stamp taken from the owner's ViewDrive; FileTree.JoinPage compares it to tell a
		/// current cached tile from a stale one with the same key.
		/// </summary>
		private int previousId;

		/// <summary>
		/// Packed key: bit 63 is a flag, bits 56-62 hold 7 bits, bits 32-55 hold 24 bits, bits
		/// 16-31 hold 16 bits, and the two low bytes are the tile row and column.
		/// </summary>
		private long nodeAvailable;

		/// <summary>
		/// Tile width in pixels; it is also the number of ints copied per row in DeleteGroup.
		/// </summary>
		private int variableToken;

		/// <summary>
		/// Tile height in pixels; it is also the number of rows DeleteGroup copies.
		/// </summary>
		private int nodeInitialized;

		/// <summary>
		/// True while the tile still needs rendering; both constructors set it, and
		/// DockingPaneFactory clears it once rendering finishes.
		/// </summary>
		private bool uriCount;

		private int[] messageHandle;

		/// <summary>
		/// Set once ClearTemplate has released the buffer; FileTree refuses to cache a tile with
		/// this set.
		/// </summary>
		private bool handlerCache;

		/// <summary>
		/// True while the tile is part of a batch still being rendered; FileTree will not store
		/// such a tile.
		/// </summary>
		private bool cancelPosition;

		private DockingPaneAttribute keywordsList;

		internal RegistryType RemoveXmlFile
		{
			get
			{
				return reasonInitialized;
			}
			set
			{
				reasonInitialized = value;
			}
		}

		internal int GenerateStore
		{
			get
			{
				return previousId;
			}
			set
			{
				previousId = value;
			}
		}

		internal long NavigateComponent => nodeAvailable;

		internal int SelectDisk => (int)((nodeAvailable >> 63) & 1);

		internal int FreeView => (int)((nodeAvailable >> 56) & 0x7F);

		internal int ToggleReference => (int)((nodeAvailable >> 32) & 0xFFFFFF);

		internal int SaveIcon => (int)((nodeAvailable >> 16) & 0xFFFF);

		internal int ConnectBookmark => (int)((nodeAvailable >> 8) & 0xFF);

		internal int TogglePath => (int)(nodeAvailable & 0xFF);

		/// <summary>
		/// Pixel x of the tile's left edge. For example, a low byte of 4 gives 4 * 512 = 2048.
		/// </summary>
		internal int ListTextFile => TogglePath * 512;

		/// <summary>
		/// Pixel y of the tile's top edge, taken from the second byte in the same way.
		/// </summary>
		internal int FreeSelection => ConnectBookmark * 512;

		internal int SearchConfig => variableToken;

		internal int EnableDevice => nodeInitialized;

		internal bool ChangePlugin
		{
			get
			{
				return uriCount;
			}
			set
			{
				uriCount = value;
			}
		}

		internal int[] EditFunction
		{
			get
			{
				return messageHandle;
			}
			set
			{
				messageHandle = value;
			}
		}

		internal bool ShowToolbox => handlerCache;

		internal bool AllocateActivator
		{
			get
			{
				return cancelPosition;
			}
			set
			{
				cancelPosition = value;
			}
		}

		internal DockingPaneAttribute ListComponent => keywordsList;

		/// <summary>
		/// Builds a tile owned by a whole-page ProcessTree; bits 32-55 come from the owner's
		/// UncheckSolution.FormatNetwork. The last argument to the OR is not masked, so the caller
		/// must keep it within 0-255 or it will spill into the row byte.
		/// </summary>
		internal ComponentAttribute(ProcessTree valuesCount, int handlerCollection, int userDataLength, int keywordsID, int lastCaption, int lineAvailable, int nextMessage)
		{
			reasonInitialized = valuesCount;
			variableToken = lineAvailable;
			nodeInitialized = nextMessage;
			uriCount = true;
			nodeAvailable = ((long)handlerCollection << 63) | ((long)valuesCount.UnregisterActivity.IncreaseServer << 56);
			nodeAvailable |= ((long)valuesCount.UncheckSolution.FormatNetwork << 32) | ((long)userDataLength << 16) | ((long)keywordsID << 8) | lastCaption;
			previousId = valuesCount.ViewDrive;
		}

		/// <summary>
		/// Builds a tile owned by an annotation MenuSite; bits 32-55 come from
		/// OpenBookmark.GenerateStore instead of the page field.
		/// </summary>
		internal ComponentAttribute(MenuSite valuesCount, int handlerCollection, int userDataLength, int keywordsID, int lastCaption, int lineAvailable, int nextMessage)
		{
			reasonInitialized = valuesCount;
			variableToken = lineAvailable;
			nodeInitialized = nextMessage;
			uriCount = true;
			nodeAvailable = ((long)handlerCollection << 63) | ((long)valuesCount.JoinLine.UnregisterActivity.IncreaseServer << 56);
			nodeAvailable |= ((long)valuesCount.OpenBookmark.GenerateStore << 32) | ((long)userDataLength << 16) | ((long)keywordsID << 8) | lastCaption;
			previousId = valuesCount.ViewDrive;
			uriCount = true;
		}

		/// <summary>
		/// Takes over the key, size, owner and identity of another tile but keeps this instance's
		/// buffer and flags, so a cached buffer of matching width and height can be reused for a
		/// new position.
		/// </summary>
		internal void ExitToolbox(ComponentAttribute valuesCount)
		{
			nodeAvailable = valuesCount.NavigateComponent;
			variableToken = valuesCount.SearchConfig;
			nodeInitialized = valuesCount.EnableDevice;
			reasonInitialized = valuesCount.RemoveXmlFile;
			previousId = valuesCount.GenerateStore;
		}

		~ComponentAttribute()
		{
			ClearTemplate(false);
		}

		public void Dispose()
		{
			ClearTemplate(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Allocates the native buffer at the tile's width and height with the given scale; any
		/// earlier buffer object is replaced without being disposed here.
		/// </summary>
		internal void DisablePage(bool valuesCount, double handlerCollection, ProcessHelper userDataLength)
		{
			keywordsList = new DockingPaneAttribute(variableToken, nodeInitialized, (float)handlerCollection, userDataLength);
			FormatConfig(valuesCount);
		}

		internal bool UncheckAspect => keywordsList != null;

		internal void ExitEditor()
		{
		}

		internal void AllocateDevice()
		{
		}

		/// <summary>
		/// Copies a tile-sized window out of a larger int image, one row at a time. Row i is read
		/// from index (i + third argument) * stride + x offset and written at byte i * width * 4.
		/// For example, with width 512, stride 1024, row offset 10 and x offset 0, row 2 reads from
		/// index 12288 and writes at byte 4096.
		/// </summary>
		internal void DeleteGroup(int[] valuesCount, int handlerCollection, int userDataLength, int keywordsID)
		{
			for (int i = 0; i < nodeInitialized; i++)
			{
				Marshal.Copy(valuesCount, (i + userDataLength) * keywordsID + handlerCollection, IntPtr.Add(keywordsList.FormatNetwork, i * variableToken * 4), variableToken);
			}
		}

		/// <summary>
		/// The handlerCache guard makes repeated calls, from Dispose and then the finalizer,
		/// release the buffer only once.
		/// </summary>
		protected virtual void ClearTemplate(bool valuesCount)
		{
			if (!handlerCache)
			{
				if (keywordsList != null)
				{
					keywordsList.Dispose();
					keywordsList = null;
				}
				handlerCache = true;
			}
		}

		internal void FormatConfig(bool valuesCount)
		{
			_ = keywordsList;
		}
	}
}
