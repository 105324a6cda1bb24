/*
 * Holds one record read from an OpenType table: a 16-bit value, a set of flags, a count, that many
 * 16-bit entries and, if a flag bit is set, one more 16-bit value. CopyForm fills the fields from
 * a stream in that order. CloneAssistant packs the flags and the optional value into one int.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class BookmarkEditor : OtfTable
	{
		protected ushort lastPropStore;

		protected AddinConverter valuesHeader;

		protected ushort activeSyncObject;

		protected ushort[] containerInitialized;

		protected ushort addressToken;

		internal BookmarkEditor()
		{
		}

		internal ushort AttachMethod
		{
			get
			{
				return this.lastPropStore;
			}
			set
			{
				this.lastPropStore = value;
			}
		}

		internal AddinConverter ToggleDialog
		{
			get
			{
				return this.valuesHeader;
			}
			set
			{
				this.valuesHeader = value;
			}
		}

		internal ushort DetachComponent
		{
			get
			{
				return this.activeSyncObject;
			}
			set
			{
				this.activeSyncObject = value;
			}
		}

		internal ushort[] DetachStream
		{
			get
			{
				return this.containerInitialized;
			}
			set
			{
				this.containerInitialized = value;
			}
		}

		internal ushort SortMemory
		{
			get
			{
				return this.addressToken;
			}
			set
			{
				this.addressToken = value;
			}
		}

		/// <summary>
		/// The flags sit in the low bits. When the messageToken flag is set, addressToken fills
		/// bits 16 and up, so addressToken 2 with flags F gives 0x20000 | F.
		/// </summary>
		internal int CloneAssistant()
		{
			int num = (int)this.valuesHeader;
			if ((this.valuesHeader & AddinConverter.messageToken) == AddinConverter.messageToken)
			{
				num = ((int)this.addressToken << 16 | num);
			}
			return num;
		}

		internal static void CopyForm(BookmarkEditor handlerHeader, Stream timerID)
		{
			handlerHeader.lastPropStore = BookmarkEditor.IncreaseCommand(timerID, ref handlerHeader.isValid);
			handlerHeader.valuesHeader = (AddinConverter)BookmarkEditor.IncreaseCommand(timerID, ref handlerHeader.isValid);
			handlerHeader.activeSyncObject = BookmarkEditor.IncreaseCommand(timerID, ref handlerHeader.isValid);
			// The entry array is sized from the count just read, so a count of 0 reads no entries.
			handlerHeader.containerInitialized = new ushort[(int)handlerHeader.activeSyncObject];
			BookmarkEditor.AllocateMemory(timerID, handlerHeader.containerInitialized, ref handlerHeader.isValid);
			// The optional value is read only when the flag is set; otherwise addressToken keeps
			// its previous value.
			if ((handlerHeader.ToggleDialog & AddinConverter.messageToken) == AddinConverter.messageToken)
			{
				handlerHeader.addressToken = BookmarkEditor.IncreaseCommand(timerID, ref handlerHeader.isValid);
			}
		}
	}
}
