/*
 * Models pieces of text with corner points and groups them into larger units. ProjectFactory holds
 * one text piece with two four-point arrays. AddinResolver owns a StoreInvoker of these: assigning
 * the list joins their text, and ResolveNetwork copies corner points from the first and last items
 * into its own two four-point arrays, which DisposeGroup and SaveAspect turn into bounding boxes.
 * SymbolInvoker groups AddinResolver objects, lazily copies end corners from them, and joins their
 * text in RemoveProcess, which reads each resolver's BuildBitmap threshold. Each owner's list must
 * be assigned before the members that read it are called.
 */
namespace MivaFen.Inspector
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Text;

	/// <summary>
	/// Holds a NetworkScope, a ResourceTree and three flags. The first two flags start from
	/// PaneManagerContextEditor.SaveLine values compared with zero, and the third starts false.
	/// </summary>
	public class PaneSet
	{
		public PaneSet()
		{
			this.counterExtender = PaneManagerContextEditor.SaveLine(2637418) != 0;
			this.componentColors = PaneManagerContextEditor.SaveLine(2637422) != 0;
		}

		/// <summary>
		/// Chains to the parameterless constructor, so both flags are set before the scope is
		/// stored.
		/// </summary>
		public PaneSet(NetworkScope lineAvailable)
			: this()
		{
			this.lineAvailable = lineAvailable;
		}

		public NetworkScope AttachDrive
		{
			get
			{
				return this.lineAvailable;
			}

			set
			{
				this.lineAvailable = value;
			}
		}

		internal ResourceTree ToggleDatabase
		{
			get
			{
				return this.managerInitialized;
			}

			set
			{
				this.managerInitialized = value;
			}
		}

		public bool EditConfig
		{
			get
			{
				return this.counterExtender;
			}

			set
			{
				this.counterExtender = value;
			}
		}

		public bool RemoveProcess
		{
			get
			{
				return this.componentColors;
			}

			set
			{
				this.componentColors = value;
			}
		}

		public bool DisposeMethod
		{
			get
			{
				return this.childVariable;
			}

			set
			{
				this.childVariable = value;
			}
		}

		private NetworkScope lineAvailable;
		private ResourceTree managerInitialized;
		private bool counterExtender;
		private bool componentColors;
		private bool childVariable;
	}

	/// <summary>
	/// One group of ProjectFactory items. It keeps their joined text, their outer corner points and
	/// a lazily resolved StreamService, and it can be cut into sub-ranges with DetachRegistry.
	/// </summary>
	public sealed class AddinResolver
	{
		/// <summary>
		/// Both point arrays start with four fresh ActionList entries, so DisposeGroup and
		/// SaveAspect can index any slot before ResolveNetwork runs. The TextFileStack is kept for
		/// ShowConnection and is passed on to the resolvers DetachRegistry creates.
		/// </summary>
		internal AddinResolver(TextFileStack lineAvailable)
		{
			this.messageCollection = new ActionList[] { new ActionList(), new ActionList(), new ActionList(), new ActionList() };
			this.activeManager = new ActionList[] { new ActionList(), new ActionList(), new ActionList(), new ActionList() };
			this.sessionEnabled = PaneManagerContextEditor.SaveLine(2638094) != 0;
			this.categoryEnabled = PaneManagerContextEditor.SaveLine(2638098);
			this.lineAvailable = lineAvailable;
		}

		/// <summary>
		/// The joined text that the OrderComponent setter builds. ToString also returns it, and
		/// ViewVector and LoadReference inspect its ends.
		/// </summary>
		public string HidePartition
		{
			get
			{
				return this.managerInitialized;
			}

			internal set
			{
				this.managerInitialized = value;
			}
		}

		/// <summary>
		/// The raw text that PublishReference derives from. DetachRegistry copies it to
		/// sub-resolvers.
		/// </summary>
		public string DetachStore
		{
			get
			{
				return this.activeMessage;
			}

			internal set
			{
				this.activeMessage = value;
			}
		}

		/// <summary>
		/// Returns null when DetachStore is null. Otherwise it rewrites two substrings, strips up
		/// to six known suffixes, removes one inner substring, and then appends up to three
		/// suffixes for the flags the stripping recorded. Each EndsWith test sees the string left
		/// by the earlier removals, so stacked suffixes come off only in this fixed order.
		/// </summary>
		public string PublishReference
		{
			get
			{
				string lineAvailable = null;
				if (this.activeMessage != null)
				{
					lineAvailable = this.activeMessage;
					// These three flags start from looked-up values. The suffix checks below may
					// overwrite them before they decide what is appended at the end.
					bool managerInitialized = PaneManagerContextEditor.SaveLine(2637426) != 0;
					bool activeMessage = PaneManagerContextEditor.SaveLine(2637430) != 0;
					bool lastPropStore = PaneManagerContextEditor.SaveLine(2637434) != 0;
					// The replacement depends on an IndexOf result compared with one looked-up
					// value, and that boolean outcome is then compared with a second looked-up
					// value.
					if ((lineAvailable.IndexOf(IconConverterContextEditor.NavigateXmlFile(179467)) == PaneManagerContextEditor.SaveLine(2637438) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2637442))
					{
						lineAvailable = lineAvailable.Replace(IconConverterContextEditor.NavigateXmlFile(179467), IconConverterContextEditor.NavigateXmlFile(179421));
					}

					if ((lineAvailable.IndexOf(IconConverterContextEditor.NavigateXmlFile(179544)) == PaneManagerContextEditor.SaveLine(2637446) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2637450))
					{
						lineAvailable = lineAvailable.Replace(IconConverterContextEditor.NavigateXmlFile(179544), IconConverterContextEditor.NavigateXmlFile(179514));
					}

					if (lineAvailable.EndsWith(IconConverterContextEditor.NavigateXmlFile(179421)))
					{
						managerInitialized = PaneManagerContextEditor.SaveLine(2637454) != 0;
						activeMessage = PaneManagerContextEditor.SaveLine(2637458) != 0;
						// The removed tail's offset and length both come from SaveLine, not from
						// the suffix string itself. Changing a suffix string means changing these
						// values to match.
						lineAvailable = lineAvailable.Remove(lineAvailable.Length - PaneManagerContextEditor.SaveLine(2637462), PaneManagerContextEditor.SaveLine(2637466));
					}

					if (lineAvailable.EndsWith(IconConverterContextEditor.NavigateXmlFile(179492)))
					{
						managerInitialized = PaneManagerContextEditor.SaveLine(2637470) != 0;
						lineAvailable = lineAvailable.Remove(lineAvailable.Length - PaneManagerContextEditor.SaveLine(2637474), PaneManagerContextEditor.SaveLine(2637478));
					}

					if (lineAvailable.EndsWith(IconConverterContextEditor.NavigateXmlFile(652024)))
					{
						lastPropStore = PaneManagerContextEditor.SaveLine(2637482) != 0;
						lineAvailable = lineAvailable.Remove(lineAvailable.Length - PaneManagerContextEditor.SaveLine(2637486), PaneManagerContextEditor.SaveLine(2637490));
					}

					if (lineAvailable.EndsWith(IconConverterContextEditor.NavigateXmlFile(179514)))
					{
						activeMessage = PaneManagerContextEditor.SaveLine(2637494) != 0;
						lineAvailable = lineAvailable.Remove(lineAvailable.Length - PaneManagerContextEditor.SaveLine(2637498), PaneManagerContextEditor.SaveLine(2637502));
					}

					// These last two suffixes are stripped without setting any flag, so nothing is
					// appended back for them.
					if (lineAvailable.EndsWith(IconConverterContextEditor.NavigateXmlFile(48417)))
					{
						lineAvailable = lineAvailable.Remove(lineAvailable.Length - PaneManagerContextEditor.SaveLine(2637506), PaneManagerContextEditor.SaveLine(2637510));
					}

					if (lineAvailable.EndsWith(IconConverterContextEditor.NavigateXmlFile(48422)))
					{
						lineAvailable = lineAvailable.Remove(lineAvailable.Length - PaneManagerContextEditor.SaveLine(2637514), PaneManagerContextEditor.SaveLine(2637518));
					}

					// Removes a fixed count of characters at the position where the substring was
					// found. This happens only when the comparison of that position with looked-up
					// values passes.
					int schemes = lineAvailable.IndexOf(IconConverterContextEditor.NavigateXmlFile(652043));
					if ((schemes == PaneManagerContextEditor.SaveLine(2637522) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2637526))
					{
						lineAvailable = lineAvailable.Remove(schemes, PaneManagerContextEditor.SaveLine(2637530));
					}

					// The suffixes are appended in this fixed order, whatever order they were
					// stripped in.
					if (managerInitialized)
					{
						lineAvailable += IconConverterContextEditor.NavigateXmlFile(652050);
					}

					if (lastPropStore)
					{
						lineAvailable += IconConverterContextEditor.NavigateXmlFile(652061);
					}

					if (activeMessage)
					{
						lineAvailable += IconConverterContextEditor.NavigateXmlFile(652080);
					}
				}

				return lineAvailable;
			}
		}

		/// <summary>
		/// Setting this also resets SelectMenuItem to the same value. A later DisableAssistant call
		/// can change SelectMenuItem on its own.
		/// </summary>
		public double ProcessMenu
		{
			get
			{
				return this.componentColors;
			}

			internal set
			{
				this.componentColors = value;
				this.childVariable = this.componentColors;
			}
		}

		public double SelectMenuItem
		{
			get
			{
				return this.childVariable;
			}
		}

		/// <summary>
		/// Stores the first argument as SelectMenuItem and computes the threshold that BuildBitmap
		/// returns as first × second ÷ a looked-up divisor. For example, 10 and 0.5 give 5 divided
		/// by that divisor. SymbolInvoker.RemoveProcess compares gaps between resolvers against
		/// this threshold.
		/// </summary>
		internal void DisableAssistant(double lineAvailable, double managerInitialized)
		{
			this.childVariable = lineAvailable;
			this.dataHeader = lineAvailable * managerInitialized / PaneManagerContextEditor.AttachDrive(2637534);
		}

		/// <summary>
		/// The four points ResolveNetwork takes from the items' ExitAssistant arrays. DisposeGroup
		/// and SymbolInvoker.ToggleDatabase read them.
		/// </summary>
		public ActionList[] AddAssembly
		{
			get
			{
				return this.messageCollection;
			}

			internal set
			{
				this.messageCollection = value;
			}
		}

		public ActionList[] CopyMethod
		{
			get
			{
				return this.activeManager;
			}

			internal set
			{
				this.activeManager = value;
			}
		}

		/// <summary>
		/// Builds the axis-aligned box around the four AddAssembly points from the minimum and
		/// maximum of each coordinate. For example, points (1,2), (4,2), (4,6) and (1,6) give
		/// NetworkScope(1, 2, 3, 4). Min and max do not depend on slot order, so either mapping in
		/// ResolveNetwork gives the same box. Returns null only when the array has been set to
		/// null.
		/// </summary>
		public NetworkScope DisposeGroup
		{
			get
			{
				NetworkScope lineAvailable = null;
				if (this.messageCollection != null)
				{
					ActionList managerInitialized = this.messageCollection[PaneManagerContextEditor.SaveLine(2637542)];
					ActionList activeMessage = this.messageCollection[PaneManagerContextEditor.SaveLine(2637546)];
					ActionList lastPropStore = this.messageCollection[PaneManagerContextEditor.SaveLine(2637550)];
					ActionList childVariable = this.messageCollection[PaneManagerContextEditor.SaveLine(2637554)];
					double messageCollection = Math.Min(Math.Min(managerInitialized.SaveLine, lastPropStore.SaveLine), Math.Min(childVariable.SaveLine, activeMessage.SaveLine));
					double activeManager = Math.Min(Math.Min(managerInitialized.RebuildAddin, lastPropStore.RebuildAddin), Math.Min(childVariable.RebuildAddin, activeMessage.RebuildAddin));
					double commaChar = Math.Max(Math.Max(managerInitialized.SaveLine, lastPropStore.SaveLine), Math.Max(childVariable.SaveLine, activeMessage.SaveLine));
					double resourcePath = Math.Max(Math.Max(managerInitialized.RebuildAddin, lastPropStore.RebuildAddin), Math.Max(childVariable.RebuildAddin, activeMessage.RebuildAddin));
					lineAvailable = new NetworkScope(messageCollection, activeManager, commaChar - messageCollection, resourcePath - activeManager);
				}

				return lineAvailable;
			}
		}

		/// <summary>
		/// Same bounding-box computation as DisposeGroup, applied to the CopyMethod points taken
		/// from the items' EditSymbol arrays.
		/// </summary>
		public NetworkScope SaveAspect
		{
			get
			{
				NetworkScope lineAvailable = null;
				if (this.activeManager != null)
				{
					ActionList managerInitialized = this.activeManager[PaneManagerContextEditor.SaveLine(2637558)];
					ActionList activeMessage = this.activeManager[PaneManagerContextEditor.SaveLine(2637562)];
					ActionList lastPropStore = this.activeManager[PaneManagerContextEditor.SaveLine(2637566)];
					ActionList childVariable = this.activeManager[PaneManagerContextEditor.SaveLine(2637570)];
					double activeManager = Math.Min(Math.Min(managerInitialized.SaveLine, lastPropStore.SaveLine), Math.Min(childVariable.SaveLine, activeMessage.SaveLine));
					double lowestPosition = Math.Min(Math.Min(managerInitialized.RebuildAddin, lastPropStore.RebuildAddin), Math.Min(childVariable.RebuildAddin, activeMessage.RebuildAddin));
					double commaChar = Math.Max(Math.Max(managerInitialized.SaveLine, lastPropStore.SaveLine), Math.Max(childVariable.SaveLine, activeMessage.SaveLine));
					double resourcePath = Math.Max(Math.Max(managerInitialized.RebuildAddin, lastPropStore.RebuildAddin), Math.Max(childVariable.RebuildAddin, activeMessage.RebuildAddin));
					lineAvailable = new NetworkScope(activeManager, lowestPosition, commaChar - activeManager, resourcePath - lowestPosition);
				}

				return lineAvailable;
			}
		}

		/// <summary>
		/// The setter stores the list and rebuilds HidePartition by appending each item's
		/// DisposeMethod text. The loop's start index and step both come from SaveLine. It does not
		/// refresh the corner points, so ResolveNetwork has to be called afterwards, as
		/// DetachRegistry does.
		/// </summary>
		public StoreInvoker OrderComponent
		{
			get
			{
				return this.addressAvailable;
			}

			internal set
			{
				this.addressAvailable = value;
				StringBuilder lineAvailable = new StringBuilder();
				for (int managerInitialized = PaneManagerContextEditor.SaveLine(2637574); managerInitialized < this.addressAvailable.Count; managerInitialized += PaneManagerContextEditor.SaveLine(2637578))
				{
					StringBuilder activeMessage = lineAvailable.Append(this.addressAvailable[managerInitialized].DisposeMethod);
				}

				this.managerInitialized = lineAvailable.ToString();
			}
		}

		public DockingPaneStack ExitToolbar
		{
			get
			{
				return this.lockMap;
			}

			internal set
			{
				this.lockMap = value;
			}
		}

		public FormFactory EditBuilder
		{
			get
			{
				return this.rootUri;
			}

			internal set
			{
				this.rootUri = value;
			}
		}

		public AddinProvider FreeView
		{
			get
			{
				return this.currentName;
			}

			internal set
			{
				this.currentName = value;
			}
		}

		/// <summary>
		/// The index ShowConnection uses to pick one element when the looked-up entry is a
		/// SolutionList.
		/// </summary>
		public int RemoveGroup
		{
			get
			{
				return this.categoryEnabled;
			}

			internal set
			{
				this.categoryEnabled = value;
			}
		}

		/// <summary>
		/// Resolves and caches a StreamService. Whether a cached value is returned directly or the
		/// lookup runs again depends on a looked-up value. The lookup walks ResolveImage up to the
		/// root stack, reads that root as a PaneInvoker, fetches an entry keyed by this resolver's
		/// own stack's SelectIcon, and looks that entry up in the root's FormatTeltanex dictionary.
		/// </summary>
		public StreamService ShowConnection
		{
			get
			{
				if ((this.childAddress != null ? PaneManagerContextEditor.SaveLine(2637582) : (this.lineAvailable != null ? 1 : 0)) != 0)
				{
					TextFileStack lineAvailable = this.lineAvailable;
					while (lineAvailable.ResolveImage != null)
					{
						lineAvailable = lineAvailable.ResolveImage;
					}

					PaneInvoker managerInitialized = lineAvailable as PaneInvoker;
					DeviceSet activeMessage = managerInitialized.PublishProcess.AddMethod;
					if (activeMessage != null)
					{
						// The key comes from the stack this resolver holds, not from the root
						// reached by the walk above.
						int lastPropStore = this.lineAvailable.SelectIcon;
						ReferenceOptions childVariable = activeMessage.AttachNetwork;
						if ((childVariable == null ? PaneManagerContextEditor.SaveLine(2637594) : ((lastPropStore == PaneManagerContextEditor.SaveLine(2637586) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2637590) ? 1 : 0)) != 0)
						{
							OptionsConverter messageCollection = childVariable.ReplaceComponent(lastPropStore);
							AddinHelper activeManager = messageCollection as AddinHelper;
							SolutionList addressAvailable = messageCollection as SolutionList;
							// When the entry is a SolutionList and RemoveGroup lies within
							// 0..OpenQueue-1, that element replaces the direct AddinHelper cast.
							// Depending on the first looked-up value, the range check may be
							// bypassed.
							if ((!(addressAvailable != null && this.categoryEnabled >= PaneManagerContextEditor.SaveLine(2637598)) ? PaneManagerContextEditor.SaveLine(2637602) : (this.categoryEnabled < addressAvailable.OpenQueue ? 1 : 0)) != 0)
							{
								activeManager = addressAvailable[this.categoryEnabled] as AddinHelper;
							}

							if (activeManager != null)
							{
								// TryGetValue writes straight into the cache field, so a miss
								// stores the default value, null.
								managerInitialized.PublishProcess.FormatTeltanex.TryGetValue(activeManager, out this.childAddress);
							}
						}
					}
				}

				return this.childAddress;
			}
		}

		/// <summary>
		/// The starting node that CloneMenuItem searches.
		/// </summary>
		internal AddinHelper SelectProcess
		{
			get
			{
				return this.logHeader;
			}

			set
			{
				this.logHeader = value;
			}
		}

		/// <summary>
		/// Chooses which of the two corner mappings ResolveNetwork uses.
		/// </summary>
		internal bool DetachVector
		{
			get
			{
				return this.sessionEnabled;
			}

			set
			{
				this.sessionEnabled = value;
			}
		}

		/// <summary>
		/// Returns the threshold computed by DisableAssistant. It stays 0 until that method runs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double BuildBitmap()
		{
			return this.dataHeader;
		}

		/// <summary>
		/// Returns the joined text, which is null until OrderComponent is assigned.
		/// </summary>
		public override string ToString()
		{
			return this.managerInitialized;
		}

		/// <summary>
		/// Starts at SelectProcess. If that node's previousOptions entry is a SolutionList that
		/// passes a count test, it descends into one of its elements. It then reads the log child
		/// and tries the keys wrapperPosition, parentFilter and currentSession in that order for a
		/// WindowType. Returns null when any step finds nothing.
		/// </summary>
		public byte[] CloneMenuItem()
		{
			byte[] lineAvailable = null;
			AddinHelper managerInitialized = this.logHeader;
			SolutionList activeMessage = managerInitialized[SelectionLoader.previousOptions] as SolutionList;
			if ((activeMessage == null ? PaneManagerContextEditor.SaveLine(2637610) : (activeMessage.OpenQueue > PaneManagerContextEditor.SaveLine(2637606) ? 1 : 0)) != 0)
			{
				managerInitialized = activeMessage[PaneManagerContextEditor.SaveLine(2637614)] as AddinHelper;
			}

			if (managerInitialized != null)
			{
				AddinHelper lastPropStore = managerInitialized[SelectionLoader.log] as AddinHelper;
				if (lastPropStore != null)
				{
					WindowType childVariable = lastPropStore[SelectionLoader.wrapperPosition] as WindowType;
					if (childVariable == null)
					{
						childVariable = lastPropStore[SelectionLoader.parentFilter] as WindowType;
						if (childVariable == null)
						{
							childVariable = lastPropStore[SelectionLoader.currentSession] as WindowType;
						}
					}

					if (childVariable != null)
					{
						TeltanexManager messageCollection = childVariable.SaveMenu;
						// The buffer is sized to the stream's Length. Reading starts at a
						// looked-up offset, and afterwards Position is set to a looked-up value so
						// later readers begin from there.
						lineAvailable = new byte[messageCollection.Length];
						int activeManager = messageCollection.Read(lineAvailable, PaneManagerContextEditor.SaveLine(2637618), lineAvailable.Length);
						messageCollection.Position = PaneManagerContextEditor.SaveLine(2637622);
					}
				}
			}

			return lineAvailable;
		}

		/// <summary>
		/// Returns a resolver covering a sub-range of items. A start below a looked-up bound is
		/// replaced by a looked-up value, and the count is trimmed to what remains. For example,
		/// with 5 items, start 3 and count 4 give 3+4 &gt; 5, so the count becomes 2 and items 3
		/// and 4 are used. When start is 0 and the count equals the full count, this same instance
		/// is returned.
		/// </summary>
		public AddinResolver DetachRegistry(int lineAvailable, int managerInitialized)
		{
			if (lineAvailable < PaneManagerContextEditor.SaveLine(2637626))
			{
				lineAvailable = PaneManagerContextEditor.SaveLine(2637630);
			}

			if (lineAvailable + managerInitialized > this.addressAvailable.Count)
			{
				managerInitialized = this.addressAvailable.Count - lineAvailable;
			}

			if ((lineAvailable != 0 ? PaneManagerContextEditor.SaveLine(2637634) : (managerInitialized == this.addressAvailable.Count ? 1 : 0)) != 0)
			{
				return this;
			}
			else
			{
				// Only these fields are carried over. The others, including the flag
				// ResolveNetwork reads, RemoveGroup and the BuildBitmap threshold, start from
				// constructor defaults.
				AddinResolver activeMessage = new AddinResolver(this.lineAvailable);
				activeMessage.DetachStore = this.activeMessage;
				activeMessage.ProcessMenu = this.componentColors;
				activeMessage.ExitToolbar = this.lockMap;
				activeMessage.EditBuilder = this.rootUri;
				List<ProjectFactory> lastPropStore = new List<ProjectFactory>();
				for (int childVariable = lineAvailable; childVariable < lineAvailable + managerInitialized; childVariable += PaneManagerContextEditor.SaveLine(2637638))
				{
					lastPropStore.Add(this.addressAvailable[childVariable]);
				}

				// Assigning the list rebuilds the new resolver's text. ResolveNetwork then
				// recomputes its corner points from the new first and last items.
				activeMessage.OrderComponent = new StoreInvoker(lastPropStore);
				activeMessage.ResolveNetwork();
				return activeMessage;
			}
		}

		/// <summary>
		/// When there are more items than a looked-up count, fills the four slots of each array
		/// with corner points from the first and last items, in one of two mappings chosen by
		/// DetachVector. Otherwise it fills all eight slots with new ActionList values built from
		/// looked-up pairs. An empty OrderComponent list reaches that branch only if the looked-up
		/// count is not negative.
		/// </summary>
		internal void ResolveNetwork()
		{
			if (this.addressAvailable.Count > PaneManagerContextEditor.SaveLine(2637642))
			{
				if (this.sessionEnabled)
				{
					this.messageCollection[PaneManagerContextEditor.SaveLine(2637646)] = this.addressAvailable[this.addressAvailable.Count - PaneManagerContextEditor.SaveLine(2637650)].ExitAssistant[PaneManagerContextEditor.SaveLine(2637654)];
					this.messageCollection[PaneManagerContextEditor.SaveLine(2637658)] = this.addressAvailable[this.addressAvailable.Count - PaneManagerContextEditor.SaveLine(2637662)].ExitAssistant[PaneManagerContextEditor.SaveLine(2637666)];
					this.messageCollection[PaneManagerContextEditor.SaveLine(2637670)] = this.addressAvailable[PaneManagerContextEditor.SaveLine(2637674)].ExitAssistant[PaneManagerContextEditor.SaveLine(2637678)];
					this.messageCollection[PaneManagerContextEditor.SaveLine(2637682)] = this.addressAvailable[PaneManagerContextEditor.SaveLine(2637686)].ExitAssistant[PaneManagerContextEditor.SaveLine(2637690)];
					this.activeManager[PaneManagerContextEditor.SaveLine(2637694)] = this.addressAvailable[this.addressAvailable.Count - PaneManagerContextEditor.SaveLine(2637698)].EditSymbol[PaneManagerContextEditor.SaveLine(2637702)];
					this.activeManager[PaneManagerContextEditor.SaveLine(2637706)] = this.addressAvailable[this.addressAvailable.Count - PaneManagerContextEditor.SaveLine(2637710)].EditSymbol[PaneManagerContextEditor.SaveLine(2637714)];
					this.activeManager[PaneManagerContextEditor.SaveLine(2637718)] = this.addressAvailable[PaneManagerContextEditor.SaveLine(2637722)].EditSymbol[PaneManagerContextEditor.SaveLine(2637726)];
					this.activeManager[PaneManagerContextEditor.SaveLine(2637730)] = this.addressAvailable[PaneManagerContextEditor.SaveLine(2637734)].EditSymbol[PaneManagerContextEditor.SaveLine(2637738)];
				}
				else
				{
					this.messageCollection[PaneManagerContextEditor.SaveLine(2637742)] = this.addressAvailable[PaneManagerContextEditor.SaveLine(2637746)].ExitAssistant[PaneManagerContextEditor.SaveLine(2637750)];
					this.messageCollection[PaneManagerContextEditor.SaveLine(2637754)] = this.addressAvailable[this.addressAvailable.Count - PaneManagerContextEditor.SaveLine(2637758)].ExitAssistant[PaneManagerContextEditor.SaveLine(2637762)];
					this.messageCollection[PaneManagerContextEditor.SaveLine(2637766)] = this.addressAvailable[this.addressAvailable.Count - PaneManagerContextEditor.SaveLine(2637770)].ExitAssistant[PaneManagerContextEditor.SaveLine(2637774)];
					this.messageCollection[PaneManagerContextEditor.SaveLine(2637778)] = this.addressAvailable[PaneManagerContextEditor.SaveLine(2637782)].ExitAssistant[PaneManagerContextEditor.SaveLine(2637786)];
					this.activeManager[PaneManagerContextEditor.SaveLine(2637790)] = this.addressAvailable[PaneManagerContextEditor.SaveLine(2637794)].EditSymbol[PaneManagerContextEditor.SaveLine(2637798)];
					this.activeManager[PaneManagerContextEditor.SaveLine(2637802)] = this.addressAvailable[this.addressAvailable.Count - PaneManagerContextEditor.SaveLine(2637806)].EditSymbol[PaneManagerContextEditor.SaveLine(2637810)];
					this.activeManager[PaneManagerContextEditor.SaveLine(2637814)] = this.addressAvailable[this.addressAvailable.Count - PaneManagerContextEditor.SaveLine(2637818)].EditSymbol[PaneManagerContextEditor.SaveLine(2637822)];
					this.activeManager[PaneManagerContextEditor.SaveLine(2637826)] = this.addressAvailable[PaneManagerContextEditor.SaveLine(2637830)].EditSymbol[PaneManagerContextEditor.SaveLine(2637834)];
				}
			}
			else
			{
				this.messageCollection[PaneManagerContextEditor.SaveLine(2637838)] = new ActionList(PaneManagerContextEditor.AttachDrive(2637842), PaneManagerContextEditor.AttachDrive(2637850));
				this.messageCollection[PaneManagerContextEditor.SaveLine(2637858)] = new ActionList(PaneManagerContextEditor.AttachDrive(2637862), PaneManagerContextEditor.AttachDrive(2637870));
				this.messageCollection[PaneManagerContextEditor.SaveLine(2637878)] = new ActionList(PaneManagerContextEditor.AttachDrive(2637882), PaneManagerContextEditor.AttachDrive(2637890));
				this.messageCollection[PaneManagerContextEditor.SaveLine(2637898)] = new ActionList(PaneManagerContextEditor.AttachDrive(2637902), PaneManagerContextEditor.AttachDrive(2637910));
				this.activeManager[PaneManagerContextEditor.SaveLine(2637918)] = new ActionList(PaneManagerContextEditor.AttachDrive(2637922), PaneManagerContextEditor.AttachDrive(2637930));
				this.activeManager[PaneManagerContextEditor.SaveLine(2637938)] = new ActionList(PaneManagerContextEditor.AttachDrive(2637942), PaneManagerContextEditor.AttachDrive(2637950));
				this.activeManager[PaneManagerContextEditor.SaveLine(2637958)] = new ActionList(PaneManagerContextEditor.AttachDrive(2637962), PaneManagerContextEditor.AttachDrive(2637970));
				this.activeManager[PaneManagerContextEditor.SaveLine(2637978)] = new ActionList(PaneManagerContextEditor.AttachDrive(2637982), PaneManagerContextEditor.AttachDrive(2637990));
			}
		}

		/// <summary>
		/// Tests the first character of the joined text against two looked-up values. For text too
		/// short to pass the length check, it keeps a looked-up default.
		/// </summary>
		internal bool ViewVector
		{
			get
			{
				bool lineAvailable = PaneManagerContextEditor.SaveLine(2637998) != 0;
				if (this.managerInitialized.Length > PaneManagerContextEditor.SaveLine(2638002))
				{
					lineAvailable = (this.managerInitialized[PaneManagerContextEditor.SaveLine(2638006)] == PaneManagerContextEditor.SaveLine(2638010) ? PaneManagerContextEditor.SaveLine(2638022) : (this.managerInitialized[PaneManagerContextEditor.SaveLine(2638014)] == PaneManagerContextEditor.SaveLine(2638018) ? 1 : 0)) != 0;
				}

				return lineAvailable;
			}
		}

		/// <summary>
		/// Same test as ViewVector, applied to the last character of the joined text.
		/// </summary>
		internal bool LoadReference
		{
			get
			{
				bool lineAvailable = PaneManagerContextEditor.SaveLine(2638026) != 0;
				if (this.managerInitialized.Length > PaneManagerContextEditor.SaveLine(2638030))
				{
					lineAvailable = (this.managerInitialized[this.managerInitialized.Length - PaneManagerContextEditor.SaveLine(2638034)] == PaneManagerContextEditor.SaveLine(2638038) ? PaneManagerContextEditor.SaveLine(2638050) : (this.managerInitialized[this.managerInitialized.Length - PaneManagerContextEditor.SaveLine(2638042)] == PaneManagerContextEditor.SaveLine(2638046) ? 1 : 0)) != 0;
				}

				return lineAvailable;
			}
		}

		/// <summary>
		/// The stack whose ResolveImage chain ShowConnection walks.
		/// </summary>
		private TextFileStack lineAvailable;
		/// <summary>
		/// Joined item text, set only by the OrderComponent setter.
		/// </summary>
		private string managerInitialized;
		private string activeMessage;
		private double componentColors;
		private double childVariable;
		private ActionList[] messageCollection;
		private ActionList[] activeManager;
		/// <summary>
		/// The items. This must be set before DetachRegistry, ResolveNetwork or the length checks
		/// run, since they read Count without a null check.
		/// </summary>
		private StoreInvoker addressAvailable;
		private DockingPaneStack lockMap;
		private FormFactory rootUri;
		private AddinProvider currentName;
		private int categoryEnabled;
		/// <summary>
		/// The cached ShowConnection result.
		/// </summary>
		private StreamService childAddress;

		private AddinHelper logHeader;
		private bool sessionEnabled;
		private double dataHeader;
	}

	/// <summary>
	/// Read-only view over a list of resolvers. ReadOnlyCollection wraps the given list instead of
	/// copying it, so later changes to that list show through.
	/// </summary>
	public class ProjectQueue : ReadOnlyCollection<AddinResolver>
	{
		public ProjectQueue(IList<AddinResolver> lineAvailable)
			: base(lineAvailable)
		{
		}
	}

	/// <summary>
	/// One text piece with two four-point arrays: ExitAssistant and EditSymbol. Its text, its
	/// points and the distances between chosen points are read by AddinResolver.
	/// </summary>
	public sealed class ProjectFactory
	{
		/// <summary>
		/// Both arrays start with four fresh ActionList entries, so the distance properties and
		/// ResolveNetwork can index them straight away.
		/// </summary>
		internal ProjectFactory()
		{
			this.childVariable = new ActionList[] { new ActionList(), new ActionList(), new ActionList(), new ActionList() };
			this.messageCollection = new ActionList[] { new ActionList(), new ActionList(), new ActionList(), new ActionList() };
			this.counterExtender = PaneManagerContextEditor.SaveLine(2638238);
			this.componentColors = PaneManagerContextEditor.SaveLine(2638242) != 0;
		}

		public int ToggleDatabase
		{
			get
			{
				return this.lineAvailable;
			}

			set
			{
				this.lineAvailable = value;
			}
		}

		internal bool EditConfig
		{
			get
			{
				return this.componentColors;
			}

			set
			{
				this.componentColors = value;
			}
		}

		internal int RemoveProcess
		{
			get
			{
				return this.counterExtender;
			}

			set
			{
				this.counterExtender = value;
			}
		}

		public string DisposeMethod
		{
			get
			{
				return this.lastPropStore;
			}

			internal set
			{
				this.lastPropStore = value;
			}
		}

		public ActionList[] ExitAssistant
		{
			get
			{
				return this.childVariable;
			}

			internal set
			{
				this.childVariable = value;
			}
		}

		public ActionList[] EditSymbol
		{
			get
			{
				return this.messageCollection;
			}

			internal set
			{
				this.messageCollection = value;
			}
		}

		/// <summary>
		/// Euclidean distance between two ExitAssistant points chosen by looked-up indices, using
		/// SaveLine and RebuildAddin as the two coordinates. For example, (0,0) and (3,4) give
		/// √(9+16) = 5. The indices must stay within the array's bounds.
		/// </summary>
		public double AttachNetwork
		{
			get
			{
				return Math.Sqrt((this.childVariable[PaneManagerContextEditor.SaveLine(2638102)].SaveLine - this.childVariable[PaneManagerContextEditor.SaveLine(2638106)].SaveLine) * (this.childVariable[PaneManagerContextEditor.SaveLine(2638110)].SaveLine - this.childVariable[PaneManagerContextEditor.SaveLine(2638114)].SaveLine) + (this.childVariable[PaneManagerContextEditor.SaveLine(2638118)].RebuildAddin - this.childVariable[PaneManagerContextEditor.SaveLine(2638122)].RebuildAddin) * (this.childVariable[PaneManagerContextEditor.SaveLine(2638126)].RebuildAddin - this.childVariable[PaneManagerContextEditor.SaveLine(2638130)].RebuildAddin));
			}
		}

		/// <summary>
		/// Same distance formula as AttachNetwork, applied to a second pair of ExitAssistant
		/// points.
		/// </summary>
		public double ReduceDialog
		{
			get
			{
				return Math.Sqrt((this.childVariable[PaneManagerContextEditor.SaveLine(2638134)].SaveLine - this.childVariable[PaneManagerContextEditor.SaveLine(2638138)].SaveLine) * (this.childVariable[PaneManagerContextEditor.SaveLine(2638142)].SaveLine - this.childVariable[PaneManagerContextEditor.SaveLine(2638146)].SaveLine) + (this.childVariable[PaneManagerContextEditor.SaveLine(2638150)].RebuildAddin - this.childVariable[PaneManagerContextEditor.SaveLine(2638154)].RebuildAddin) * (this.childVariable[PaneManagerContextEditor.SaveLine(2638158)].RebuildAddin - this.childVariable[PaneManagerContextEditor.SaveLine(2638162)].RebuildAddin));
			}
		}

		/// <summary>
		/// Same distance formula, applied to two EditSymbol points.
		/// </summary>
		public double JoinEmulator
		{
			get
			{
				return Math.Sqrt((this.messageCollection[PaneManagerContextEditor.SaveLine(2638166)].SaveLine - this.messageCollection[PaneManagerContextEditor.SaveLine(2638170)].SaveLine) * (this.messageCollection[PaneManagerContextEditor.SaveLine(2638174)].SaveLine - this.messageCollection[PaneManagerContextEditor.SaveLine(2638178)].SaveLine) + (this.messageCollection[PaneManagerContextEditor.SaveLine(2638182)].RebuildAddin - this.messageCollection[PaneManagerContextEditor.SaveLine(2638186)].RebuildAddin) * (this.messageCollection[PaneManagerContextEditor.SaveLine(2638190)].RebuildAddin - this.messageCollection[PaneManagerContextEditor.SaveLine(2638194)].RebuildAddin));
			}
		}

		/// <summary>
		/// Returns the text piece, which is null until DisposeMethod is set.
		/// </summary>
		public override string ToString()
		{
			return this.lastPropStore;
		}

		private int lineAvailable;
		private bool componentColors;
		private int counterExtender;
		private string lastPropStore;
		private ActionList[] childVariable;
		private ActionList[] messageCollection;
	}

	/// <summary>
	/// The publicly read-only list of ProjectFactory items. The internal methods modify the wrapped
	/// list directly, so they work only when that list accepts changes, as the List built in
	/// DetachRegistry does. They do not rebuild the owning resolver's text or corners; reassigning
	/// OrderComponent and calling ResolveNetwork does that.
	/// </summary>
	public sealed class StoreInvoker : ReadOnlyCollection<ProjectFactory>
	{
		internal StoreInvoker(IList<ProjectFactory> lineAvailable)
			: base(lineAvailable)
		{
		}

		internal void OrderPartition(int lineAvailable, ProjectFactory managerInitialized)
		{
			this.Items.Insert(lineAvailable, managerInitialized);
		}

		internal void NavigateXmlFile(int lineAvailable)
		{
			this.Items.RemoveAt(lineAvailable);
		}
	}

	/// <summary>
	/// Groups resolvers from a ProjectQueue. Corner arrays copied from its first and last resolvers
	/// are built on first access and then cached, and RemoveProcess joins the resolvers' text.
	/// </summary>
	public class SymbolInvoker
	{
		internal SymbolInvoker()
		{
		}

		public string ReplaceComponent
		{
			get
			{
				return this.lineAvailable;
			}
		}

		/// <summary>
		/// Setting a new queue does not clear the cached corner arrays or the joined text.
		/// </summary>
		public ProjectQueue AttachDrive
		{
			get
			{
				return this.managerInitialized;
			}

			internal set
			{
				this.managerInitialized = value;
			}
		}

		/// <summary>
		/// On first access, builds an array whose size comes from SaveLine. Each entry is a new
		/// ActionList made from an AddAssembly point of the first or last resolver. The cached
		/// array is returned from then on, so the queue needs at least one resolver before the
		/// first call.
		/// </summary>
		public ActionList[] ToggleDatabase
		{
			get
			{
				if (this.activeMessage == null)
				{
					this.activeMessage = new ActionList[PaneManagerContextEditor.SaveLine(2638246)];
					this.activeMessage[PaneManagerContextEditor.SaveLine(2638250)] = new ActionList(this.managerInitialized[PaneManagerContextEditor.SaveLine(2638254)].AddAssembly[PaneManagerContextEditor.SaveLine(2638258)]);
					this.activeMessage[PaneManagerContextEditor.SaveLine(2638262)] = new ActionList(this.managerInitialized[PaneManagerContextEditor.SaveLine(2638266)].AddAssembly[PaneManagerContextEditor.SaveLine(2638270)]);
					this.activeMessage[PaneManagerContextEditor.SaveLine(2638274)] = new ActionList(this.managerInitialized[this.managerInitialized.Count - PaneManagerContextEditor.SaveLine(2638278)].AddAssembly[PaneManagerContextEditor.SaveLine(2638282)]);
					this.activeMessage[PaneManagerContextEditor.SaveLine(2638286)] = new ActionList(this.managerInitialized[this.managerInitialized.Count - PaneManagerContextEditor.SaveLine(2638290)].AddAssembly[PaneManagerContextEditor.SaveLine(2638294)]);
				}

				return this.activeMessage;
			}
		}

		/// <summary>
		/// Same lazy build as ToggleDatabase, using each resolver's CopyMethod points.
		/// </summary>
		public ActionList[] EditConfig
		{
			get
			{
				if (this.lastPropStore == null)
				{
					this.lastPropStore = new ActionList[PaneManagerContextEditor.SaveLine(2638298)];
					this.lastPropStore[PaneManagerContextEditor.SaveLine(2638302)] = new ActionList(this.managerInitialized[PaneManagerContextEditor.SaveLine(2638306)].CopyMethod[PaneManagerContextEditor.SaveLine(2638310)]);
					this.lastPropStore[PaneManagerContextEditor.SaveLine(2638314)] = new ActionList(this.managerInitialized[PaneManagerContextEditor.SaveLine(2638318)].CopyMethod[PaneManagerContextEditor.SaveLine(2638322)]);
					this.lastPropStore[PaneManagerContextEditor.SaveLine(2638326)] = new ActionList(this.managerInitialized[this.managerInitialized.Count - PaneManagerContextEditor.SaveLine(2638330)].CopyMethod[PaneManagerContextEditor.SaveLine(2638334)]);
					this.lastPropStore[PaneManagerContextEditor.SaveLine(2638338)] = new ActionList(this.managerInitialized[this.managerInitialized.Count - PaneManagerContextEditor.SaveLine(2638342)].CopyMethod[PaneManagerContextEditor.SaveLine(2638346)]);
				}

				return this.lastPropStore;
			}
		}

		/// <summary>
		/// Returns the text RemoveProcess built, which is null until it runs.
		/// </summary>
		public override string ToString()
		{
			return this.lineAvailable;
		}

		/// <summary>
		/// Joins the resolvers' HidePartition text into ReplaceComponent. Element i−1 is read for
		/// each i, so the looked-up starting index has to be at least 1.
		/// </summary>
		internal void RemoveProcess()
		{
			StringBuilder lineAvailable = new StringBuilder();
			if (this.managerInitialized.Count > PaneManagerContextEditor.SaveLine(2638350))
			{
				StringBuilder resourcePath = lineAvailable.Append(this.managerInitialized[PaneManagerContextEditor.SaveLine(2638354)].HidePartition);
			}

			for (int managerInitialized = PaneManagerContextEditor.SaveLine(2638358); managerInitialized < this.managerInitialized.Count; managerInitialized += PaneManagerContextEditor.SaveLine(2638390))
			{
				// Compares the gap between one corner coordinate of resolver i and of resolver i−1
				// with resolver i's own BuildBitmap threshold. For example, positions 100 and 112
				// with a threshold of 5 give 12 > 5, so the inner test runs.
				if (Math.Abs(this.managerInitialized[managerInitialized].AddAssembly[PaneManagerContextEditor.SaveLine(2638362)].SaveLine - this.managerInitialized[managerInitialized - PaneManagerContextEditor.SaveLine(2638366)].AddAssembly[PaneManagerContextEditor.SaveLine(2638370)].SaveLine) > this.managerInitialized[managerInitialized].BuildBitmap())
				{
					// Empty text takes the looked-up branch. Otherwise the first character of the
					// text decides whether the extra string is appended before the text.
					if ((this.managerInitialized[managerInitialized].HidePartition.Length == 0 ? PaneManagerContextEditor.SaveLine(2638386) : ((this.managerInitialized[managerInitialized].HidePartition[PaneManagerContextEditor.SaveLine(2638374)] == PaneManagerContextEditor.SaveLine(2638378) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2638382) ? 1 : 0)) != 0)
					{
						StringBuilder ark = lineAvailable.Append(IconConverterContextEditor.NavigateXmlFile(1317));
					}
				}

				StringBuilder runText = lineAvailable.Append(this.managerInitialized[managerInitialized].HidePartition);
			}

			this.lineAvailable = lineAvailable.ToString();
		}

		private string lineAvailable;
		private ProjectQueue managerInitialized;
		private ActionList[] activeMessage;
		/// <summary>
		/// Lazily built copies of CopyMethod points, returned by EditConfig.
		/// </summary>
		private ActionList[] lastPropStore;
	}
}
