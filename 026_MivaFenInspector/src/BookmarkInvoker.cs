/*
 * Fills the detailTree tree list with labelled rows describing one DialogLayout and returns the
 * NetworkScope derived from it. ShowPathDetails first computes a scope with GetPathBounds and an
 * option with MapToPage. It then appends fixed groups of nodes for the option, the scope and
 * TestOutline, and optional groups for ExtractOutline, ChangeDomain and CleanComponent. Last comes
 * a group that sets the LoadReference entries mapped through the control's page field beside the
 * entries as they stand on the parameter. Every node carries a label column and a value column,
 * some carry a tag object, and all appends run inside one BeginUnboundLoad and EndUnboundLoad
 * pair.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;


namespace MivaFen.Inspector
{
	public partial class BookmarkInvoker : DevExpress.XtraEditors.XtraUserControl
    {
		/// <summary>
		/// Builds the rows for lineAvailable and returns the scope from GetPathBounds, so a caller
		/// gets the bounds without computing them again. Nothing here clears detailTree, so new
		/// nodes follow any already present. lineAvailable, its TestOutline, ExtractOutline and
		/// LoadReference are dereferenced without checks, so each must be non-null.
		/// </summary>
		private NetworkScope ShowPathDetails(DialogLayout lineAvailable)
		{
			// Batches the appends so the tree list does not refresh for each node; it is paired
			// with EndUnboundLoad just before the return.
			detailTree.BeginUnboundLoad();
			NetworkScope scope = GetPathBounds(lineAvailable);
			// MapToPage takes the scope as input, so GetPathBounds has to run first.
			ResourceTree option = MapToPage(scope);
			// First root node; under it sit two summary rows, one for option and one for scope,
			// each followed by one child row per field.
			TreeListNode treeListNode = detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(30557),
				IconConverterContextEditor.NavigateXmlFile(539875)
			}, null);
			// The same four-value format serves the option summary and the scope summary, so both
			// rows list their fields in matching positions.
			string format = IconConverterContextEditor.NavigateXmlFile(694289);
			object[] obj = new object[4]
			{
				option.SaveLine,
				option.RebuildAddin,
				option.AttachDrive,
				option.ToggleDatabase
			};
			string text = string.Format(format, obj);
			TreeListNode treeListNode2 = detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(103076),
				text
			}, treeListNode, null);
			// Each option field then gets its own child row, using the single-value format that
			// recurs throughout the method.
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(694396),
                string.Format(IconConverterContextEditor.NavigateXmlFile(33497), option.SaveLine)
            }, treeListNode2, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(694403),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), option.RebuildAddin)
			}, treeListNode2, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(694410),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), option.AttachDrive)
			}, treeListNode2, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(694417),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), option.ToggleDatabase)
			}, treeListNode2, null);
			format = IconConverterContextEditor.NavigateXmlFile(694289);
			object[] obj2 = new object[4]
			{
				scope.ReplaceComponent,
				scope.AttachDrive,
				scope.ToggleDatabase,
				scope.EditConfig
			};
			text = string.Format(format, obj2);
			// The scope summary hangs under the same root as the option summary; its four values
			// are ReplaceComponent, AttachDrive, ToggleDatabase and EditConfig, so the first two
			// places differ from option's SaveLine and RebuildAddin.
			TreeListNode treeListNode3 = detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(694424),
				text
			}, treeListNode, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(663750),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), scope.ReplaceComponent)
			}, treeListNode3, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(663759),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), scope.AttachDrive)
			}, treeListNode3, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(14923),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), scope.ToggleDatabase)
			}, treeListNode3, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(14934),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), scope.EditConfig)
			}, treeListNode3, null);
			// Expanding the root makes both summary rows visible; their field rows keep their own
			// expansion state.
			treeListNode.Expanded = true;
			format = IconConverterContextEditor.NavigateXmlFile(694439);
			object[] obj3 = new object[6]
			{
				lineAvailable.TestOutline.ToggleDatabase,
				lineAvailable.TestOutline.EditConfig,
				lineAvailable.TestOutline.RemoveProcess,
				lineAvailable.TestOutline.DisposeMethod,
				lineAvailable.TestOutline.ExitAssistant,
				lineAvailable.TestOutline.EditSymbol
			};
			text = string.Format(format, obj3);
			// A second root node shows all six TestOutline values in one line through a six-value
			// format, then repeats each value as its own child row in the same order.
			TreeListNode selectNode = detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(694599),
				text
			}, null, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(35260),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), (object)lineAvailable.TestOutline.ToggleDatabase)
			}, selectNode, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(35263),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), (object)lineAvailable.TestOutline.EditConfig)
			}, selectNode, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(35266),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), (object)lineAvailable.TestOutline.RemoveProcess)
			}, selectNode, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(33389),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), (object)lineAvailable.TestOutline.DisposeMethod)
			}, selectNode, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(35269),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), (object)lineAvailable.TestOutline.ExitAssistant)
			}, selectNode, null);
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(21785),
				string.Format(IconConverterContextEditor.NavigateXmlFile(33497), (object)lineAvailable.TestOutline.EditSymbol)
			}, selectNode, null);
			// The ExtractOutline row is added only when ReduceDialog differs from the empty
			// string, and it is the only root row here that carries a string tag.
			if (lineAvailable.ExtractOutline.ReduceDialog != "")
			{
				detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(694606),
					lineAvailable.ExtractOutline.ReduceDialog
				}, null, IconConverterContextEditor.NavigateXmlFile(694653));
			}
			// Always appended; the value column shows one of two fixed texts, chosen by the
			// ClearResource flag.
			detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(694666),
				lineAvailable.ClearResource ? IconConverterContextEditor.NavigateXmlFile(19588) : IconConverterContextEditor.NavigateXmlFile(539998)
			}, null, null);
			TreeListNode treeListNode4 = null;
			TreeListNode treeListNode5 = null;
			TreeListNode treeListNode6 = null;
			// The ChangeDomain group appears only when ChangeDomain is non-null. Its kind and
			// value rows follow the same rules as the CleanComponent group below, but read
			// EditConfig instead of SaveLine.
			if (lineAvailable.ChangeDomain != null)
			{
				TreeListNode treeListNode7 = detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(694693),
					IconConverterContextEditor.NavigateXmlFile(539875)
				}, null, null);
				PaneLoader resolveNetwork = lineAvailable.ChangeDomain.EditConfig.EditBuilder.ResolveNetwork;
				string text2 = ((object)resolveNetwork).ToString();
				string selectValue = null;
				// Chooses the kind row's text: activeMessage shows the SaveAspect text and tags
				// the row, lastPropStore and managerInitialized both show one fixed text, and any
				// other kind keeps the ToString text set just above.
				if (lineAvailable.ChangeDomain.EditConfig.EditBuilder.ResolveNetwork == PaneLoader.activeMessage || lineAvailable.ChangeDomain.EditConfig.EditBuilder.ResolveNetwork == PaneLoader.lastPropStore || lineAvailable.ChangeDomain.EditConfig.EditBuilder.ResolveNetwork == PaneLoader.managerInitialized)
				{
					if (lineAvailable.ChangeDomain.EditConfig.EditBuilder.ResolveNetwork == PaneLoader.activeMessage)
					{
						selectValue = IconConverterContextEditor.NavigateXmlFile(3019);
						text2 = lineAvailable.ChangeDomain.EditConfig.EditBuilder.SaveAspect;
					}
					else
					{
						text2 = IconConverterContextEditor.NavigateXmlFile(21855);
					}
				}
				TreeListNode treeListNode8 = detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(101814),
					text2
				}, treeListNode7, selectValue);
				// Reset so the value row gets no tag unless the branch below that shows SaveAspect
				// sets one.
				selectValue = null;
				double[] freeView = lineAvailable.ChangeDomain.EditConfig.FreeView;
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				// When the kind is PaneLoader.managerInitialized, the numeric components are listed.
				// For any other kind, the SaveAspect text is shown instead and the node gets the
				// same tag as the non-numeric branch above.
				if (lineAvailable.ChangeDomain.EditConfig.EditBuilder.ResolveNetwork == PaneLoader.managerInitialized)
				{
					if (freeView != null)
					{
						// The step of 3 takes only elements 0, 3, 6 and so on, each formatted with
						// the invariant culture so the decimal separator does not follow the
						// user's locale. For a FreeView of length 7 this appends three values,
						// from indexes 0, 3 and 6; a null array leaves the value column empty.
						for (int i = 0; i < freeView.Length; i += 3)
						{
							stringBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(34561), (object)freeView[i]);
						}
					}
				}
				else
				{
					stringBuilder.Append(lineAvailable.ChangeDomain.EditConfig.EditBuilder.SaveAspect);
					selectValue = IconConverterContextEditor.NavigateXmlFile(21855);
				}
				// Value row for the group; it is tagged only when SaveAspect was shown instead of
				// numbers.
				TreeListNode treeListNode9 = detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(99539),
					stringBuilder.ToString()
				}, treeListNode7, selectValue);
				treeListNode4 = detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(694706),
                    string.Format(IconConverterContextEditor.NavigateXmlFile(33497), (object)lineAvailable.ChangeDomain.DisposeMethod)
                }, treeListNode7, null);
				// ExitAssistant and EditSymbol are formatted with a different single-value format
				// from the one DisposeMethod uses above.
				treeListNode5 = detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(694727),
                    string.Format(IconConverterContextEditor.NavigateXmlFile(21197), (object)lineAvailable.ChangeDomain.ExitAssistant)
                }, treeListNode7, null);
				treeListNode6 = detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(694746),
                    string.Format(IconConverterContextEditor.NavigateXmlFile(21197), (object)lineAvailable.ChangeDomain.EditSymbol)
                }, treeListNode7, null);
				// Expanded only after all of its children are appended, so its rows show at once.
				treeListNode7.Expanded = true;
			}
			// The CleanComponent group is present only when it is non-null. Its first child shows
			// QuoteComponent, which is read from lineAvailable itself rather than from
			// CleanComponent.
			if (lineAvailable.CleanComponent != null)
			{
				TreeListNode treeListNode13 = detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(694763),
					IconConverterContextEditor.NavigateXmlFile(539875)
				}, null, null);
				detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(694772),
                    string.Format(IconConverterContextEditor.NavigateXmlFile(21197), (object)lineAvailable.QuoteComponent)
                }, treeListNode13, null);
				// Same kind-text and tag selection as the ChangeDomain group, applied to
				// CleanComponent.SaveLine.
				PaneLoader resolveNetwork2 = lineAvailable.CleanComponent.SaveLine.EditBuilder.ResolveNetwork;
				string text3 = ((object)resolveNetwork2).ToString();
				string selectValue2 = null;
				if (lineAvailable.CleanComponent.SaveLine.EditBuilder.ResolveNetwork == PaneLoader.activeMessage || lineAvailable.CleanComponent.SaveLine.EditBuilder.ResolveNetwork == PaneLoader.lastPropStore || lineAvailable.CleanComponent.SaveLine.EditBuilder.ResolveNetwork == PaneLoader.managerInitialized)
				{
					if (lineAvailable.CleanComponent.SaveLine.EditBuilder.ResolveNetwork == PaneLoader.activeMessage)
					{
						selectValue2 = IconConverterContextEditor.NavigateXmlFile(3019);
						text3 = lineAvailable.CleanComponent.SaveLine.EditBuilder.SaveAspect;
					}
					else
					{
						text3 = IconConverterContextEditor.NavigateXmlFile(21855);
					}
				}
				TreeListNode treeListNode14 = detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(101814),
					text3
				}, treeListNode13, selectValue2);
				selectValue2 = null;
				double[] freeView2 = lineAvailable.CleanComponent.SaveLine.FreeView;
				System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder();
				// Same stride-of-3 listing: only managerInitialized yields numbers, and any other
				// kind shows SaveAspect with a tag.
				if (lineAvailable.CleanComponent.SaveLine.EditBuilder.ResolveNetwork == PaneLoader.managerInitialized)
				{
					if (freeView2 != null)
					{
						for (int j = 0; j < freeView2.Length; j += 3)
						{
							stringBuilder2.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(34561), (object)freeView2[j]);
						}
					}
				}
				else
				{
					stringBuilder2.Append(lineAvailable.CleanComponent.SaveLine.EditBuilder.SaveAspect);
					selectValue2 = IconConverterContextEditor.NavigateXmlFile(21855);
				}
				TreeListNode treeListNode15 = detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(99539),
					stringBuilder2.ToString()
				}, treeListNode13, selectValue2);
				treeListNode13.Expanded = true;
			}
			// Last root group, holding one subtree for the mapped entries and one for the entries
			// read straight from lineAvailable.
			TreeListNode next = detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(694781),
				IconConverterContextEditor.NavigateXmlFile(539875)
			}, null, null);
			// A fresh DialogLayout holds the mapped entries, so its ToString can be shown next to
			// lineAvailable.ToString.
			DialogLayout dialogLayout = new DialogLayout(null);
			List<SelectionInvoker> list = new List<SelectionInvoker>();
			// One SelectionInvoker is built per LoadReference entry, in order, so list index k
			// matches entry k; an entry whose RebuildAddin is null is added without mapping.
			for (int k = 0; k < lineAvailable.LoadReference.Count; k++)
			{
				list.Add(new SelectionInvoker(lineAvailable.LoadReference[k]));
				if (list[k].RebuildAddin != null)
				{
					for (int l = 0; l < list[k].RebuildAddin.Length; l++)
					{
						// Each point is replaced in place with its mapped value from the control's
						// own page field, not from the parameter lineAvailable. Later
						// nodes show the mapped geometry, while the raw geometry stays on the
						// parameter.
						list[k].RebuildAddin[l] = this.page.ReduceOptions(list[k].RebuildAddin[l]);
					}
					if (list[k].SaveLine == DirectoryEventArgs.activeMessage)
					{
						// For entries whose kind is DirectoryEventArgs.activeMessage, the first two
						// points are rebuilt as the lower and upper corner. The X and Y of each
						// are taken separately, so (10,50) and (40,20) become (10,20) and (40,50).
						// This keeps the box well ordered whatever corner order the source gave.
						// It reads indexes 0 and 1 without a length check, so such an entry must
						// carry at least two points.
						ActionList value = new ActionList(Math.Min(list[k].RebuildAddin[0].SaveLine, list[k].RebuildAddin[1].SaveLine), Math.Min(list[k].RebuildAddin[0].RebuildAddin, list[k].RebuildAddin[1].RebuildAddin));
						ActionList value2 = new ActionList(Math.Max(list[k].RebuildAddin[0].SaveLine, list[k].RebuildAddin[1].SaveLine), Math.Max(list[k].RebuildAddin[0].RebuildAddin, list[k].RebuildAddin[1].RebuildAddin));
						list[k].RebuildAddin[0] = value;
						list[k].RebuildAddin[1] = value2;
					}
				}
			}
			// Assigned only after every entry has been mapped and normalised, so the layout's text
			// reflects the finished list.
			dialogLayout.LoadReference = new TreeNodeType(list);
			TreeListNode selectNode2 = detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(103076),
				dialogLayout.ToString()
			}, next, null);
			for (int m = 0; m < lineAvailable.LoadReference.Count; m++)
			{
				// Each child's label is its index between two fixed strings. Its value is the
				// mapped entry's text, and its tag is a ProcessDictionary built from the
				// RebuildAddin of lineAvailable.LoadReference[m], not from the mapped entry.
				TreeListNode treeListNode16 = detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(21407) + m.ToString() + IconConverterContextEditor.NavigateXmlFile(21410),
					dialogLayout.LoadReference[m].ToString()
				}, selectNode2, new ProcessDictionary(lineAvailable.LoadReference[m].RebuildAddin));
			}
			// Second subtree for lineAvailable itself; it reuses the label of the scope summary
			// row.
			TreeListNode selectNode3 = detailTree.AppendNode((object)new object[2]
			{
				IconConverterContextEditor.NavigateXmlFile(694424),
				lineAvailable.ToString()
			}, next, null);
			// Same labels and tags as the loop above, but the value column shows lineAvailable's
			// own entries, so the two subtrees can be compared index by index.
			for (int n = 0; n < lineAvailable.LoadReference.Count; n++)
			{
				detailTree.AppendNode((object)new object[2]
				{
					IconConverterContextEditor.NavigateXmlFile(21407) + n.ToString() + IconConverterContextEditor.NavigateXmlFile(21410),
					lineAvailable.LoadReference[n].ToString()
				}, selectNode3, new ProcessDictionary(lineAvailable.LoadReference[n].RebuildAddin));
			}
			// Expanded once both subtrees are in place.
			next.Expanded = true;
			// Closes the batch opened at the start; the appended rows are shown from here on.
			detailTree.EndUnboundLoad();
			// Returns the scope computed at the start; none of the tree content feeds into it.
			return scope;
		}
	}
}
