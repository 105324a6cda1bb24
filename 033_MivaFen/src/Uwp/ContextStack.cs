/*
 * Holds one character's code point (UncheckNetwork, also its ToString) alongside several ints and
 * bytes, two of which are bit-packed. lastReason keeps a category in bits 0-4 and flags in bits
 * 5-7. Its bits 8 and up hold either the 256/512 flags or a value, read as an int or as
 * PaneOptions depending on the category. ListFile fills lastReason from the code point and marks
 * bits on a ToolbarQueue; the other methods read or edit single fields, and the nested classes
 * supply predicates and a comparer over these bits.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	internal class ContextStack
	{
		private byte activeCategory;
		private int nextLine;
		private int manager;
		private int idToken;
		private int userDataToken;
		private short lastReason;
		private short captionMap;
		private byte idAvailable;
		private byte managerHandle;
		private byte generatorHeader;
		private byte lockToken;
		private int userDataLength;

		/// <summary>
		/// Used as bit 16 in captionMap, in idAvailable and in ToolbarQueue.childCaption.
		/// </summary>
		internal const int captionLength = 16;

		internal ContextStack()
		{
		}

		/// <summary>
		/// Copy constructor; the source must be non-null, since ClearControl reads all of its
		/// fields.
		/// </summary>
		internal ContextStack(ContextStack activeCategory)
		{
			ClearControl(activeCategory);
		}

		internal byte SplitTemplate
		{
			get
			{
				return this.activeCategory;
			}
			set
			{
				this.activeCategory = value;
			}
		}

		internal int UncheckNetwork
		{
			get
			{
				return this.nextLine;
			}
			set
			{
				this.nextLine = value;
			}
		}

		internal int QuoteResource
		{
			get
			{
				return this.manager;
			}
			set
			{
				this.manager = value;
			}
		}

		internal int BatchBuildComponent
		{
			get
			{
				return this.idToken;
			}
			set
			{
				this.idToken = value;
			}
		}

		internal int OrderPage
		{
			get
			{
				return this.userDataToken;
			}
			set
			{
				this.userDataToken = value;
			}
		}

		internal short SearchPlugin
		{
			get
			{
				return this.captionMap;
			}
			set
			{
				this.captionMap = value;
			}
		}

		internal byte BuildActivator
		{
			get
			{
				return this.idAvailable;
			}
			set
			{
				this.idAvailable = value;
			}
		}

		internal byte UpdateFile
		{
			get
			{
				return this.managerHandle;
			}
			set
			{
				this.managerHandle = value;
			}
		}

		/// <summary>
		/// SelectFile, OrderDevice, SelectEmulator, ChangeView and ConnectAspect all share
		/// generatorHeader. DisposeClient, OrderReference, OpenMemory and SortPackage all share
		/// lockToken, so writing any one of them changes the others.
		/// </summary>
		internal byte SelectFile
		{
			get
			{
				return this.generatorHeader;
			}
			set
			{
				this.generatorHeader = value;
			}
		}

		internal byte DisposeClient
		{
			get
			{
				return this.lockToken;
			}
			set
			{
				this.lockToken = value;
			}
		}

		internal byte OrderDevice
		{
			get
			{
				return this.generatorHeader;
			}
			set
			{
				this.generatorHeader = value;
			}
		}

		internal byte SelectEmulator
		{
			get
			{
				return this.generatorHeader;
			}
			set
			{
				this.generatorHeader = value;
			}
		}

		internal byte OrderReference
		{
			get
			{
				return this.lockToken;
			}
			set
			{
				this.lockToken = value;
			}
		}

		internal byte ChangeView
		{
			get
			{
				return this.generatorHeader;
			}
			set
			{
				this.generatorHeader = value;
			}
		}

		internal byte OpenMemory
		{
			get
			{
				return this.lockToken;
			}
			set
			{
				this.lockToken = value;
			}
		}

		internal byte ConnectAspect
		{
			get
			{
				return this.generatorHeader;
			}
			set
			{
				this.generatorHeader = value;
			}
		}

		internal byte SortPackage
		{
			get
			{
				return this.lockToken;
			}
			set
			{
				this.lockToken = value;
			}
		}

		internal int SortAssembly
		{
			get
			{
				return this.userDataLength;
			}
			set
			{
				this.userDataLength = value;
			}
		}

		public override string ToString()
		{
			return this.nextLine.ToString();
		}

		/// <summary>
		/// Copies every field, including lastReason, which has no property of its own.
		/// </summary>
		internal void ClearControl(ContextStack activeCategory)
		{
			this.nextLine = activeCategory.nextLine;
			this.activeCategory = activeCategory.SplitTemplate;
			this.manager = activeCategory.QuoteResource;
			this.idToken = activeCategory.idToken;
			this.userDataToken = activeCategory.userDataToken;
			this.lastReason = activeCategory.lastReason;
			this.captionMap = activeCategory.captionMap;
			this.idAvailable = activeCategory.idAvailable;
			this.managerHandle = activeCategory.managerHandle;
			this.generatorHeader = activeCategory.generatorHeader;
			this.lockToken = activeCategory.lockToken;
			this.userDataLength = activeCategory.userDataLength;
		}

		/// <summary>
		/// Starts from the category that PartitionOptions.CopyImage gives for the code point; below
		/// 128 that category is stored with no flags. From 128 up, ToolbarQueue bit 1 is set. When
		/// PartitionOptions.CheckEmulator accepts the code point, bit 2, flag 32 and at most one of
		/// 512, 256 or 64 are added, so 8204 gives category | 32 | 512.
		/// </summary>
		internal void ListFile(ToolbarQueue activeCategory)
		{
			var wordLength = PartitionOptions.CopyImage(this.nextLine);
			int num = wordLength;
			if (this.nextLine >= 128)
			{
				activeCategory.childCaption |= 1;
				if (PartitionOptions.CheckEmulator(this.nextLine))
				{
					activeCategory.childCaption |= 2;
					num |= 32;
					// 8204 also sets bit 512, and 8205 also sets bit 256; both count as ZWNJ/ZWJ
					// through DisconnectDomain's 768 mask.
					if (this.nextLine == 8204)
					{
						num |= 512;
					}
					else if (this.nextLine == 8205L)
					{
						num |= 256;
					}
					else if (PathLoader.DisconnectProject(this.nextLine, 6155, new int[]
					{
						6157,
						6159,
						6159
					}))
					{
						num |= 64;
					}
					else if (PathLoader.DisconnectProject(this.nextLine, 917536, new int[]
					{
						917631
					}))
					{
						num |= 64;
					}
					else if (this.nextLine == 847L)
					{
						// 847 also marks bit 16 on the ToolbarQueue.
						activeCategory.childCaption |= ContextStack.captionLength;
						num |= 64;
					}
				}
				// The test uses the bare category, so the flags set above do not affect it. When
				// it passes, bit 128 is set and PartitionOptions.DeployAddin's value goes into
				// bits 8 and up, ORed with any 256/512 flag.
				if (CommandAttribute.SortAssembly(wordLength))
				{
					num |= 128;
					num |= PartitionOptions.DeployAddin(this.nextLine) << 8;
				}
			}
			// The short cast keeps only the low 16 bits of num.
			this.lastReason = (short)num;
		}

		internal int SearchAddin()
		{
			return (int)this.lastReason & 31;
		}

		/// <summary>
		/// Replaces the category, keeps bits 5-7 and clears bits 8 and up. With lastReason 419 and
		/// argument 4 the result is 4 | 160 = 164; arguments above 31 spill into the flag bits.
		/// </summary>
		internal void ExtractDrive(int activeCategory)
		{
			this.lastReason = (short)(activeCategory | ((int)this.lastReason & 224));
		}

		/// <summary>
		/// Returns bits 8 and up as an int, or 0 when the category fails
		/// CommandAttribute.SortAssembly; ActionTree sorts by this value.
		/// </summary>
		internal int DetachDirectory()
		{
			if (!this.DetachActivator())
			{
				return 0;
			}
			return (int)this.lastReason >> 8;
		}

		/// <summary>
		/// Writes bits 8 and up only for categories DetachActivator accepts; for any other category
		/// it does nothing.
		/// </summary>
		internal void DeployActivity(int activeCategory)
		{
			if (!this.DetachActivator())
			{
				return;
			}
			this.lastReason = (short)(activeCategory << 8 | ((int)this.lastReason & 255));
		}

		internal bool DetachActivator()
		{
			return CommandAttribute.SortAssembly(this.lastReason & 31);
		}

		internal bool ResolveAction()
		{
			return (this.captionMap & 8) != 0;
		}

		internal bool DeleteEditor()
		{
			return this.SearchAddin() == 29;
		}

		/// <summary>
		/// For category 29, bits 8 and up are read as PaneOptions; every other category gives
		/// PaneOptions.activeCategory.
		/// </summary>
		internal PaneOptions RegisterPath()
		{
			if (!this.DeleteEditor())
			{
				return PaneOptions.activeCategory;
			}
			return (PaneOptions)((int)this.lastReason >> 8);
		}

		internal void BatchBuildDevice(PaneOptions activeCategory)
		{
			if (!this.DeleteEditor())
			{
				return;
			}
			this.lastReason = (short)((int)activeCategory << 8 | ((int)this.lastReason & 255));
		}

		internal void DeployGroup()
		{
			this.lastReason |= 128;
		}

		/// <summary>
		/// -129 clears only bit 128, the flag that DeployGroup sets and EnablePane tests.
		/// </summary>
		internal void DisconnectIcon()
		{
			this.lastReason &= -129;
		}

		internal bool EnablePane()
		{
			return (this.lastReason & 128) != 0;
		}

		internal bool SortOptions()
		{
			return this.SearchAddin() == 1;
		}

		/// <summary>
		/// ExtractProject, ToggleBuilder and DisconnectDomain hold only for category 1, and test
		/// bit 256, bit 512, or either one.
		/// </summary>
		internal bool ExtractProject()
		{
			return this.SortOptions() && (this.lastReason & 256) != 0;
		}

		internal bool ToggleBuilder()
		{
			return this.SortOptions() && (this.lastReason & 512) != 0;
		}

		internal bool DisconnectDomain()
		{
			return this.SortOptions() && (this.lastReason & 768) != 0;
		}

		internal bool EditPackage()
		{
			return (this.captionMap & 4) != 0;
		}

		internal bool ViewFunction()
		{
			return (this.captionMap & 32) != 0;
		}

		internal bool IncreaseGroup()
		{
			return (this.captionMap & 64) != 0;
		}

		/// <summary>
		/// -97 clears captionMap bits 32 and 64 together.
		/// </summary>
		internal void SelectBookmark()
		{
			this.captionMap &= -97;
		}

		internal bool ChangeMethod()
		{
			return this.ViewFunction() && !this.IncreaseGroup();
		}

		internal bool RegisterDrive()
		{
			return (this.lastReason & 32) != 0 && !this.UpdatePackage();
		}

		internal bool UpdatePackage()
		{
			return (this.captionMap & ContextStack.captionLength) != 0;
		}

		internal void ChangeIcon()
		{
			this.captionMap &= -17;
		}

		internal bool EditBitmap()
		{
			return (this.captionMap & 2) != 0;
		}

		/// <summary>
		/// Stricter than RegisterDrive, because lastReason bit 64 must also be clear.
		/// </summary>
		internal bool EnableCondition()
		{
			return (this.lastReason & 96) == 32 && !this.UpdatePackage();
		}

		internal void DeleteToolbox(int activeCategory)
		{
			this.DeleteToolbox(activeCategory, 0);
		}

		/// <summary>
		/// Only a change of userDataToken rewrites the low 3 bits of idToken; with idToken 13 and
		/// nextLine 2 it becomes 8 | 2 = 10. Setting the same value leaves idToken alone.
		/// </summary>
		internal void DeleteToolbox(int activeCategory, int nextLine)
		{
			if (this.userDataToken != activeCategory)
			{
				this.idToken = ((this.idToken & -8) | (nextLine & 7));
			}
			this.userDataToken = activeCategory;
		}

		internal void FindDisk()
		{
			this.lastReason &= -65;
		}

		internal int SearchResource()
		{
			return (int)this.idAvailable >> 5;
		}

		/// <summary>
		/// Returns the low 4 bits only when captionMap bit 4 and idAvailable bit 16 are both set;
		/// otherwise it returns 1.
		/// </summary>
		internal int AddStore()
		{
			if ((this.captionMap & 4) != 0 && this.ClearSelection())
			{
				return (int)(this.idAvailable & 15);
			}
			return 1;
		}

		/// <summary>
		/// Uses the opposite test to AddStore: 0 when idAvailable bit 16 is set, else the low 4
		/// bits.
		/// </summary>
		internal int FindAction()
		{
			if (this.ClearSelection())
			{
				return 0;
			}
			return (int)this.idAvailable & 15;
		}

		/// <summary>
		/// Packs the first argument into bits 5-7, sets bit 16 and puts the second argument in the
		/// low 4 bits; ChangeServer(2, 5) stores 64 | 16 | 5 = 85. Only 0 to 7 in the first
		/// argument survives the byte cast.
		/// </summary>
		internal void ChangeServer(int activeCategory, int nextLine)
		{
			this.idAvailable = (byte)(activeCategory << 5 | ContextStack.captionLength | (nextLine & 15));
		}

		internal void ProcessReference(int activeCategory)
		{
			this.ClearBitmap(0, activeCategory);
		}

		/// <summary>
		/// Same layout as ChangeServer but leaves bit 16 clear, so FindAction returns the low bits.
		/// </summary>
		internal void ClearBitmap(int activeCategory, int nextLine)
		{
			this.idAvailable = (byte)(activeCategory << 5 | (nextLine & 15));
		}

		private bool ClearSelection()
		{
			return (this.idAvailable & ContextStack.captionLength) != 0;
		}

		/// <summary>
		/// Base pair predicate that always returns false; StreamLoader tests the second item's bit
		/// 128, and MenuItemContext compares OrderPage.
		/// </summary>
		internal class PathDictionary
		{
			internal virtual bool JoinTemplate(ContextStack activeCategory, ContextStack nextLine)
			{
				return false;
			}
		}

		internal class StreamLoader : ContextStack.PathDictionary
		{
			internal override bool JoinTemplate(ContextStack activeCategory, ContextStack nextLine)
			{
				return nextLine.EnablePane();
			}
		}

		internal class MenuItemContext : ContextStack.PathDictionary
		{
			internal override bool JoinTemplate(ContextStack activeCategory, ContextStack nextLine)
			{
				return activeCategory.OrderPage == nextLine.OrderPage;
			}
		}

		/// <summary>
		/// Orders items ascending by DetachDirectory, so items whose category fails the test sort
		/// as 0.
		/// </summary>
		internal class ActionTree : IComparer<ContextStack>
		{
			public int Compare(ContextStack x, ContextStack y)
			{
				int num = x.DetachDirectory();
				int num2 = y.DetachDirectory();
				if (num >= num2)
				{
					return (num == num2) ? 0 : 1;
				}
				return -1;
			}
		}

		internal class ImageResolver
		{
			internal virtual bool JoinTemplate(ContextStack activeCategory)
			{
				return false;
			}
		}

		internal class ServerResolver : ContextStack.ImageResolver
		{
			internal override bool JoinTemplate(ContextStack activeCategory)
			{
				return activeCategory.RegisterDrive();
			}
		}
	}
}
