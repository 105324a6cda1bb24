/*
 * Provides a per-glyph shaping record holding a code, its source character, a marker, mask,
 * ligatureId, cluster and several packed bit fields. properties keeps a category in its low five
 * bits, flag bits 32, 64 and 128, and a high byte whose meaning depends on the category. flags and
 * ligatureProps hold further bits read by the predicate methods. The nested classes are predicates
 * over one or two records and a comparer on the high-byte value.
 */
namespace MivaFen.Mono
{
	using System.Collections.Generic;

	internal class ViewStream
	{
		internal const int filterAvailable = 16;

		private byte marker;

		private int code;

		private int character;

		private int mask;

		private int ligatureId;

		private short properties;

		private short flags;

		private byte ligatureProps;

		private byte syllable;

		private byte extraLow;

		private byte extraHigh;

		private int cluster;

		internal ViewStream()
		{
		}

		internal ViewStream(ViewStream other)
		{
			this.SortFile(other);
		}

		internal byte EnableDirectory
		{
			get
			{
				return this.marker;
			}
			set
			{
				this.marker = value;
			}
		}

		internal int ViewOutline
		{
			get
			{
				return this.code;
			}
			set
			{
				this.code = value;
			}
		}

		internal int DeleteActivator
		{
			get
			{
				return this.character;
			}
			set
			{
				this.character = value;
			}
		}

		internal int ReduceReference
		{
			get
			{
				return this.mask;
			}
			set
			{
				this.mask = value;
			}
		}

		internal int PrintFile
		{
			get
			{
				return this.ligatureId;
			}
			set
			{
				this.ligatureId = value;
			}
		}

		internal short UpdateNetwork
		{
			get
			{
				return this.flags;
			}
			set
			{
				this.flags = value;
			}
		}

		internal byte InsertTeltanex
		{
			get
			{
				return this.ligatureProps;
			}
			set
			{
				this.ligatureProps = value;
			}
		}

		internal byte DeleteConfig
		{
			get
			{
				return this.syllable;
			}
			set
			{
				this.syllable = value;
			}
		}

		internal byte FormatSymbol
		{
			get
			{
				return this.extraLow;
			}
			set
			{
				this.extraLow = value;
			}
		}

		internal byte DisposeNetwork
		{
			get
			{
				return this.extraHigh;
			}
			set
			{
				this.extraHigh = value;
			}
		}

		/// <summary>
		/// CleanIcon, PrintQueue, ProcessSymbol and UpdateDirectory share extraLow with
		/// FormatSymbol, and IncreaseToolbox, DisconnectPartition and AllocateTreeNode share
		/// extraHigh with DisposeNetwork, so writing one changes its partners.
		/// </summary>
		internal byte CleanIcon
		{
			get
			{
				return this.extraLow;
			}
			set
			{
				this.extraLow = value;
			}
		}

		internal byte PrintQueue
		{
			get
			{
				return this.extraLow;
			}
			set
			{
				this.extraLow = value;
			}
		}

		internal byte IncreaseToolbox
		{
			get
			{
				return this.extraHigh;
			}
			set
			{
				this.extraHigh = value;
			}
		}

		internal byte ProcessSymbol
		{
			get
			{
				return this.extraLow;
			}
			set
			{
				this.extraLow = value;
			}
		}

		internal byte DisconnectPartition
		{
			get
			{
				return this.extraHigh;
			}
			set
			{
				this.extraHigh = value;
			}
		}

		internal byte UpdateDirectory
		{
			get
			{
				return this.extraLow;
			}
			set
			{
				this.extraLow = value;
			}
		}

		internal byte AllocateTreeNode
		{
			get
			{
				return this.extraHigh;
			}
			set
			{
				this.extraHigh = value;
			}
		}

		internal int SplitProcess
		{
			get
			{
				return this.cluster;
			}
			set
			{
				this.cluster = value;
			}
		}

		public override string ToString()
		{
			return this.code.ToString();
		}

		internal void SortFile(ViewStream other)
		{
			this.code = other.code;
			this.marker = other.EnableDirectory;
			this.character = other.DeleteActivator;
			this.mask = other.mask;
			this.ligatureId = other.ligatureId;
			this.properties = other.properties;
			this.flags = other.flags;
			this.ligatureProps = other.ligatureProps;
			this.syllable = other.syllable;
			this.extraLow = other.extraLow;
			this.extraHigh = other.extraHigh;
			this.cluster = other.cluster;
		}

		/// <summary>
		/// Builds properties from code. Codes below 128 get the bare category and leave layout
		/// alone; higher codes set bit 1 of layout.keywordsToken and, when
		/// EditorInvoker.ReplacePane accepts the code, bit 2 and properties bit 32. 8204 and 8205,
		/// the same code points TemplateLoader skips as 0x200C and 0x200D, put 2 or 1 into the high
		/// byte, which CopyAddin, DetachReference and ClearTeltanex read.
		/// </summary>
		internal void IncreaseDevice(ReferenceLayout layout)
		{
			int category = EditorInvoker.AllocateProject(this.code);
			int props = category;
			if (this.code >= 128)
			{
				layout.keywordsToken |= 1;
				if (EditorInvoker.ReplacePane(this.code))
				{
					layout.keywordsToken |= 2;
					props |= 32;
					if (this.code == 8204)
					{
						props |= 512;
					}
					else if (this.code == 8205)
					{
						props |= 256;
					}
					else if (ClientStack.ProcessDrive(this.code, 6155, 6157, 6159, 6159))
					{
						props |= 64;
					}
					else if (ClientStack.ProcessDrive(this.code, 917536, 917631))
					{
						props |= 64;
					}
					else if (this.code == 847)
					{
						layout.keywordsToken |= 16;
						props |= 64;
					}
				}
				// Categories accepted here get bit 128 and a value from EditorInvoker.ShowBuilder
				// in the high byte, ORed over any bits set above.
				if (PartitionDesigner.SplitProcess(category))
				{
					props |= 128;
					props |= EditorInvoker.ShowBuilder(this.code) << 8;
				}
			}
			// Example: code 8205 in category 1, not accepted by PartitionDesigner.SplitProcess,
			// ends as 1 | 32 | 256 = 289, so CopyAddin is true.
			this.properties = (short)props;
		}

		internal int PrintWindow()
		{
			return (int)(this.properties & 31);
		}

		/// <summary>
		/// Replaces the category and keeps bits 32, 64 and 128, but the mask 224 also clears the
		/// high byte.
		/// </summary>
		internal void OpenQueue(int category)
		{
			this.properties = (short)(category | (this.properties & 224));
		}

		/// <summary>
		/// Returns the high byte only for categories PartitionDesigner.SplitProcess accepts,
		/// otherwise 0; ClearMethod writes it under the same check and leaves the low byte.
		/// </summary>
		internal int EditBitmap()
		{
			if (!this.DisableMenuItem())
			{
				return 0;
			}
			return ((int)this.properties >> 8) & 255;
		}

		internal void ClearMethod(int value)
		{
			if (!this.DisableMenuItem())
			{
				return;
			}
			this.properties = (short)(value << 8 | ((int)this.properties & 255));
		}

		internal bool DisableMenuItem()
		{
			return PartitionDesigner.SplitProcess((int)(this.properties & 31));
		}

		internal bool CopySymbol()
		{
			return (this.flags & 8) != 0;
		}

		internal bool OrderRegistry()
		{
			return this.PrintWindow() == 29;
		}

		/// <summary>
		/// Category 29 stores a DatabaseType in the high byte instead; any other category reads as
		/// DatabaseType.rootPath, and DisposeControl writes only under the same check.
		/// </summary>
		internal DatabaseType ConnectCondition()
		{
			if (!this.OrderRegistry())
			{
				return DatabaseType.rootPath;
			}
			return (DatabaseType)(this.properties >> 8);
		}

		internal void DisposeControl(DatabaseType type)
		{
			if (!this.OrderRegistry())
			{
				return;
			}
			this.properties = (short)((int)type << 8 | ((int)this.properties & 255));
		}

		internal void AddTreeNode()
		{
			this.properties |= 128;
		}

		internal void ResolvePane()
		{
			this.properties &= -129;
		}

		internal bool FindToolbar()
		{
			return (this.properties & 128) != 0;
		}

		internal bool DeleteSolution()
		{
			return this.PrintWindow() == 1;
		}

		internal bool CopyAddin()
		{
			return this.DeleteSolution() && (this.properties & 256) != 0;
		}

		internal bool DetachReference()
		{
			return this.DeleteSolution() && (this.properties & 512) != 0;
		}

		internal bool ClearTeltanex()
		{
			return this.DeleteSolution() && (this.properties & 768) != 0;
		}

		internal bool CloneProject()
		{
			return (this.flags & 4) != 0;
		}

		internal bool UncheckReference()
		{
			return (this.flags & 32) != 0;
		}

		internal bool EnableFile()
		{
			return (this.flags & 64) != 0;
		}

		internal void DeployVector()
		{
			this.flags &= -97;
		}

		internal bool DisconnectEditor()
		{
			return this.UncheckReference() && !this.EnableFile();
		}

		internal bool ReduceAspect()
		{
			return (this.properties & 32) != 0 && !this.CloseResource();
		}

		internal bool CloseResource()
		{
			return (this.flags & 16) != 0;
		}

		internal void CloneDomain()
		{
			this.flags &= -17;
		}

		internal bool UpdateAddin()
		{
			return (this.flags & 2) != 0;
		}

		/// <summary>
		/// Needs properties bit 32 set and bit 64 clear, plus flag 16 clear; ReduceAspect ignores
		/// bit 64.
		/// </summary>
		internal bool ExitPage()
		{
			return (this.properties & 96) == 32 && !this.CloseResource();
		}

		internal void InsertToolbar(int id)
		{
			this.InsertToolbar(id, 0);
		}

		/// <summary>
		/// The low three bits of mask take the component only when the id changes: mask 13 with a
		/// new id and component 2 becomes 8 | 2 = 10; the same id leaves mask alone.
		/// </summary>
		internal void InsertToolbar(int id, int component)
		{
			if (this.ligatureId != id)
			{
				this.mask = ((this.mask & -8) | (component & 7));
			}
			this.ligatureId = id;
		}

		internal void UpdateStub()
		{
			this.properties &= -65;
		}

		/// <summary>
		/// ligatureProps packs an id in bits 5 to 7, a flag in bit 4 and a component in bits 0 to
		/// 3.
		/// </summary>
		internal int ToggleQueue()
		{
			return (int)this.ligatureProps >> 5;
		}

		/// <summary>
		/// Any nonzero flags makes flags * 4 nonzero; with bit 16 of ligatureProps also set the
		/// component nibble is returned, otherwise 1.
		/// </summary>
		internal int AllocateForm()
		{
			if (this.flags * 4 != 0)
			{
				if (this.CloseOutline())
				{
					return (int)(this.ligatureProps & 15);
				}
			}
			return 1;
		}

		internal int RegisterDevice()
		{
			if (this.CloseOutline())
			{
				return 0;
			}
			return (int)(this.ligatureProps & 15);
		}

		internal void EditSolution(int id, int component)
		{
			// Example: id 3, component 2 gives 96 | 16 | 2 = 114; RebuildForm builds the same byte
			// without the 16.
			this.ligatureProps = (byte)(id << 5 | 16 | (component & 15));
		}

		internal void ViewBitmap(int component)
		{
			this.RebuildForm(0, component);
		}

		internal void RebuildForm(int id, int component)
		{
			this.ligatureProps = (byte)(id << 5 | (component & 15));
		}

		private bool CloseOutline()
		{
			return (this.ligatureProps & 16) != 0;
		}

		/// <summary>
		/// Default pair test that never matches; DomainSite matches when the second record has bit
		/// 128 set, BuilderInfo when both share a ligatureId.
		/// </summary>
		internal class MenuQueue
		{
			internal virtual bool CloseConnection(ViewStream first, ViewStream second)
			{
				return false;
			}
		}

		internal class DomainSite : ViewStream.MenuQueue
		{
			internal override bool CloseConnection(ViewStream first, ViewStream second)
			{
				return second.FindToolbar();
			}
		}

		internal class BuilderInfo : ViewStream.MenuQueue
		{
			internal override bool CloseConnection(ViewStream first, ViewStream second)
			{
				return first.PrintFile == second.PrintFile;
			}
		}

		/// <summary>
		/// Orders by EditBitmap ascending; records in unaccepted categories compare as 0 and tie
		/// with each other.
		/// </summary>
		internal class BuilderEditor : IComparer<ViewStream>
		{
			public int Compare(ViewStream x, ViewStream y)
			{
				int first = x.EditBitmap();
				int second = y.EditBitmap();
				if (first < second)
				{
					return -1;
				}
				if (first != second)
				{
					return 1;
				}
				return 0;
			}
		}

		internal class PathProvider
		{
			internal virtual bool CloseConnection(ViewStream info)
			{
				return false;
			}
		}

		internal class RegistryProvider : ViewStream.PathProvider
		{
			internal override bool CloseConnection(ViewStream info)
			{
				return info.ReduceAspect();
			}
		}
	}
}
