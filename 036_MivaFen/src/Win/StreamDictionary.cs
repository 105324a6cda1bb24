/*
 * Keeps the shaping state for one character in plain fields behind properties; several byte
 * properties map to the same two fields, so writing one changes the others. CleanBuilder
 * classifies the code point into the packed orderImage word. The other methods read or rewrite
 * slices of that word, of a second flag field exposed as OrderImage, and of a byte that packs a
 * strength and a level. The nested classes are small predicates and a comparer over these values.
 */
using System.Collections.Generic;
using System.Collections;

namespace MivaFen.Win
{
	/// <summary>
	/// Holds the shaping properties of one character; the code point lives in JoinSelection, and
	/// orderImage packs a category in bits 0-4, flags in bits 5-9 and a high byte above.
	/// </summary>
	internal class StreamDictionary
	{
		private byte buildTextFile;
		private int joinSelection;
		private int orderView;
		/// <summary>
		/// Exposed as QuoteNode; SaveBuilder keeps a weight in its low 3 bits.
		/// </summary>
		private int handlerEnabled;
		private int navigateAspect;
		private short orderImage;
		/// <summary>
		/// Second flag field, exposed through the OrderImage property and tested bit by bit by
		/// HideIcon, AddAction, ListStub, SortSymbol and others.
		/// </summary>
		private short dataInitialized;
		/// <summary>
		/// Packs a strength in bits 5-7, the childId bit as an override, and a level in bits 0-3.
		/// </summary>
		private byte firstAddress;
		private byte urlPosition;
		private byte nameCollection;
		private byte pathPosition;
		private int rebuildFile;

		/// <summary>
		/// Bit 0x10, used as a flag in dataInitialized, in firstAddress and in the settings
		/// fontHandle.
		/// </summary>
		internal const int childId = 16;

		internal StreamDictionary()
		{
		}

		internal StreamDictionary(StreamDictionary to)
		{
			this.DeleteDrive(to);
		}

		internal byte BuildTextFile
		{
			get
			{
				return this.buildTextFile;
			}
			set
			{
				this.buildTextFile = value;
			}
		}

		internal int JoinSelection
		{
			get
			{
				return joinSelection;
			}
			set
			{
				this.joinSelection = value;
			}
		}


		internal int OrderView
		{
			get
			{
				return this.orderView;
			}
			set
			{
				this.orderView = value;
			}
		}


		internal int QuoteNode
		{
			get
			{
				return this.handlerEnabled;
			}
			set
			{
				this.handlerEnabled = value;
			}
		}

		internal int NavigateAspect
		{
			get
			{
				return this.navigateAspect;
			}
			set
			{
				this.navigateAspect = value;
			}
		}

		/// <summary>
		/// Reads and writes dataInitialized, not the orderImage field that the category methods
		/// use.
		/// </summary>
		internal short OrderImage
		{
			get
			{
				return this.dataInitialized;
			}
			set
			{
				this.dataInitialized = value;
			}
		}

		internal byte ShowDevice
		{
			get
			{
				return this.firstAddress;
			}
			set
			{
				this.firstAddress = value;
			}
		}

		internal byte ViewView
		{
			get
			{
				return this.urlPosition;
			}
			set
			{
				this.urlPosition = value;
			}
		}

		/// <summary>
		/// DisconnectOutline, SaveMenu, CheckTeltanex, FormatConfig and SearchXmlFile all share
		/// nameCollection, and DeployTeltanex, TogglePartition, InsertControl and ListServer all
		/// share pathPosition.
		/// </summary>
		internal byte DisconnectOutline
		{
			get
			{
				return this.nameCollection;
			}
			set
			{
				this.nameCollection = value;
			}
		}

		internal byte DeployTeltanex
		{
			get
			{
				return this.pathPosition;
			}
			set
			{
				this.pathPosition = value;
			}
		}

		internal byte SaveMenu
		{
			get
			{
				return this.nameCollection;
			}
			set
			{
				this.nameCollection = value;
			}
		}

		internal byte CheckTeltanex
		{
			get
			{
				return this.nameCollection;
			}
			set
			{
				this.nameCollection = value;
			}
		}

		internal byte TogglePartition
		{
			get
			{
				return this.pathPosition;
			}
			set
			{
				this.pathPosition = value;
			}
		}

		internal byte FormatConfig
		{
			get
			{
				return this.nameCollection;
			}
			set
			{
				this.nameCollection = value;
			}
		}

		internal byte InsertControl
		{
			get
			{
				return this.pathPosition;
			}
			set
			{
				this.pathPosition = value;
			}
		}

		internal byte SearchXmlFile
		{
			get
			{
				return this.nameCollection;
			}
			set
			{
				this.nameCollection = value;
			}
		}

		internal byte ListServer
		{
			get
			{
				return this.pathPosition;
			}
			set
			{
				this.pathPosition = value;
			}
		}


		internal int RebuildFile
		{
			get
			{
				return this.rebuildFile;
			}
			set
			{
				this.rebuildFile = value;
			}
		}

		public override string ToString()
		{
			return this.joinSelection.ToString();
		}

		/// <summary>
		/// All fields are value types, so after the copy the two objects share no state; to must
		/// not be null.
		/// </summary>
		internal void DeleteDrive(StreamDictionary to)
		{
			this.joinSelection = to.joinSelection;
			this.buildTextFile = to.BuildTextFile;
			this.orderView = to.OrderView;
			this.handlerEnabled = to.handlerEnabled;
			this.navigateAspect = to.navigateAspect;
			this.orderImage = to.orderImage;
			this.dataInitialized = to.dataInitialized;
			this.firstAddress = to.firstAddress;
			this.urlPosition = to.urlPosition;
			this.nameCollection = to.nameCollection;
			this.pathPosition = to.pathPosition;
			this.rebuildFile = to.rebuildFile;
		}

		/// <summary>
		/// Only code points of 128 or more add anything to fontHandle or to the flags; below that,
		/// orderImage holds just the category. This method only ORs bits into fontHandle, so across
		/// many characters it records whether any character hit each case.
		/// </summary>
		internal void CleanBuilder(DatabaseSettings decomposedStringSettings)
		{
			int category = DockingPaneSet.SaveNode(this.joinSelection);

			int flags = category; // copy category to flags

			if (this.joinSelection >= 128)
			{
				decomposedStringSettings.fontHandle |= 0x01;

				// Every character that passes this test gets 0x20; 8204 and 8205 also get their own
				// bit.
				if (DockingPaneSet.DeployAction(this.joinSelection))
				{
					decomposedStringSettings.fontHandle |= 0x02;

					flags |= 0x20;

					if (this.joinSelection == 8204)
					{
						flags |= 0x200;
					}
					else if (this.joinSelection == 8205)
					{
						flags |= 0x100;
					}
					else if (EditorService.IncreaseXmlFile(this.joinSelection, 6155, 6157, 6159, 6159))
					{
						flags |= 0x40;
					}
					else if (EditorService.IncreaseXmlFile(this.joinSelection, 917536, 917631))
					{
						flags |= 0x40;
					}
					else if (this.joinSelection == 847)
					{
						decomposedStringSettings.fontHandle |= StreamDictionary.childId;
						flags = flags | 0x40;
					}
				}

				// Categories accepted here add 0x80 and, from bit 8 up, the value from
				// DockingPaneSet.ClearEditor; that value is ORed in, so it merges with any 0x100
				// or 0x200 set above.
				if (BitmapOptions.ListServer(category))
				{
					flags |= 0x80;
					flags |= (DockingPaneSet.ClearEditor(this.joinSelection) << 8);
				}
			}

			this.orderImage = (short)flags;
		}

		/// <summary>
		/// For orderImage 0x1A5 the result is 5.
		/// </summary>
		internal int PrintPage()
		{
			// Clear any other flags in the high bits of the 16-bit value.

			return this.orderImage & 0x1F;
		}

		/// <summary>
		/// Only bits 0xE0 of the old value survive, so bits 8 and up are cleared; an old value of
		/// 0x1A5 with list 3 gives 0xA3.
		/// </summary>
		internal void ResolveProject(int list)
		{
			// Update the list category and preserve the low flag bits.

			this.orderImage = (short)((int)list | (orderImage & 0xE0));
		}

		/// <summary>
		/// Categories that fail UpdateAspect give 0; since orderImage is a signed short, a set top
		/// bit makes the result negative.
		/// </summary>
		internal int UnregisterConnection()
		{
			if (!this.UpdateAspect())
				return 0;

			return (this.orderImage >> 8);
		}

		/// <summary>
		/// The short cast keeps only the low 8 bits of ideographicStyle.
		/// </summary>
		internal void ViewMethod(int ideographicStyle)
		{
			// Update the high byte and preserve the low bits.

			if (!this.UpdateAspect())
				return;

			this.orderImage = (short)((int)ideographicStyle << 8 | (this.orderImage & 0xFF));
		}

		internal bool UpdateAspect()
		{
			// Mask against low bits to test the list category bits.
			return BitmapOptions.ListServer(this.orderImage & 0x1F);
		}

		internal bool HideIcon()
		{
			return (this.dataInitialized & 0x08) != 0;
		}

		internal bool QuoteStore()
		{
			return (this.PrintPage() == 29);
		}

		/// <summary>
		/// Only category 29 has its high byte read as a DockingPaneContext; every other category
		/// gives versionAvailable.
		/// </summary>
		internal DockingPaneContext ResolveStub()
		{
			if (this.QuoteStore())
				return (DockingPaneContext)(this.orderImage >> 8);

			return DockingPaneContext.versionAvailable;
		}

		internal void AddControl(DockingPaneContext t)
		{
			if (this.QuoteStore())
				this.orderImage = (short)((int)t << 8 | (int)(this.orderImage & 0xFF));
		}

		/// <summary>
		/// Bit 0x80 is the one CleanBuilder sets for categories accepted by
		/// BitmapOptions.ListServer; MemoryList tests it on the second character.
		/// </summary>
		internal void SelectView()
		{
			this.orderImage |= 0x80;
		}

		internal void SelectBuilder()
		{
			this.orderImage &= ~0x80;
		}

		internal bool OrderTemplate()
		{
			return (this.orderImage & 0x80) != 0;
		}

		internal bool FindWindow()
		{
			return (this.PrintPage() == 1);
		}


		/// <summary>
		/// Needs category 1 plus bit 0x100, which CleanBuilder sets for 8205; CheckForm tests the
		/// 0x200 bit set for 8204.
		/// </summary>
		internal bool ToggleTemplate()
		{
			return (this.FindWindow() && (this.orderImage & 0x100) != 0);
		}

		internal bool CheckForm()
		{
			return (this.FindWindow() && (this.orderImage & 0x200) != 0);
		}

		internal bool ExtractSymbol()
		{
			// 0x300 combines the 0x200 and 0x100 tests: true if either flag is set and the category
			// is 1.
			return (this.FindWindow() && ((this.orderImage & 0x300) != 0));
		}

		internal bool ToggleDeployment()
		{
			return (this.dataInitialized & 0x04) != 0;
		}

		internal bool AddAction()
		{
			return (this.dataInitialized & 0x20) != 0;
		}

		internal bool ListStub()
		{
			return (this.dataInitialized & 0x40) != 0;
		}

		internal void FreeSelection()
		{
			this.dataInitialized &= ~0x60;
		}

		internal bool ProcessDevice()
		{
			return (this.AddAction() && (!this.ListStub()));
		}

		/// <summary>
		/// Mixes fields: bit 0x20 comes from orderImage, where CleanBuilder sets it for characters
		/// passing DeployAction, while the childId bit comes from dataInitialized.
		/// </summary>
		internal bool AllocateSelection()
		{
			return (this.orderImage & 0x20) != 0 && !this.SortSymbol();
		}

		internal bool SortSymbol()
		{
			return (this.dataInitialized & StreamDictionary.childId) != 0;
		}

		internal void JoinCommand()
		{
			this.dataInitialized &= ~StreamDictionary.childId;
		}

		internal bool SelectNode()
		{
			return (this.dataInitialized & 0x02) != 0;
		}

		/// <summary>
		/// Masking with 0x60 and comparing to 0x20 needs 0x20 set and 0x40 clear, so 0x25 passes
		/// and 0x65 fails.
		/// </summary>
		internal bool DisableStub()
		{
			return ((this.orderImage & 0x60) == 0x20) && !this.SortSymbol();
		}

		internal void SaveBuilder(int listCategory)
		{
			this.SaveBuilder(listCategory, 0);
		}

		/// <summary>
		/// The weight is written only when the category changes, and the upper bits are kept:
		/// handlerEnabled 0x1F with weight 2 becomes 0x1A. Calling again with the same category
		/// keeps the earlier weight.
		/// </summary>
		internal void SaveBuilder(int listCategory, int weight)
		{
			if (this.navigateAspect != listCategory)
			{
				// The low 3 bits hold the weight.

				this.handlerEnabled = (this.handlerEnabled & ~0x7) | (weight & 0x7);
			}

			this.navigateAspect = listCategory;
		}

		/// <summary>
		/// Clears orderImage bit 0x40, which CleanBuilder sets for some characters passing
		/// DeployAction.
		/// </summary>
		internal void SplitStore()
		{
			this.orderImage &= ~0x40;
		}

		internal int ProcessOutline()
		{
			return (this.firstAddress & 0xE0) >> 5;
		}

		/// <summary>
		/// Returns the level only when dataInitialized bit 0x04 and the override bit are both set;
		/// every other case gives 1.
		/// </summary>
		internal int ConnectPath()
		{
			if ((this.dataInitialized & 0x04) != 0)
			{
				// Check the override flag

				if (this.CopyRegistry())
					return this.firstAddress & 0x0F;
			}

			return 1;
		}

		internal int TestTreeNode()
		{
			if (this.CopyRegistry())
				return 0;

			return this.firstAddress & 0x0F;
		}

		/// <summary>
		/// Sets the override bit, so BuildMenuItem(2, 5) stores 0x55. A strength above 7 is lost in
		/// the byte cast, and the level is masked to 0-15.
		/// </summary>
		internal void BuildMenuItem(int strength, int level)
		{
			this.firstAddress = (byte)(strength << 5 | StreamDictionary.childId | (level & 15));
		}

		internal void BuildGroup(int i)
		{
			this.TestTeltanex(0, i);
		}

		/// <summary>
		/// Uses the same packing without the override bit, so ConnectPath then returns 1 and
		/// TestTreeNode returns the level.
		/// </summary>
		internal void TestTeltanex(int strength, int level)
		{
			this.firstAddress = (byte)(strength << 5 | (level & 15));
		}

		private bool CopyRegistry()
		{
			return (this.firstAddress & StreamDictionary.childId) != 0;
		}

		internal class BitmapHelper
		{
			public BitmapHelper()
			{
			}

			internal virtual bool SplitReference(StreamDictionary controlPoint1, StreamDictionary controlPoint2)
			{
				return false;
			}
		}

		internal class MemoryList : BitmapHelper
		{
			public MemoryList()
			{
			}

			internal override bool SplitReference(StreamDictionary controlPoint1, StreamDictionary controlPoint2)
			{
				return controlPoint2.OrderTemplate();
			}

		}

		internal class ResourceLoader : BitmapHelper
		{
			public ResourceLoader()
			{
			}

			internal override bool SplitReference(StreamDictionary controlPoint1, StreamDictionary controlPoint2)
			{
				return (controlPoint1.NavigateAspect == controlPoint2.NavigateAspect);
			}
		}

		internal class GroupTree : System.Collections.Generic.IComparer<StreamDictionary>
		{
			public GroupTree()
			{
			}

			#region IComparer Members

			/// <summary>
			/// Orders by UnregisterConnection, so characters whose category fails UpdateAspect sort
			/// as 0.
			/// </summary>
			public int Compare(StreamDictionary x, StreamDictionary y)
			{
				int o1 = x.UnregisterConnection();
				int o2 = y.UnregisterConnection();

				if (o1 < o2)
					return -1;
				else if (o1 == o2)
					return 0;
				else
					return 1;
			}

			#endregion
		}

		internal class ViewLoader
		{
			public ViewLoader()
			{
			}

			internal virtual bool SplitReference(StreamDictionary controlPoint1)
			{
				return false;
			}
		}

		internal class AssistantProvider : ViewLoader
		{
			public AssistantProvider()
			{
			}

			internal override bool SplitReference(StreamDictionary controlPoint1)
			{
				return controlPoint1.AllocateSelection();
			}
		}
	}
}
