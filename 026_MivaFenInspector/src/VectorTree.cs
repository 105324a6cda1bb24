/*
 * A record of packed fields. Three of them hold bit fields, which the methods read and write with
 * masks and shifts from PaneManagerContextEditor.SaveLine: the short messageCollection, the short
 * activeManager and the byte addressAvailable. Several byte properties share just two fields, so
 * writing one of them changes the others. ShowConnection derives messageCollection from the int
 * managerInitialized and sets bits on a PackageSettings. Most other methods are tests or updates
 * of single bit fields. The nested types are predicates over one or two records and a comparer
 * that orders records by BuildBitmap.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	internal class VectorTree
	{
		private byte lineAvailable;
		private int managerInitialized;
		private int activeMessage;
		private int lastPropStore;
		private int childVariable;
		/// <summary>
		/// Flag word. ShowConnection replaces the whole word; DetachVector, CloneMenuItem,
		/// QuoteComponent, ChangeDomain, CleanComponent and ExitImage each change only part of it.
		/// </summary>
		private short messageCollection;
		/// <summary>
		/// Bits tested by ResolveNetwork, AttachCommand, FormatTeltanex, LoadCommand, FreeActivator
		/// and OpenQueue, and cleared by IncreaseDockingPane and ExtractTemplate.
		/// </summary>
		private short activeManager;
		/// <summary>
		/// Packs a high part, read by AddAspect, and a low part, read by TestSelection; QuoteWindow
		/// and PublishPane write them.
		/// </summary>
		private byte addressAvailable;
		private byte lockMap;
		/// <summary>
		/// SelectMenuItem, AddAssembly, CopyMethod, SaveAspect and ExitToolbar all read and write
		/// this one field.
		/// </summary>
		private byte rootUri;
		/// <summary>
		/// DisableAssistant, DisposeGroup, OrderComponent and EditBuilder all read and write this
		/// one field.
		/// </summary>
		private byte currentName;
		private int categoryEnabled;
		internal const int childAddress = 16;

		internal VectorTree()
		{
		}

		/// <summary>
		/// Copies every field of the source through RemoveGroup.
		/// </summary>
		internal VectorTree(VectorTree lineAvailable)
		{
			RemoveGroup(lineAvailable);
		}

		internal byte ReduceDialog
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}

		internal int JoinEmulator
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				managerInitialized = value;
			}
		}

		internal int CopyLine
		{
			get
			{
				return activeMessage;
			}
			set
			{
				activeMessage = value;
			}
		}

		internal int ReplaceTextFile
		{
			get
			{
				return lastPropStore;
			}
			set
			{
				lastPropStore = value;
			}
		}

		internal int HidePartition
		{
			get
			{
				return childVariable;
			}
			set
			{
				childVariable = value;
			}
		}

		internal short DetachStore
		{
			get
			{
				return activeManager;
			}
			set
			{
				activeManager = value;
			}
		}

		internal byte PublishReference
		{
			get
			{
				return addressAvailable;
			}
			set
			{
				addressAvailable = value;
			}
		}

		internal byte ProcessMenu
		{
			get
			{
				return lockMap;
			}
			set
			{
				lockMap = value;
			}
		}

		internal byte SelectMenuItem
		{
			get
			{
				return rootUri;
			}
			set
			{
				rootUri = value;
			}
		}

		internal byte DisableAssistant
		{
			get
			{
				return currentName;
			}
			set
			{
				currentName = value;
			}
		}

		internal byte AddAssembly
		{
			get
			{
				return rootUri;
			}
			set
			{
				rootUri = value;
			}
		}

		internal byte CopyMethod
		{
			get
			{
				return rootUri;
			}
			set
			{
				rootUri = value;
			}
		}

		internal byte DisposeGroup
		{
			get
			{
				return currentName;
			}
			set
			{
				currentName = value;
			}
		}

		internal byte SaveAspect
		{
			get
			{
				return rootUri;
			}
			set
			{
				rootUri = value;
			}
		}

		internal byte OrderComponent
		{
			get
			{
				return currentName;
			}
			set
			{
				currentName = value;
			}
		}

		internal byte ExitToolbar
		{
			get
			{
				return rootUri;
			}
			set
			{
				rootUri = value;
			}
		}

		internal byte EditBuilder
		{
			get
			{
				return currentName;
			}
			set
			{
				currentName = value;
			}
		}

		internal int FreeView
		{
			get
			{
				return categoryEnabled;
			}
			set
			{
				categoryEnabled = value;
			}
		}

		public override string ToString()
		{
			return managerInitialized.ToString();
		}

		/// <summary>
		/// Copies all twelve fields. Two of them go through properties, and those properties return
		/// the same fields directly.
		/// </summary>
		internal void RemoveGroup(VectorTree lineAvailable)
		{
			this.managerInitialized = lineAvailable.managerInitialized;
			this.lineAvailable = lineAvailable.ReduceDialog;
			this.activeMessage = lineAvailable.CopyLine;
			this.lastPropStore = lineAvailable.lastPropStore;
			this.childVariable = lineAvailable.childVariable;
			this.messageCollection = lineAvailable.messageCollection;
			this.activeManager = lineAvailable.activeManager;
			this.addressAvailable = lineAvailable.addressAvailable;
			this.lockMap = lineAvailable.lockMap;
			this.rootUri = lineAvailable.rootUri;
			this.currentName = lineAvailable.currentName;
			this.categoryEnabled = lineAvailable.categoryEnabled;
		}

		internal void ShowConnection(PackageSettings lineAvailable)
		{
			// baseFlags keeps the untouched result, so the AddinContext test below sees it without
			// the bits added in between.
			int baseFlags = ServerConverter.DisposeMethod(managerInitialized);
			int flags = baseFlags;
			// If this test fails, nothing is added, and messageCollection gets the base flags
			// alone.
			if ((managerInitialized < PaneManagerContextEditor.SaveLine(1401410) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1401414))
			{
				lineAvailable.categorySet |= PaneManagerContextEditor.SaveLine(1401418);
				if (ServerConverter.ExitAssistant(managerInitialized))
				{
					lineAvailable.categorySet |= PaneManagerContextEditor.SaveLine(1401422);
					flags |= PaneManagerContextEditor.SaveLine(1401426);
					// At most one branch of this chain adds its bit. The equality tests are
					// checked before the PackageTable range checks.
					if (managerInitialized == PaneManagerContextEditor.SaveLine(1401430))
						flags |= PaneManagerContextEditor.SaveLine(1401434);
					else if (managerInitialized == PaneManagerContextEditor.SaveLine(1401438))
						flags |= PaneManagerContextEditor.SaveLine(1401442);
					else if (PackageTable.RebuildAddin(managerInitialized, PaneManagerContextEditor.SaveLine(1401446), PaneManagerContextEditor.SaveLine(1401450), PaneManagerContextEditor.SaveLine(1401454), PaneManagerContextEditor.SaveLine(1401458)))
						flags |= PaneManagerContextEditor.SaveLine(1401462);
					else if (PackageTable.RebuildAddin(managerInitialized, PaneManagerContextEditor.SaveLine(1401466), PaneManagerContextEditor.SaveLine(1401470)))
					{
						flags |= PaneManagerContextEditor.SaveLine(1401474);
					}
					else if (managerInitialized == PaneManagerContextEditor.SaveLine(1401478))
					{
						lineAvailable.categorySet |= PaneManagerContextEditor.SaveLine(1401482);
						flags |= PaneManagerContextEditor.SaveLine(1401486);
					}
				}
				if (AddinContext.RemoveGroup(baseFlags))
				{
					flags |= PaneManagerContextEditor.SaveLine(1401490);
					// Shifts a second ServerConverter result into a higher field of the flags.
					flags |= ServerConverter.AttachNetwork(managerInitialized) << PaneManagerContextEditor.SaveLine(1401494);
				}
			}
			// The cast keeps only the low 16 bits of the int flags.
			messageCollection = (short)flags;
		}

		internal int SelectProcess()
		{
			// A masked field; ViewVector and ResolveImage compare it with fixed values.
			return messageCollection & PaneManagerContextEditor.SaveLine(1401498);
		}

		internal void DetachVector(int lineAvailable)
		{
			// Keeps the masked part of the old word and ORs in the argument. Argument bits that
			// fall in the kept area combine with the old bits rather than replace them.
			messageCollection = (short)(lineAvailable | messageCollection & PaneManagerContextEditor.SaveLine(1401502));
		}

		internal int BuildBitmap()
		{
			// Gives a fixed value when DetachRegistry is false. EditorDictionary sorts records by
			// this result.
			return !DetachRegistry() ? PaneManagerContextEditor.SaveLine(1401506) : (int)messageCollection >> PaneManagerContextEditor.SaveLine(1401510);
		}

		internal void CloneMenuItem(int lineAvailable)
		{
			// Whether the write happens depends on DetachRegistry's result, so the shifted field
			// is stored in only one of its two states.
			if ((DetachRegistry() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1401514))
				return;
			messageCollection = (short)(lineAvailable << PaneManagerContextEditor.SaveLine(1401518) | messageCollection & PaneManagerContextEditor.SaveLine(1401522));
		}

		internal bool DetachRegistry()
		{
			// The same AddinContext test that ShowConnection applies to the base flags.
			return AddinContext.RemoveGroup(messageCollection & PaneManagerContextEditor.SaveLine(1401526));
		}

		internal bool ResolveNetwork()
		{
			return (uint)(activeManager & PaneManagerContextEditor.SaveLine(1401530)) > (uint)PaneManagerContextEditor.SaveLine(1401534);
		}

		internal bool ViewVector()
		{
			return SelectProcess() == PaneManagerContextEditor.SaveLine(1401538);
		}

		internal DomainResolver LoadReference()
		{
			// Reads the shifted field only when ViewVector holds; otherwise it returns a fixed
			// looked-up value.
			return (DomainResolver) (ViewVector() ? (int) messageCollection >> PaneManagerContextEditor.SaveLine(1401546) : PaneManagerContextEditor.SaveLine(1401542));
		}

		internal void QuoteComponent(DomainResolver lineAvailable)
		{
			// Writes only in the state chosen by comparing ViewVector with a looked-up value,
			// keeping the masked rest of the word.
			if ((ViewVector() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1401550))
				return;
			messageCollection = (short)((int) lineAvailable << PaneManagerContextEditor.SaveLine(1401554) | messageCollection & PaneManagerContextEditor.SaveLine(1401558));
		}

		internal void ChangeDomain()
		{
			messageCollection = (short)(messageCollection | PaneManagerContextEditor.SaveLine(1401562));
		}

		internal void CleanComponent()
		{
			messageCollection = (short)(messageCollection & PaneManagerContextEditor.SaveLine(1401566));
		}

		internal bool ClearResource()
		{
			return (uint)(messageCollection & PaneManagerContextEditor.SaveLine(1401570)) > (uint)PaneManagerContextEditor.SaveLine(1401574);
		}

		internal bool ResolveImage()
		{
			return SelectProcess() == PaneManagerContextEditor.SaveLine(1401578);
		}

		internal bool SelectIcon()
		{
			// These three tests check a bit only when ResolveImage holds; otherwise each returns a
			// fixed value.
			return (ResolveImage() ? (uint)(messageCollection & PaneManagerContextEditor.SaveLine(1401582)) > (uint)PaneManagerContextEditor.SaveLine(1401586) : PaneManagerContextEditor.SaveLine(1401590) != 0);
		}

		internal bool SaveDevice()
		{
			return (ResolveImage() ? (uint)(messageCollection & PaneManagerContextEditor.SaveLine(1401594)) > (uint)PaneManagerContextEditor.SaveLine(1401598) : PaneManagerContextEditor.SaveLine(1401602) != 0);
		}

		internal bool ExtractStub()
		{
			return (ResolveImage() ? (uint)(messageCollection & PaneManagerContextEditor.SaveLine(1401606)) > (uint)PaneManagerContextEditor.SaveLine(1401610) : PaneManagerContextEditor.SaveLine(1401614) != 0);
		}

		internal bool AttachCommand()
		{
			return (uint)(activeManager & PaneManagerContextEditor.SaveLine(1401618)) > (uint)PaneManagerContextEditor.SaveLine(1401622);
		}

		internal bool FormatTeltanex()
		{
			return (uint)(activeManager & PaneManagerContextEditor.SaveLine(1401626)) > (uint)PaneManagerContextEditor.SaveLine(1401630);
		}

		internal bool LoadCommand()
		{
			return (uint)(activeManager & PaneManagerContextEditor.SaveLine(1401634)) > (uint)PaneManagerContextEditor.SaveLine(1401638);
		}

		internal void IncreaseDockingPane()
		{
			activeManager = (short)(activeManager & PaneManagerContextEditor.SaveLine(1401642));
		}

		internal bool CheckAddin()
		{
			// Depends on LoadCommand only when FormatTeltanex holds.
			return (FormatTeltanex() ? (LoadCommand() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1401646) : PaneManagerContextEditor.SaveLine(1401650) != 0);
		}

		internal bool NavigateAssembly()
		{
			// Returns a fixed answer when the masked bits are all zero; otherwise the answer
			// depends on FreeActivator. FunctionLoader uses this test.
			return ((messageCollection & PaneManagerContextEditor.SaveLine(1401654)) == 0 ? PaneManagerContextEditor.SaveLine(1401662) != 0 : (FreeActivator() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1401658));
		}

		internal bool FreeActivator()
		{
			return (uint)(activeManager & PaneManagerContextEditor.SaveLine(1401666)) > (uint)PaneManagerContextEditor.SaveLine(1401670);
		}

		internal void ExtractTemplate()
		{
			activeManager = (short)(activeManager & PaneManagerContextEditor.SaveLine(1401674));
		}

		internal bool OpenQueue()
		{
			return (uint)(activeManager & PaneManagerContextEditor.SaveLine(1401678)) > (uint)PaneManagerContextEditor.SaveLine(1401682);
		}

		internal bool TestOutline()
		{
			return ((messageCollection & PaneManagerContextEditor.SaveLine(1401686)) != PaneManagerContextEditor.SaveLine(1401690) ? PaneManagerContextEditor.SaveLine(1401698) != 0 : (FreeActivator() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1401694));
		}

		internal void ExtractOutline(int lineAvailable)
		{
			ExtractOutline(lineAvailable, PaneManagerContextEditor.SaveLine(1401702));
		}

		internal void ExtractOutline(int lineAvailable, int managerInitialized)
		{
			// Compares with the old childVariable before it is overwritten, so the merge into
			// lastPropStore depends on whether the value changes. Only masked bits of the second
			// argument go in.
			if ((childVariable == lineAvailable ? 1 : 0) == PaneManagerContextEditor.SaveLine(1401706))
				lastPropStore = lastPropStore & PaneManagerContextEditor.SaveLine(1401710) | managerInitialized & PaneManagerContextEditor.SaveLine(1401714);
			childVariable = lineAvailable;
		}

		internal void ExitImage()
		{
			messageCollection = (short)(messageCollection & PaneManagerContextEditor.SaveLine(1401718));
		}

		internal int AddAspect()
		{
			return addressAvailable >> PaneManagerContextEditor.SaveLine(1401722);
		}

		internal int TestSelection()
		{
			// A looked-up constant replaces the low part when BatchBuildNetwork holds.
			if (this.BatchBuildNetwork())
				return PaneManagerContextEditor.SaveLine(1401742);
			else
				return addressAvailable & PaneManagerContextEditor.SaveLine(1401746);
		}

		internal void QuoteWindow(int lineAvailable, int managerInitialized)
		{
			// Combines the shifted first argument, a fixed bit and the masked second argument. The
			// cast to byte drops anything above 8 bits.
			addressAvailable = (byte) (lineAvailable << PaneManagerContextEditor.SaveLine(1401750) | PaneManagerContextEditor.SaveLine(1401754) | managerInitialized & PaneManagerContextEditor.SaveLine(1401758));
		}

		internal void AttachBitmap(int lineAvailable)
		{
			// Fixes the high part to a looked-up value and passes the argument on as the low part.
			this.PublishPane(PaneManagerContextEditor.SaveLine(1401762), lineAvailable);
		}

		internal void PublishPane(int lineAvailable, int managerInitialized)
		{
			addressAvailable = (byte) (lineAvailable << PaneManagerContextEditor.SaveLine(1401766) | managerInitialized & PaneManagerContextEditor.SaveLine(1401770));
		}

		private bool BatchBuildNetwork()
		{
			return (uint)(addressAvailable & PaneManagerContextEditor.SaveLine(1401774)) > (uint)PaneManagerContextEditor.SaveLine(1401778);
		}

		internal class MenuItemInfo
		{
			public MenuItemInfo()
			{
			}

			/// <summary>
			/// The default returns a looked-up constant and ignores both records.
			/// </summary>
			internal virtual bool OrderPartition(VectorTree lineAvailable, VectorTree managerInitialized)
			{
				return PaneManagerContextEditor.SaveLine(2977874) != 0;
			}
		}

		internal class XmlFileOptions : VectorTree.MenuItemInfo
		{
			public XmlFileOptions()
			{
			}

			internal override bool OrderPartition(VectorTree lineAvailable, VectorTree managerInitialized)
			{
				// Reads only the second record's ClearResource test.
				return managerInitialized.ClearResource();
			}
		}

		internal class MenuEventArgs : VectorTree.MenuItemInfo
		{
			public MenuEventArgs()
			{
			}

			internal override bool OrderPartition(VectorTree lineAvailable, VectorTree managerInitialized)
			{
				// True when both records have the same HidePartition int.
				return lineAvailable.HidePartition == managerInitialized.HidePartition;
			}
		}

		internal class EditorDictionary : System.Collections.Generic.IComparer<VectorTree>
		{
			public EditorDictionary()
			{
			}

			public int Compare(VectorTree x, VectorTree y)
			{
				int firstValue = x.BuildBitmap();
				int secondValue = y.BuildBitmap();
				// Orders records by BuildBitmap. The three results for less, equal and greater are
				// looked-up values.
				return firstValue < secondValue ? PaneManagerContextEditor.SaveLine(2977886) : firstValue == secondValue ? PaneManagerContextEditor.SaveLine(2977882) : PaneManagerContextEditor.SaveLine(2977878);
			}
		}

		internal class TemplateInvoker
		{
			public TemplateInvoker()
			{
			}

			internal virtual bool OrderPartition(VectorTree lineAvailable)
			{
				// The default returns a looked-up constant and ignores the record.
				return PaneManagerContextEditor.SaveLine(2977890) != 0;
			}
		}

		internal class FunctionLoader : VectorTree.TemplateInvoker
		{
			public FunctionLoader()
			{
			}

			internal override bool OrderPartition(VectorTree lineAvailable)
			{
				return lineAvailable.NavigateAssembly();
			}
		}
	}
}
