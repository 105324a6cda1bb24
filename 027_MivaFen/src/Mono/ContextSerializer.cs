/*
 * Holds the record for one code point. Several small values are packed into bit fields of a few
 * integers, and accessors read, set or clear single bits. BatchBuildEditor fills the 16-bit
 * unicodeProperties word from lookups on the code point. It also records in a ClientManager's
 * dataInitialized bits which kinds of code point were seen. Queries on that word see zero until
 * BatchBuildEditor has run or the word has been copied from another record. The high byte of the
 * word means different things depending on the low five bits. Nested classes supply predicates and
 * an ordering over these records.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MivaFen.Mono
{
	internal class ContextSerializer
	{
		/// <summary>
		/// Base two-record predicate that returns false; OutlineSite and QueueContext override it
		/// with a test on the records.
		/// </summary>
		internal class PageOptions
		{
			internal virtual bool SortPane(ContextSerializer first, ContextSerializer second)
			{
				return false;
			}
		}

		internal class OutlineSite : PageOptions
		{
			/// <summary>
			/// Ignores first and answers whether second has the 0x80 bit of unicodeProperties set.
			/// </summary>
			internal override bool SortPane(ContextSerializer first, ContextSerializer second)
			{
				return second.ReplaceServer();
			}
		}

		internal class QueueContext : PageOptions
		{
			internal override bool SortPane(ContextSerializer first, ContextSerializer second)
			{
				// True when both records carry the same cluster value.
				return first.DisconnectDomain == second.DisconnectDomain;
			}
		}

		/// <summary>
		/// Single-record predicate; the base answers false and AddinType defers to OpenAspect.
		/// </summary>
		internal class TeltanexSettings
		{
			internal virtual bool SortPane(ContextSerializer item)
			{
				return false;
			}
		}

		internal class AddinType : TeltanexSettings
		{
			internal override bool SortPane(ContextSerializer item)
			{
				return item.OpenAspect();
			}
		}

		internal class ActivityList : IComparer<ContextSerializer>
		{
			/// <summary>
			/// Orders records ascending by BatchBuildStub, so a record whose low five bits fail the
			/// JoinBookmark test sorts as 0. Example: stubs 2 and 5 give -1; 5 and 5 give 0.
			/// </summary>
			public int Compare(ContextSerializer x, ContextSerializer y)
			{
				int first = x.BatchBuildStub();
				int second = y.BatchBuildStub();
				if (first >= second)
				{
					return (first != second) ? 1 : 0;
				}
				return -1;
			}
		}

		private byte flags;

		private int codePoint;

		private int dataValue;

		private int mask;

		private int cluster;

		/// <summary>
		/// Low five bits hold a class value (InsertDrive). 0x20 marks a code point that passed
		/// MemoryResolver.LoadPath, and 0x40 and 0x80 are flags. The high byte is read according to
		/// the class value: 29 means a GroupService, 1 means the 0x100/0x200 flags, and values
		/// passing JoinBookmark mean the BatchBuildStub value.
		/// </summary>
		private short unicodeProperties;

		/// <summary>
		/// Flag bits, each read by its own accessor: 2 ExitQueue, 4 FindDisk, 8 EditFile, 0x10
		/// FormatPlugin, 0x20 NavigateDomain, 0x40 ExitAddin.
		/// </summary>
		private short glyphProperties;

		/// <summary>
		/// Bits 5–7 hold a three-bit value, bit 4 a flag and bits 0–3 a four-bit value; see
		/// TestAddin and ConnectMemory.
		/// </summary>
		private byte ligatureProperties;

		private byte auxiliaryValue;

		private byte firstSharedValue;

		private byte secondSharedValue;

		private int extraValue;

		internal const int handlerSet = 16;

		internal ContextSerializer()
		{
		}

		/// <summary>
		/// Every field is taken from source by value, so later changes to source do not reach the
		/// new record.
		/// </summary>
		internal ContextSerializer(ContextSerializer source)
		{
			ReplaceTextFile(source);
		}

		internal byte ExtractTemplate
		{
			get
			{
				return flags;
			}
			set
			{
				flags = value;
			}
		}

		internal int IncreaseCommand
		{
			get
			{
				return codePoint;
			}
			set
			{
				codePoint = value;
			}
		}

		internal int ToggleAspect
		{
			get
			{
				return dataValue;
			}
			set
			{
				dataValue = value;
			}
		}

		internal int ReduceAssistant
		{
			get
			{
				return mask;
			}
			set
			{
				mask = value;
			}
		}

		internal int DisconnectDomain
		{
			get
			{
				return cluster;
			}
			set
			{
				cluster = value;
			}
		}

		internal short OpenXmlFile
		{
			get
			{
				return glyphProperties;
			}
			set
			{
				glyphProperties = value;
			}
		}

		internal byte ReduceEditor
		{
			get
			{
				return ligatureProperties;
			}
			set
			{
				ligatureProperties = value;
			}
		}

		internal byte OpenIcon
		{
			get
			{
				return auxiliaryValue;
			}
			set
			{
				auxiliaryValue = value;
			}
		}

		/// <summary>
		/// FreeStore, HideSymbol, ExitEditor, ConnectAddin and DisableStream all read and write
		/// firstSharedValue, so setting one changes what the others return.
		/// </summary>
		internal byte FreeStore
		{
			get
			{
				return firstSharedValue;
			}
			set
			{
				firstSharedValue = value;
			}
		}

		/// <summary>
		/// EditXmlFile, SortDomain, LoadConnection and FormatAssembly share secondSharedValue in
		/// the same way.
		/// </summary>
		internal byte EditXmlFile
		{
			get
			{
				return secondSharedValue;
			}
			set
			{
				secondSharedValue = value;
			}
		}

		internal byte HideSymbol
		{
			get
			{
				return firstSharedValue;
			}
			set
			{
				firstSharedValue = value;
			}
		}

		internal byte ExitEditor
		{
			get
			{
				return firstSharedValue;
			}
			set
			{
				firstSharedValue = value;
			}
		}

		internal byte SortDomain
		{
			get
			{
				return secondSharedValue;
			}
			set
			{
				secondSharedValue = value;
			}
		}

		internal byte ConnectAddin
		{
			get
			{
				return firstSharedValue;
			}
			set
			{
				firstSharedValue = value;
			}
		}

		internal byte LoadConnection
		{
			get
			{
				return secondSharedValue;
			}
			set
			{
				secondSharedValue = value;
			}
		}

		internal byte DisableStream
		{
			get
			{
				return firstSharedValue;
			}
			set
			{
				firstSharedValue = value;
			}
		}

		internal byte FormatAssembly
		{
			get
			{
				return secondSharedValue;
			}
			set
			{
				secondSharedValue = value;
			}
		}

		internal int ClearAssistant
		{
			get
			{
				return extraValue;
			}
			set
			{
				extraValue = value;
			}
		}

		public override string ToString()
		{
			// Prints only the code point as a decimal number; 65 gives "65".
			return codePoint.ToString();
		}

		/// <summary>
		/// Copies all twelve fields, including unicodeProperties, which no property exposes.
		/// </summary>
		internal void ReplaceTextFile(ContextSerializer source)
		{
			codePoint = source.codePoint;
			flags = source.ExtractTemplate;
			dataValue = source.ToggleAspect;
			mask = source.mask;
			cluster = source.cluster;
			unicodeProperties = source.unicodeProperties;
			glyphProperties = source.glyphProperties;
			ligatureProperties = source.ligatureProperties;
			auxiliaryValue = source.auxiliaryValue;
			firstSharedValue = source.firstSharedValue;
			secondSharedValue = source.secondSharedValue;
			extraValue = source.extraValue;
		}

		internal void BatchBuildEditor(ClientManager buffer)
		{
			// Starts from the lookup value for the code point; code points below 128 keep it
			// unchanged and leave buffer untouched.
			int baseValue = MemoryResolver.UpdateTreeNode(codePoint);
			int properties = baseValue;
			if (codePoint >= 128)
			{
				// Bits in buffer are only ever ORed, so they accumulate across calls that share
				// the same buffer.
				buffer.dataInitialized |= 1;
				if (MemoryResolver.LoadPath(codePoint))
				{
					buffer.dataInitialized |= 2;
					properties |= 0x20;
					// Only the first matching branch applies, so a code point gets at most one of
					// 0x200, 0x100 or 0x40 here.
					if (codePoint == 8204)
					{
						properties |= 0x200;
					}
					else if (codePoint == 8205)
					{
						properties |= 0x100;
					}
					else if (OptionsTree.OpenPackage(codePoint, 6155, 6157, 6159, 6159))
					{
						properties |= 0x40;
					}
					else if (OptionsTree.OpenPackage(codePoint, 917536, 917631))
					{
						properties |= 0x40;
					}
					else if (codePoint == 847)
					{
						buffer.dataInitialized |= 16;
						properties |= 0x40;
					}
				}
				// The test uses the unmodified lookup value; the shifted RemoveFunction result
				// lands in the high byte that BatchBuildStub later reads.
				if (BookmarkTable.FormatAssembly(baseValue))
				{
					properties |= 0x80;
					properties |= MemoryResolver.RemoveFunction(codePoint) << 8;
				}
			}
			// The cast keeps only the low 16 bits.
			unicodeProperties = (short)properties;
		}

		internal int InsertDrive()
		{
			return unicodeProperties & 0x1F;
		}

		internal void SelectProject(int value)
		{
			// Replaces the low five bits while keeping 0x20, 0x40 and 0x80; the high byte is
			// dropped unless value carries it. Example: word 0x03A5 with value 4 gives 0x00A4.
			unicodeProperties = (short)(value | (unicodeProperties & 0xE0));
		}

		internal int BatchBuildStub()
		{
			if (!JoinBookmark())
			{
				return 0;
			}
			// Only the high byte is kept, so a set bit 15 does not give a negative result.
			return (unicodeProperties >> 8) & 0xFF;
		}

		internal void CopyPath(int value)
		{
			if (!JoinBookmark())
			{
				return;
			}
			// Keeps the low byte and puts value in the high byte. Example: 0x0025 with value 3
			// becomes 0x0325.
			unicodeProperties = (short)((value << 8) | (unicodeProperties & 0xFF));
		}

		internal bool JoinBookmark()
		{
			return BookmarkTable.FormatAssembly(unicodeProperties & 0x1F);
		}

		internal bool EditFile()
		{
			return (glyphProperties & 8) != 0;
		}

		internal bool PrintRegistry()
		{
			// Class value 29 selects the GroupService meaning of the high byte.
			return InsertDrive() == 29;
		}

		internal GroupService PublishAssistant()
		{
			if (!PrintRegistry())
			{
				return GroupService.activeUserData;
			}
			return (GroupService)((int)unicodeProperties >> 8);
		}

		internal void SplitAssembly(GroupService value)
		{
			if (!PrintRegistry())
			{
				return;
			}
			unicodeProperties = (short)(((int)value << 8) | (unicodeProperties & 0xFF));
		}

		internal void AttachMenuItem()
		{
			unicodeProperties |= 128;
		}

		internal void ReplaceStream()
		{
			unicodeProperties &= -129;
		}

		internal bool ReplaceServer()
		{
			return (unicodeProperties & 0x80) != 0;
		}

		internal bool HideStub()
		{
			// Class value 1 selects the flag meaning of 0x100 and 0x200.
			return InsertDrive() == 1;
		}

		/// <summary>
		/// 0x100 is the bit BatchBuildEditor sets for code point 8205. CopyCommand accepts either
		/// it or 0x200.
		/// </summary>
		internal bool CloneDisk()
		{
			return HideStub() && (unicodeProperties & 0x100) != 0;
		}

		internal bool UncheckFile()
		{
			// 0x200 is the bit BatchBuildEditor sets for code point 8204.
			return HideStub() && (unicodeProperties & 0x200) != 0;
		}

		internal bool CopyCommand()
		{
			return HideStub() && (unicodeProperties & 0x300) != 0;
		}

		internal bool FindDisk()
		{
			return (glyphProperties & 4) != 0;
		}

		internal bool NavigateDomain()
		{
			return (glyphProperties & 0x20) != 0;
		}

		internal bool ExitAddin()
		{
			return (glyphProperties & 0x40) != 0;
		}

		internal void OrderAssistant()
		{
			// -97 clears both 0x20 and 0x40, so NavigateDomain and ExitAddin both become false.
			glyphProperties &= -97;
		}

		internal bool ChangeMethod()
		{
			if (NavigateDomain())
			{
				return !ExitAddin();
			}
			return false;
		}

		internal bool OpenAspect()
		{
			// Needs 0x20 from BatchBuildEditor and FormatPlugin clear.
			if ((unicodeProperties & 0x20) != 0)
			{
				return !FormatPlugin();
			}
			return false;
		}

		internal bool FormatPlugin()
		{
			return (glyphProperties & 0x10) != 0;
		}

		internal void DisposeSelection()
		{
			glyphProperties &= -17;
		}

		internal bool ExitQueue()
		{
			return (glyphProperties & 2) != 0;
		}

		internal bool CloneOptions()
		{
			// Masking with 0x60 and comparing with 32 requires 0x20 set and 0x40 clear;
			// FormatPlugin must also be clear.
			if ((unicodeProperties & 0x60) == 32)
			{
				return !FormatPlugin();
			}
			return false;
		}

		internal void SelectDrive(int newCluster)
		{
			// Passing 0 clears the low three mask bits when the cluster changes.
			SelectDrive(newCluster, 0);
		}

		internal void SelectDrive(int newCluster, int newMask)
		{
			// The low three bits of mask change only on a cluster change; the other mask bits are
			// kept. Example: mask 13 and cluster 4, then SelectDrive(5, 2), gives mask 10.
			if (cluster != newCluster)
			{
				mask = (mask & -8) | (newMask & 7);
			}
			cluster = newCluster;
		}

		internal void InsertToolbar()
		{
			unicodeProperties &= -65;
		}

		internal int UncheckTreeNode()
		{
			return ligatureProperties >> 5;
		}

		internal int CloseStore()
		{
			// Falls back to 1 unless both glyph bit 4 and the ligature flag are set.
			if ((glyphProperties & 4) != 0 && InsertIcon())
			{
				return ligatureProperties & 0xF;
			}
			return 1;
		}

		internal int ShowConfig()
		{
			// Mirror of CloseStore: with the flag set it reports 0, otherwise the low four bits.
			if (InsertIcon())
			{
				return 0;
			}
			return ligatureProperties & 0xF;
		}

		internal void TestAddin(int highBits, int lowBits)
		{
			// Sets bit 4, and only the low three bits of highBits survive the byte cast. Example:
			// TestAddin(2, 5) stores 85, which UncheckTreeNode reads back as 2 with a low value of
			// 5.
			ligatureProperties = (byte)((highBits << 5) | 0x10 | (lowBits & 0xF));
		}

		internal void EditDevice(int lowBits)
		{
			ConnectMemory(0, lowBits);
		}

		internal void ConnectMemory(int highBits, int lowBits)
		{
			// Same layout as TestAddin but with bit 4 cleared, so InsertIcon becomes false.
			ligatureProperties = (byte)((highBits << 5) | (lowBits & 0xF));
		}

		private bool InsertIcon()
		{
			return (ligatureProperties & 0x10) != 0;
		}
	}
}
