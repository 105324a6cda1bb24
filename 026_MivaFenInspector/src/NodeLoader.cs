/*
 * Lays out and writes one inspector node to the partition's RemoveImage target. SortRegistry
 * builds a ContextSettings from the tree node's two sizes and passes a rectangle to
 * SelectionLayout. Unless it returns early, it then records the selected object and the rendered
 * object in nested AddinHelper maps. It writes their text, a two-value position and z1's output to
 * RemoveImage, and finishes with RemoveProcess on the partition.
 */
using System;
using System.Linq;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Adds an override of SortRegistry to the PaneConverter base. State is shared through base
	/// members such as managerHandle, BatchBuildQueue and CleanPackage.
	/// </summary>
	public class NodeLoader : PaneConverter
	{

		/// <summary>
		/// Initializes a new instance of the NodeLoader class.
		/// </summary>
		public NodeLoader()
		{
		}

		/// <summary>
		/// Passes both arguments straight to the PaneConverter constructor, with no work of its
		/// own.
		/// </summary>
		internal NodeLoader(AddinHelper lineAvailable, bool managerInitialized)
			: base(lineAvailable, managerInitialized)
		{
		}

		internal BookmarkResolver ChangeMemory
		{
			get
			{
				// The as cast yields null when RegisterMenuItem is not a BookmarkResolver, so
				// callers get null rather than an exception.
				return base.RegisterMenuItem as BookmarkResolver;
			}
		}

		internal override void SortRegistry(bool lineAvailable)
		{
			// If ReduceDialog is set on the tree node, the method returns before touching
			// CleanPackage, reasonPosition or any map.
			if (base.UnregisterTreeNode.ReduceDialog)
			{
				return;
			}

			var s = this.UnregisterTreeNode;
			var s_rot = FindPartition;
			var w = s.RemoveProcess;
			var d = s.DisposeMethod;

			// Depending on how FindPartition compares with the listed values, RemoveProcess and
			// DisposeMethod swap roles. Every later use of w and d sees the swapped pair.
			if (s_rot == PaneManagerContextEditor.SaveLine(1635128) || s_rot == PaneManagerContextEditor.SaveLine(1635132) || s_rot == PaneManagerContextEditor.SaveLine(1635136)
				? PaneManagerContextEditor.SaveLine(1635144) != 0
				: s_rot == PaneManagerContextEditor.SaveLine(1635140))
			{
				var d_r2 = w;
				w = d;
				d = d_r2;
			}

			this.CleanPackage = new ContextSettings(w, d);
			reasonPosition = PaneManagerContextEditor.SaveLine(1635148) != 0;
			this.CleanPackage.FindPartition.EditConfig();

			SolutionList repopup = SelectTreeNode();
			// The SelectTreeNode result is stored under cancelEnabled before managerHandle is
			// passed to UnregisterWindow.
			base.managerHandle.ClearResource[SelectionLoader.cancelEnabled] = repopup;
			base.UnregisterWindow(base.managerHandle);

			var profhide = SaveStub(base.managerHandle, PaneManagerContextEditor.SaveLine(1635152) != 0);

			// The rectangle takes two profhide entries as they are, plus w and d each reduced by
			// two further profhide entries.
			SelectionLayout.SelectIcon(base.managerHandle.FindPartition.ReduceDialog.RemoveImage, profhide[(int)PaneManagerContextEditor.SaveLine(1635156)], profhide[(int)PaneManagerContextEditor.SaveLine(1635160)], w - profhide[(int)PaneManagerContextEditor.SaveLine(1635164)] - profhide[(int)PaneManagerContextEditor.SaveLine(1635168)], d - profhide[(int)PaneManagerContextEditor.SaveLine(1635172)] - profhide[(int)PaneManagerContextEditor.SaveLine(1635176)], PaneManagerContextEditor.AttachDrive(1635180));
			SelectionLayout.CopyMethod(base.managerHandle.FindPartition.ReduceDialog.RemoveImage);

			// Leaving here keeps the layout already written but skips all map updates and text
			// output.
			if (ChangeNetwork == null ? PaneManagerContextEditor.SaveLine(1635192) != 0 : this.ChangeMemory.PublishPane == PaneManagerContextEditor.SaveLine(1635188))
			{
				return;
			}

			AddinHelper browsers = base.BatchBuildQueue[SelectionLoader.previousWindow] as AddinHelper;

			if (browsers == null)
			{
				browsers = new AddinHelper();
				base.BatchBuildQueue[SelectionLoader.previousWindow] = browsers;
			}

			AddinHelper signs = new AddinHelper();
			browsers[SelectionLoader.optionsInitialized] = signs;
			signs[ChangeNetwork.ListControl] = ChangeNetwork.ViewPane;

			// The selected object's rendered text is wrapped in a BuilderResolver under
			// activeKeywords.
			string states = base.CloseSolution(ChangeNetwork, null, this.ResolveDialog);
			BatchBuildQueue[SelectionLoader.activeKeywords] = new BuilderResolver(states);

			string blocklevel = this.ChangeMemory.AddStub.RebuildAddin;

			var menubar = this.childAddress;
			// With no childAddress, the selected object itself is rendered, or the result of
			// FormatTeltanex when the text and DisableAssistant checks allow it.
			if (menubar == null)
			{
				menubar = ChangeNetwork;

				ViewScope a;
				a = menubar as ViewScope;

				if (a == null ? PaneManagerContextEditor.SaveLine(1635200) != 0 : (a is OutlineService ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635196))
				{
					// lineUsed starts at one value and flips as soon as any scanned character of
					// blocklevel exceeds the threshold. That outcome decides whether
					// DisableAssistant is consulted.
					bool lineUsed = (byte)PaneManagerContextEditor.SaveLine(1635204) != 0;

					for (int i = PaneManagerContextEditor.SaveLine(1635208); i < blocklevel.Length; i += PaneManagerContextEditor.SaveLine(1635220))
					{
						var c = blocklevel[i];

						if (c > PaneManagerContextEditor.SaveLine(1635212))
						{
							lineUsed = (byte)PaneManagerContextEditor.SaveLine(1635216) != 0;
							break;
						}
					}

					if (lineUsed ? PaneManagerContextEditor.SaveLine(1635228) != 0 : (a.AddStub.DisableAssistant(blocklevel) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635224))
					{
						menubar = a.FormatTeltanex();
					}
				}
			}

			menubar.CloneMenuItem(blocklevel);

			AddinHelper a2 = base.managerHandle.ClearResource[SelectionLoader.previousKeywords] as AddinHelper;

			if (a2 == null)
			{
				a2 = new AddinHelper();
				base.managerHandle.ClearResource[SelectionLoader.previousKeywords] = a2;
			}

			AddinHelper b = a2[SelectionLoader.optionsInitialized] as AddinHelper;
			if (b == null)
			{
				b = new AddinHelper();
				a2[SelectionLoader.optionsInitialized] = b;
			}

			b[menubar.ListControl] = menubar.ViewPane;

			// The same five SelectionLoader entries are listed, in this order, on every call.
			var r2 = new SolutionList();

			r2.ExtractOutline(SelectionLoader.filterInstance);
			r2.ExtractOutline(SelectionLoader.propStoreMap);
			r2.ExtractOutline(SelectionLoader.firstLock);
			r2.ExtractOutline(SelectionLoader.previousUserData);
			r2.ExtractOutline(SelectionLoader.firstCaption);

			a2[SelectionLoader.previousVariable] = r2;

			BookmarkLoader.NavigateXmlFile(base.managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(183862));

			string cssNode = base.CloseSolution(menubar, null, this.ResolveDialog);

			// For this SaveEmulator value, SaveEmulator is switched before rendering again, and
			// cssNode takes the second result. Afterwards it is set to a third fixed value.
			if (menubar.SaveEmulator == PaneManagerContextEditor.AttachDrive(1635232))
			{
				menubar.SaveEmulator = PaneManagerContextEditor.AttachDrive(1635240);
				cssNode = base.CloseSolution(menubar, null, this.ResolveDialog);
				menubar.SaveEmulator = PaneManagerContextEditor.AttachDrive(1635248);
			}

			BookmarkLoader.NavigateXmlFile(base.managerHandle.FindPartition.ReduceDialog.RemoveImage, cssNode);
			BookmarkLoader.NavigateXmlFile(base.managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31324));

			// The quotient is raised to a fixed value whenever it falls below the lower bound.
			double linkToxt = (d - menubar.DisposeGroup) / PaneManagerContextEditor.AttachDrive(1635256);

			if (linkToxt < PaneManagerContextEditor.AttachDrive(1635264))
			{
				linkToxt = PaneManagerContextEditor.AttachDrive(1635272);
			}

			var z1 = ProjectAttribute.JoinEmulator(blocklevel, menubar, lockMap.CleanComponent);

			// When CleanComponent truncates to zero, z2 is the larger of a scaled profhide entry
			// and a floor. Otherwise it is w minus a profhide entry, an offset and z1's EditConfig
			// result.
			var z2 = (int)lockMap.CleanComponent == 0 ? System.Math.Max(profhide[(int)PaneManagerContextEditor.SaveLine(1635292)] * PaneManagerContextEditor.AttachDrive(1635296), PaneManagerContextEditor.AttachDrive(1635304)) : w - (profhide[(int)PaneManagerContextEditor.SaveLine(1635280)] + PaneManagerContextEditor.AttachDrive(1635284)) - z1.EditConfig();

			double[] position = new double[PaneManagerContextEditor.SaveLine(1635312)];
			position[PaneManagerContextEditor.SaveLine(1635316)] = z2;
			position[PaneManagerContextEditor.SaveLine(1635320)] = linkToxt;

			BookmarkLoader.SaveLine(base.managerHandle.FindPartition.ReduceDialog.RemoveImage, position);
			BookmarkLoader.NavigateXmlFile(base.managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31479));
			// z1 writes into the same RemoveImage target, between the two fixed strings, using the
			// partition's DisposeMethod and ExitAssistant.
			z1.DisposeMethod(base.managerHandle.FindPartition.ReduceDialog.RemoveImage, base.managerHandle.FindPartition.DisposeMethod, base.managerHandle.FindPartition.ExitAssistant, PaneManagerContextEditor.AttachDrive(1635324));
			BookmarkLoader.NavigateXmlFile(base.managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(183885));
			base.managerHandle.FindPartition.RemoveProcess();
		}
	}
}
