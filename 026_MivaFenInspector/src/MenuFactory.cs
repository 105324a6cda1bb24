/*
 * Keeps a list of Pane objects named by InsertProject and keeps their editors registered with
 * either an owning StreamInfo or a DirectoryService. With a DirectoryService set, Add goes through
 * InsertItem. InsertItem registers each editor and merges a pane into an existing one of the same
 * name, either here or in the docking pane's ToggleNetwork; removal unregisters the editors again.
 * Without a DirectoryService, panes come in through DetachDirectory, which hands them to the
 * StreamInfo, and removal reports them through BuildImage. Several helpers call base.InsertItem or
 * base.RemoveItem directly to skip this bookkeeping.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
	// Token: 0x02000180 RID: 384
	public class MenuFactory : Collection<Pane>
	{
		// Token: 0x060007BF RID: 1983 RVA: 0x00023C38 File Offset: 0x00021E38
		internal MenuFactory(StreamInfo logID)
		{
			this.logID = logID;
			bool flag = logID != null;
			if (flag)
			{
				// Makes sure slot 1 of the StreamInfo's UnregisterComponent holds a WindowInfo; a
				// missing entry, or one of another type, is replaced by a new one.
				WindowInfo windowInfo = logID.UnregisterComponent[1] as WindowInfo;
				bool flag2 = windowInfo == null;
				if (flag2)
				{
					windowInfo = new WindowInfo();
					logID.UnregisterComponent[1] = windowInfo;
				}
			}
		}

		// Token: 0x1700038F RID: 911
		// (get) Token: 0x060007C0 RID: 1984 RVA: 0x00023C94 File Offset: 0x00021E94
		// (set) Token: 0x060007C1 RID: 1985 RVA: 0x00023C9C File Offset: 0x00021E9C
		internal bool UnregisterDirectory
		{
			get
			{
				return this.firstContainer;
			}
			set
			{
				this.firstContainer = value;
			}
		}

		// Token: 0x17000390 RID: 912
		// (get) Token: 0x060007C2 RID: 1986 RVA: 0x00023CA5 File Offset: 0x00021EA5
		// (set) Token: 0x060007C3 RID: 1987 RVA: 0x00023CAD File Offset: 0x00021EAD
		internal DirectoryService JoinControl
		{
			get
			{
				return this.nodeInstance;
			}
			set
			{
				this.nodeInstance = value;
			}
		}

		// Token: 0x060007C4 RID: 1988 RVA: 0x00023CB8 File Offset: 0x00021EB8
		internal void DetachDirectory(Pane logID)
		{
			// This path is only for collections without a DirectoryService; InsertItem covers the
			// other case.
			bool flag = this.nodeInstance != null;
			if (flag)
			{
				throw new InvalidOperationException(TextFileTokenDomainLoader.CloneDialog(106001));
			}
			// The pane is linked to the StreamInfo and loaded there under its own name before it
			// is listed.
			logID.UncheckControl = this.logID;
			this.logID.LoadDialog(logID, logID.InsertProject);
			// Names stay unique here: a second pane with an existing InsertProject is still loaded
			// into the StreamInfo but is not listed. base.InsertItem skips the override's
			// DirectoryService checks.
			bool flag2 = this[logID.InsertProject] == null;
			if (flag2)
			{
				base.InsertItem(base.Count, logID);
			}
		}

		// Token: 0x060007C5 RID: 1989 RVA: 0x00023D2C File Offset: 0x00021F2C
		protected override void InsertItem(int index, Pane newItem)
		{
			// Add and Insert reach this override, so they only work once JoinControl is set.
			bool flag = this.nodeInstance == null;
			if (flag)
			{
				throw new ArgumentException(TextFileTokenDomainLoader.CloneDialog(106104));
			}
			for (int i = 0; i < newItem.ShowEditor.Count; i++)
			{
				// Editors without a DisposeDevice get the service's SplitSymbol only when
				// UnregisterDirectory is true. Every editor is then added to ResolveXmlFile, even
				// if its pane is merged below.
				bool flag2 = newItem.ShowEditor[i].DisposeDevice == null && this.firstContainer;
				if (flag2)
				{
					newItem.ShowEditor[i].DisposeDevice = this.nodeInstance.SplitSymbol;
				}
				this.nodeInstance.ResolveXmlFile.Add(newItem.ShowEditor[i]);
			}
			bool flag3 = false;
			// A pane with the same name already listed absorbs the new pane's editors, each with
			// BatchBuildEmulator cleared, and the new pane itself is never inserted.
			bool flag4 = this[newItem.InsertProject] != null;
			if (flag4)
			{
				newItem.CleanConnection();
				this[newItem.InsertProject].CleanConnection();
				for (int j = 0; j < newItem.ShowEditor.Count; j++)
				{
					newItem.ShowEditor[j].BatchBuildEmulator = null;
					this[newItem.InsertProject].ShowEditor.Add(newItem.ShowEditor[j]);
				}
				flag3 = true;
			}
			bool flag5 = this.nodeInstance.NavigateDockingPane != null && !flag3;
			if (flag5)
			{
				// Otherwise the docking pane's ToggleNetwork is searched by name. An existing pane
				// there absorbs the editors and replaces newItem, so the shared pane object is
				// what gets listed here. An unknown pane is registered in ToggleNetwork instead.
				Pane pane = this.nodeInstance.NavigateDockingPane.AddEditor.ToggleNetwork[newItem.InsertProject];
				bool flag6 = pane != null;
				if (flag6)
				{
					newItem.CleanConnection();
					pane.CleanConnection();
					for (int k = 0; k < newItem.ShowEditor.Count; k++)
					{
						newItem.ShowEditor[k].BatchBuildEmulator = null;
						pane.ShowEditor.Add(newItem.ShowEditor[k]);
					}
					newItem = pane;
				}
				else
				{
					this.nodeInstance.NavigateDockingPane.AddEditor.ToggleNetwork.DetachDirectory(newItem);
				}
			}
			// IndexOf keeps the same pane object from being listed twice, which can arise when
			// newItem was swapped for the shared pane.
			bool flag7 = !flag3 && base.IndexOf(newItem) < 0;
			if (flag7)
			{
				base.InsertItem(index, newItem);
			}
		}

		// Token: 0x060007C6 RID: 1990 RVA: 0x00023F64 File Offset: 0x00022164
		protected override void RemoveItem(int index)
		{
			Pane pane = base[index];
			bool flag = this.nodeInstance != null;
			if (flag)
			{
				for (int i = pane.ShowEditor.Count - ConfigSetDomainLoader.ReplaceFile(1407132); (i < ConfigSetDomainLoader.ReplaceFile(1407140) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1407144); i -= ConfigSetDomainLoader.ReplaceFile(1407136))
				{
					// Only editors that belong to this DirectoryService are detached; editors from
					// other services stay on the pane.
					bool flag2 = pane.ShowEditor[i].CloneCondition == this.nodeInstance;
					if (flag2)
					{
						bool flag3 = pane.ShowEditor.Remove(pane.ShowEditor[i]);
					}
				}
				// With no editors left and a docking pane present, the pane is also removed from
				// ToggleNetwork; when editors remain, the outcome is set by a ReplaceFile value.
				bool flag4 = (pane.ShowEditor.Count != 0 ? ConfigSetDomainLoader.ReplaceFile(1407148) : (this.nodeInstance.NavigateDockingPane != null ? 1 : 0)) != 0;
				if (flag4)
				{
					bool flag5 = this.nodeInstance.NavigateDockingPane.AddEditor.ToggleNetwork.Remove(pane);
				}
			}
			else
			{
				for (int j = pane.ShowEditor.Count - ConfigSetDomainLoader.ReplaceFile(1407152); (j < ConfigSetDomainLoader.ReplaceFile(1407160) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1407164); j -= ConfigSetDomainLoader.ReplaceFile(1407156))
				{
					// Without a DirectoryService, each editor is taken out of its own
					// CloneCondition's ResolveXmlFile, and then the StreamInfo is told through
					// BuildImage.
					bool flag6 = pane.ShowEditor[j].CloneCondition != null;
					if (flag6)
					{
						bool flag7 = pane.ShowEditor[j].CloneCondition.ResolveXmlFile.Remove(pane.ShowEditor[j]);
					}
				}
				this.logID.BuildImage(pane);
			}
			base.RemoveItem(index);
		}

		// Token: 0x060007C7 RID: 1991 RVA: 0x000240B0 File Offset: 0x000222B0
		protected override void ClearItems()
		{
			int count = base.Count;
			bool flag = this.nodeInstance != null;
			if (flag)
			{
				for (int i = count - ConfigSetDomainLoader.ReplaceFile(1407168); (i < ConfigSetDomainLoader.ReplaceFile(1407176) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1407180); i -= ConfigSetDomainLoader.ReplaceFile(1407172))
				{
					// RemoveAt calls the RemoveItem override, so every pane gets the editor
					// cleanup above before base.ClearItems empties the list.
					this.RemoveAt(i);
				}
			}
			else
			{
				for (int j = ConfigSetDomainLoader.ReplaceFile(1407184); j < this.logID.DisconnectConnection.BuildControl.Count; j += ConfigSetDomainLoader.ReplaceFile(1407188))
				{
					// Without a DirectoryService nothing is removed pane by pane; instead every
					// EditClient list reachable from the StreamInfo's BuildControl entries is
					// cleared.
					bool flag2 = this.logID.DisconnectConnection.BuildControl[j].EditClient != null;
					if (flag2)
					{
						this.logID.DisconnectConnection.BuildControl[j].EditClient.Clear();
					}
				}
			}
			base.ClearItems();
		}

		// Token: 0x060007C8 RID: 1992 RVA: 0x0002416C File Offset: 0x0002236C
		internal void ClearFile(Pane logID)
		{
			int num = base.IndexOf(logID);
			bool flag = (num == ConfigSetDomainLoader.ReplaceFile(1407192) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1407196);
			if (flag)
			{
				// base.RemoveItem skips the editor cleanup that the RemoveItem override performs;
				// whether it runs depends on comparing the index with ReplaceFile values.
				base.RemoveItem(num);
			}
		}

		// Token: 0x060007C9 RID: 1993 RVA: 0x00024194 File Offset: 0x00022394
		internal void CopyDeployment(Pane logID)
		{
			int num = base.IndexOf(logID);
			bool flag = num == ConfigSetDomainLoader.ReplaceFile(1407200);
			if (flag)
			{
				// Appends through base.InsertItem, so no merging or editor registration takes
				// place; the owner link is set only when a StreamInfo exists.
				base.InsertItem(base.Count, logID);
				bool flag2 = this.logID != null;
				if (flag2)
				{
					logID.UncheckControl = this.logID;
				}
			}
		}

		// Token: 0x060007CA RID: 1994 RVA: 0x000241DC File Offset: 0x000223DC
		internal void DisableAction(int logID, Pane firstContainer)
		{
			bool flag = base.IndexOf(firstContainer) == ConfigSetDomainLoader.ReplaceFile(1407204);
			if (flag)
			{
				// Inserts at the given position through base.InsertItem, again without the
				// override's bookkeeping.
				base.InsertItem(logID, firstContainer);
			}
		}

		// Token: 0x060007CB RID: 1995 RVA: 0x00024208 File Offset: 0x00022408
		internal TreeNodeDictionary RegisterResource(FormSet logID)
		{
			for (int i = ConfigSetDomainLoader.ReplaceFile(1407208); i < base.Count; i += ConfigSetDomainLoader.ReplaceFile(1407220))
			{
				SolutionOptions showEditor = base[i].ShowEditor;
				for (int j = ConfigSetDomainLoader.ReplaceFile(1407212); j < showEditor.Count; j += ConfigSetDomainLoader.ReplaceFile(1407216))
				{
					// Returns the first editor, searching pane by pane and then editor by editor,
					// whose DetachProcess equals the given FormSet under ==; returns null when
					// none does.
					bool flag = showEditor[j].DetachProcess == logID;
					if (flag)
					{
						return showEditor[j];
					}
				}
			}
			return null;
		}

		// Token: 0x17000391 RID: 913
		[IndexerName("UnregisterComponent")]
		public Pane this[string logID]
		{
			get
			{
				for (int i = ConfigSetDomainLoader.ReplaceFile(1407224); i < base.Count; i += ConfigSetDomainLoader.ReplaceFile(1407228))
				{
					// Linear search by name using string ==, which is ordinal and case-sensitive;
					// the first match is returned, and null when the name is absent.
					bool flag = base[i].InsertProject == logID;
					if (flag)
					{
						return base[i];
					}
				}
				return null;
			}
		}

		// Token: 0x060007CD RID: 1997 RVA: 0x000242D8 File Offset: 0x000224D8
		public void DisconnectConnection(string logID)
		{
			Pane pane = this[logID];
			bool flag = pane != null;
			if (flag)
			{
				// Collection.Remove calls the RemoveItem override, so the editor cleanup runs; an
				// unknown name does nothing.
				bool flag2 = base.Remove(pane);
			}
		}

		// Token: 0x04000F00 RID: 3840
		private StreamInfo logID;

		// Token: 0x04000F01 RID: 3841
		private bool firstContainer;

		// Token: 0x04000F02 RID: 3842
		private DirectoryService nodeInstance;
	}
}
