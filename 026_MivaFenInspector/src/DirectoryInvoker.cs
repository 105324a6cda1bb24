/*
 * Keeps a list of panes in step with a tree of AspectStack nodes reached from the owner's
 * ChangeDomain. Each tree node keeps its child list under currentGenerator, a numeric Component
 * count under generatorPosition and a parent link under urlSet. The InsertItem, SetItem,
 * RemoveItem and ClearItems overrides update the root list, parent links and ancestor counts
 * together with the collection. Inserts also merge a pane's shared resources and option groups
 * into the owner's registries, and RemoveProcess regroups the root's children under new
 * intermediate nodes.
 */
namespace MivaFen.Inspector {
	using System;
	using System.Collections.ObjectModel;

	public class DirectoryInvoker : Collection<PaneInvoker> {
		/// <summary>
		/// Owning ContextConverter. Every pane in the collection gets it as PublishProcess, and
		/// that link marks a pane as taken.
		/// </summary>
		ContextConverter lineAvailable;
		AspectStack managerInitialized;

		internal DirectoryInvoker(ContextConverter lineAvailable, bool managerInitialized, bool activeMessage, bool lastPropStore) {
			this.lineAvailable = lineAvailable;
			this.managerInitialized = lineAvailable.ChangeDomain.BuildBitmap[SelectionLoader.windowHandle] as AspectStack;
			int pageCount = this.managerInitialized.AttachConnection(IconConverterContextEditor.NavigateXmlFile(2103), PaneManagerContextEditor.SaveLine(6000));
			// A root without a child list is given an empty one and a fresh count, so later code
			// can cast the entries without extra checks.
			SolutionList pageList = this.managerInitialized[SelectionLoader.currentGenerator] as SolutionList;
			if (pageList == null) {
				pageList = new SolutionList();
				this.managerInitialized[SelectionLoader.currentGenerator] = pageList;
				this.managerInitialized[SelectionLoader.generatorPosition] = new Component(PaneManagerContextEditor.AttachDrive(6004));
			}

			// When ViewVector is present, the count from AttachConnection is replaced by the
			// number of its existing nodes, and the loop reads those nodes by index.
			if (lineAvailable.ChangeDomain.ViewVector != null) {
				pageCount = lineAvailable.ChangeDomain.ViewVector.FreeActivator.Count;
			}

			for (int addinHelper = PaneManagerContextEditor.SaveLine(6012); addinHelper < pageCount; addinHelper += PaneManagerContextEditor.SaveLine(6028)) {
				AspectStack programSources = lineAvailable.ChangeDomain.ViewVector.FreeActivator[addinHelper];
				int panelDock = managerInitialized ? PaneManagerContextEditor.SaveLine(6020) : PaneManagerContextEditor.SaveLine(6016);
				PaneInvoker paneInvoker = new PaneInvoker(programSources, panelDock, activeMessage, lastPropStore);
				paneInvoker.PublishProcess = lineAvailable;
				paneInvoker.ClearResource.FreeActivator = PaneManagerContextEditor.SaveLine(6024) != 0;
				// The base InsertItem bypasses the override, because these panes wrap nodes that
				// are already in the tree and must not be linked or counted again.
				base.InsertItem(addinHelper, paneInvoker);
			}
		}
		protected override void InsertItem(int index, PaneInvoker newItem) {
			// A pane that already has an owner belongs to a collection, so adding it twice, or to
			// a second collection, is refused.
			if (newItem.PublishProcess != null) {
				throw new System.InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(15610));
			}

			SolutionList lastPropStore = managerInitialized[SelectionLoader.currentGenerator] as SolutionList;
			// The pane is stored only when AttachBitmap's lookup of its node in the root list
			// returns the configured value; otherwise the call has no effect.
			if (lastPropStore.AttachBitmap(newItem.ClearResource) == PaneManagerContextEditor.SaveLine(5792)) {
				base.InsertItem(index, newItem);
				// The root list size decides placement. In one case the node goes straight into
				// the root list, gets the root as parent, and the root count is set to the list
				// size. In the other case AttachDrive places the node beside a neighbouring pane's
				// node.
				if (lastPropStore.OpenQueue == PaneManagerContextEditor.SaveLine(5796)) {
					lastPropStore.AddAspect(index, newItem.ClearResource);
					newItem.ClearResource[SelectionLoader.urlSet] = managerInitialized;
					managerInitialized[SelectionLoader.generatorPosition] = new Component((double)lastPropStore.OpenQueue);
				} else {
					AttachDrive(index, newItem.PublishBookmark);
				}

				newItem.PublishProcess = lineAvailable;
				// Each UnregisterTreeNode entry is registered with the owner's AttachNetwork map.
				// When the map already held a NodeProvider for the same key before registration,
				// that instance replaces the entry at the same index, so panes share one object.
				for (int miscellaneousUtils = PaneManagerContextEditor.SaveLine(5800); miscellaneousUtils < newItem.UnregisterTreeNode.Count; miscellaneousUtils += PaneManagerContextEditor.SaveLine(5804)) {
					NodeProvider pixelMap = lineAvailable.ExtractTemplate.AttachNetwork[newItem.UnregisterTreeNode[miscellaneousUtils].ClearResource];
					lineAvailable.ExtractTemplate.AttachNetwork.AttachDrive(newItem.UnregisterTreeNode[miscellaneousUtils]);
					if (pixelMap != null) {
						newItem.UnregisterTreeNode.ToggleDatabase(newItem.UnregisterTreeNode[miscellaneousUtils]);
						newItem.UnregisterTreeNode.RemoveProcess(miscellaneousUtils, pixelMap);
					}
				}

				// Option groups are merged into the owner's DeployNode registry, which is created
				// on first use. Entries inside an AssemblyCollection are registered without a
				// pane, so they are never swapped for a registered instance.
				if (newItem.CleanOptions.Count > PaneManagerContextEditor.SaveLine(5808)) {
					if (lineAvailable.DeployNode == null) {
						lineAvailable.DeployNode = new LineType();
					}

					for (int gs = PaneManagerContextEditor.SaveLine(5812); gs < newItem.CleanOptions.Count; gs += PaneManagerContextEditor.SaveLine(5828)) {
						AssemblyCollection mockElement = newItem.CleanOptions[gs] as AssemblyCollection;
						if (mockElement != null) {
							for (int j = PaneManagerContextEditor.SaveLine(5816); j < mockElement.ExitAssistant.Count; j += PaneManagerContextEditor.SaveLine(5824)) {
								SaveLine(mockElement.ExitAssistant[j] as TeltanexSettings, null, PaneManagerContextEditor.SaveLine(5820));
							}
						} else {
							SaveLine(newItem.CleanOptions[gs] as TeltanexSettings, newItem, gs);
						}
					}
				}
			}
		}
		/// <summary>
		/// Looks an option group up by its RebuildAddin key. An unknown group is added to the
		/// registry. A known group replaces the pane's entry at the given index with the registered
		/// instance, and with no pane nothing is replaced.
		/// </summary>
		private void SaveLine(TeltanexSettings cosObject, PaneInvoker managerInitialized, int activeMessage) {
			TeltanexSettings mivozaAdapter = lineAvailable.DeployNode.EditConfig.GetOptionalContentGroupForCosObject(cosObject.RebuildAddin);
			if (mivozaAdapter == null) {
				lineAvailable.DeployNode.EditConfig.Add(cosObject);
			} else if (managerInitialized != null) {
				managerInitialized.CleanOptions.RebuildAddin = PaneManagerContextEditor.SaveLine(5832) != 0;
				managerInitialized.CleanOptions[activeMessage] = mivozaAdapter;
				managerInitialized.CleanOptions.RebuildAddin = PaneManagerContextEditor.SaveLine(5836) != 0;
			}
		}
		/// <summary>
		/// Replaces a pane at the same position in this collection and in its page's parent list,
		/// then re-links the page to that parent and refreshes the root count from the page count.
		/// </summary>
		protected override void SetItem(int index, PaneInvoker newItem) {
			if (newItem.PublishProcess != null) {
				throw new System.InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(15610));
			}

			AddinHelper previousPage = this[index].PublishBookmark;
			// A page without a parent link is treated as a direct child of the root.
			AddinHelper parentPage = previousPage[SelectionLoader.urlSet] as AddinHelper ?? managerInitialized;
			base.SetItem(index, newItem);
			SolutionList lastPropStore = parentPage[SelectionLoader.currentGenerator] as SolutionList;
			// The new node takes the old node's slot in the parent list, so the page order is
			// kept.
			lastPropStore[lastPropStore.AttachBitmap(previousPage)] = newItem.ClearResource;
			newItem.ClearResource[SelectionLoader.urlSet] = parentPage;
			managerInitialized[SelectionLoader.generatorPosition] = new Component((double)Count);
			newItem.PublishProcess = lineAvailable;
		}
		protected override void RemoveItem(int index) {
			if (this[index].FindPartition == null) {
				throw new System.InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(15681));
			}

			// Shared resources and the owner link are released first. The pane is held in a local
			// because this[index] names a different pane after base.RemoveItem.
			this[index].UnregisterTreeNode.Clear();
			this[index].PublishProcess = null;
			PaneInvoker paneInvoker = this[index];
			base.RemoveItem(index);
			ToggleDatabase(paneInvoker);
			// References to the removed pane held by the owner's FreeActivator entries are cleared
			// after the tree is updated.
			EditConfig(lineAvailable.FreeActivator, paneInvoker);
		}
		protected override void ClearItems() {
			// Owner links are cleared before the base call, because the items cannot be reached
			// afterwards. The root list is then emptied and its count reset.
			for (int i = PaneManagerContextEditor.SaveLine(5840); i < Count; i += PaneManagerContextEditor.SaveLine(5844)) {
				this[i].PublishProcess = null;
			}

			base.ClearItems();
			SolutionList lastPropStore = managerInitialized[SelectionLoader.currentGenerator] as SolutionList;
			lastPropStore.DeployNode();
			managerInitialized[SelectionLoader.generatorPosition] = new Component(PaneManagerContextEditor.AttachDrive(5848));
		}
		/// <summary>
		/// Finds a pane by the reference identity of its node, not by equality; a node not in the
		/// list gives the configured fallback value.
		/// </summary>
		internal int RebuildAddin(AddinHelper entry) {
			for (int i = PaneManagerContextEditor.SaveLine(5856); i < Count; i += PaneManagerContextEditor.SaveLine(5860)) {
				if ((object)this[i].ClearResource == (object)entry) {
					return i;
				}
			}

			return PaneManagerContextEditor.SaveLine(5864);
		}
		/// <summary>
		/// Both overloads append through Add, so the new pane goes through InsertItem's owner check
		/// and tree linking; this overload uses Template.managerHandle.
		/// </summary>
		public PaneInvoker ReplaceComponent() {
			return ReplaceComponent(Template.managerHandle);
		}
		public PaneInvoker ReplaceComponent(Template paneIndex) {
			PaneInvoker paneInvoker = new PaneInvoker(paneIndex);
			Add(paneInvoker);
			return paneInvoker;
		}
		/// <summary>
		/// Links a new node beside an existing pane's node: the pane before itemIndex when the
		/// index passes the configured bound, otherwise the pane after it. The node is inserted
		/// into that neighbour's parent list at the neighbour's position plus the chosen offset.
		/// Then every ancestor count from that parent up to the root is raised, each by storing a
		/// new Component.
		/// </summary>
		private void AttachDrive(int itemIndex, AddinHelper newHelper) {
			PaneInvoker paneInvoker = null;
			int itemMove = PaneManagerContextEditor.SaveLine(5868);
			if (itemIndex > PaneManagerContextEditor.SaveLine(5872)) {
				paneInvoker = this[itemIndex - PaneManagerContextEditor.SaveLine(5876)];
				itemMove = PaneManagerContextEditor.SaveLine(5880);
			} else {
				paneInvoker = this[itemIndex + PaneManagerContextEditor.SaveLine(5884)];
				itemMove = PaneManagerContextEditor.SaveLine(5888);
			}

			AddinHelper current = paneInvoker.PublishBookmark[SelectionLoader.urlSet] as AddinHelper;
			if (current != null) {
				SolutionList lastPropStore = current[SelectionLoader.currentGenerator] as SolutionList;
				if (lastPropStore != null) {
					int num = lastPropStore.AttachBitmap(paneInvoker.PublishBookmark);
					if ((num != 0 ? PaneManagerContextEditor.SaveLine(5896) : (itemMove == PaneManagerContextEditor.SaveLine(5892) ? 1 : 0)) != 0) {
						itemMove = PaneManagerContextEditor.SaveLine(5900);
					}

					lastPropStore.AddAspect(num + itemMove, newHelper);
					newHelper[SelectionLoader.urlSet] = current;
				}

				while (current != null) {
					Component chessboardSource = current[SelectionLoader.generatorPosition] as Component;
					if (chessboardSource != null) {
						current[SelectionLoader.generatorPosition] = new Component(chessboardSource.AddMethod + PaneManagerContextEditor.AttachDrive(5904));
					}

					current = current[SelectionLoader.urlSet] as AddinHelper;
				}
			}
		}
		/// <summary>
		/// Walks from the removed pane's node up to the root and lowers each ancestor's count. An
		/// ancestor whose new count equals the configured value is marked, and one level higher it
		/// is unlinked from its parent's list, just as the pane's node was unlinked from its own
		/// parent. Once a level is not marked, the child to unlink becomes null and only the counts
		/// keep changing.
		/// </summary>
		private void ToggleDatabase(PaneInvoker paneInvoker) {
			 AddinHelper addinHelper = null;
			 AddinHelper mivozaAdapter2 = paneInvoker.PublishBookmark;
		     AddinHelper stackProvider7 = mivozaAdapter2[SelectionLoader.urlSet] as AddinHelper;
			while (stackProvider7 != null) {
				addinHelper = null;
				Component chessboardSource = stackProvider7[SelectionLoader.generatorPosition] as Component;
				if (chessboardSource != null) {
					double num2 = chessboardSource.AddMethod - PaneManagerContextEditor.AttachDrive(5912);
					stackProvider7[SelectionLoader.generatorPosition] = new Component(num2);
					addinHelper = ((num2 == PaneManagerContextEditor.AttachDrive(5920)) ? stackProvider7 : null);
				}

				SolutionList lastPropStore = stackProvider7[SelectionLoader.currentGenerator] as SolutionList;
				if ((lastPropStore == null ? PaneManagerContextEditor.SaveLine(5928) : (mivozaAdapter2 != null ? 1 : 0)) != 0) {
					lastPropStore.QuoteWindow(mivozaAdapter2);
					mivozaAdapter2[SelectionLoader.urlSet] = null;
				}

				mivozaAdapter2 = addinHelper;
				stackProvider7 = stackProvider7[SelectionLoader.urlSet] as AddinHelper;
			}
		}
		/// <summary>
		/// For each entry, the TreeNodeDesigner comes from the OutlineDictionary's HidePartition
		/// when AttachNetwork is one, and from ReduceDialog otherwise. A designer that points at
		/// the removed pane loses that reference.
		/// </summary>
		private void EditConfig(CommandToken mivozaAdapter2, PaneInvoker paneIndex) {
			for (int i = PaneManagerContextEditor.SaveLine(5932); i < mivozaAdapter2.Count; i += PaneManagerContextEditor.SaveLine(5940)) {
				TreeNodeDesigner nodeDesigner = null;
				OutlineDictionary nameDictionary = mivozaAdapter2[i].AttachNetwork as OutlineDictionary;
				if (nameDictionary != null) {
					nodeDesigner = (nameDictionary.HidePartition as TreeNodeDesigner);
				} else {
					nodeDesigner = (mivozaAdapter2[i].ReduceDialog as TreeNodeDesigner);
				}

				if ((nodeDesigner == null ? PaneManagerContextEditor.SaveLine(5936) : ((object)nodeDesigner.PublishReference == (object)paneIndex ? 1 : 0)) != 0) {
					nodeDesigner.PublishReference = null;
				}
			}
		}
		/// <summary>
		/// Regroups the root's children. Above the configured size they are spread over a fixed
		/// number of nodes, recursively; otherwise they are cut into fixed-size chunks.
		/// </summary>
		public void RemoveProcess() {
			SolutionList lastPropStore = managerInitialized[SelectionLoader.currentGenerator] as SolutionList;
			if (lastPropStore.OpenQueue > PaneManagerContextEditor.SaveLine(5944)) {
				DisposeMethod(lastPropStore, managerInitialized);
			} else {
				ExitAssistant(lastPropStore, managerInitialized);
			}
		}
		/// <summary>
		/// Splits the list into num buckets of equal size and adds the remainder to the last, e.g.
		/// 10 children in 3 buckets give 3, 3 and 4. Each bucket becomes a new node parented to
		/// chessboardSource that adopts its children, and a bucket still above the size limit is
		/// split again. The old list is then emptied, and ExitImage is called with the new nodes.
		/// </summary>
		private void DisposeMethod(SolutionList coreListener, AddinHelper chessboardSource) {
			SolutionList solutionList = new SolutionList();
			int num = PaneManagerContextEditor.SaveLine(5948);
			int openQueue = coreListener.OpenQueue;
			int num2 = openQueue / num;
			int[] array = new int[num];
			for (int i = PaneManagerContextEditor.SaveLine(5952); i < num; i += PaneManagerContextEditor.SaveLine(5956)) {
				array[i] = num2;
			}

			array[num - PaneManagerContextEditor.SaveLine(5960)] = num2 + (openQueue - num2 * num);
			int num3 = PaneManagerContextEditor.SaveLine(5964);
			for (int j = PaneManagerContextEditor.SaveLine(5968); j < num; j += PaneManagerContextEditor.SaveLine(5980)) {
				AspectStack stackProvider = new AspectStack();
				stackProvider[SelectionLoader.categoryHandle] = SelectionLoader.windowHandle;
				// The stored count is the number of slots in the bucket, including any slot that
				// holds no AddinHelper.
				stackProvider[SelectionLoader.generatorPosition] = new Component((double)array[j]);
				SolutionList lastPropStore = new SolutionList();
				stackProvider[SelectionLoader.currentGenerator] = lastPropStore;
				stackProvider[SelectionLoader.urlSet] = chessboardSource;
				for (int k = num3; k < num3 + array[j]; k += PaneManagerContextEditor.SaveLine(5972)) {
					AddinHelper current = coreListener[k] as AddinHelper;
					if (current != null) {
						lastPropStore.ExtractOutline(current);
						current[SelectionLoader.urlSet] = stackProvider;
					}
				}

				solutionList.ExtractOutline(stackProvider);
				if (lastPropStore.OpenQueue > PaneManagerContextEditor.SaveLine(5976)) {
					DisposeMethod(lastPropStore, stackProvider);
				} else {
					ExitAssistant(lastPropStore, stackProvider);
				}

				num3 += array[j];
			}

			coreListener.DeployNode();
			coreListener.ExitImage(solutionList);
		}
		/// <summary>
		/// Cuts the list into consecutive chunks of at most num entries, e.g. 10 children with a
		/// chunk size of 4 give 4, 4 and 2. Each chunk is wrapped in a new node parented to
		/// mivozaAdapter, and unlike DisposeMethod this never recurses.
		/// </summary>
		private void ExitAssistant(SolutionList coreListener, AddinHelper mivozaAdapter) {
			SolutionList solutionList = new SolutionList();
			int num = PaneManagerContextEditor.SaveLine(5984);
			int openQueue = coreListener.OpenQueue;
			int num2 = PaneManagerContextEditor.SaveLine(5988);
			while (openQueue > PaneManagerContextEditor.SaveLine(5996)) {
				int num3 = System.Math.Min(openQueue, num);
				AspectStack stackProvider = new AspectStack();
				stackProvider[SelectionLoader.categoryHandle] = SelectionLoader.windowHandle;
				stackProvider[SelectionLoader.generatorPosition] = new Component((double)num3);
				SolutionList lastPropStore = new SolutionList();
				stackProvider[SelectionLoader.currentGenerator] = lastPropStore;
				stackProvider[SelectionLoader.urlSet] = mivozaAdapter;
				for (int k = num2; k < num2 + num3; k += PaneManagerContextEditor.SaveLine(5992)) {
					AddinHelper current = coreListener[k] as AddinHelper;
					if (current != null) {
						lastPropStore.ExtractOutline(current);
						current[SelectionLoader.urlSet] = stackProvider;
					}
				}

				solutionList.ExtractOutline(stackProvider);
				openQueue -= num3;
				num2 += num3;
			}

			coreListener.DeployNode();
			coreListener.ExitImage(solutionList);
		}
	}
}
