/*
 * Attaches the current glyph of context.FindVector to an earlier glyph by offsetting it between
 * two anchor points. ToggleServer checks the current glyph against subtable.JoinOptions. It then
 * scans backward for a candidate the classifier reports as windowProxy, and looks that candidate
 * up in subtable.OpenBookmark. The static SelectComponent computes the offset from both anchors
 * and advances SortComponent. context.SplitOptions and context.ClonePage keep how far back earlier
 * calls scanned and where they found a candidate, so later calls reuse them.
 */
using System;
using AppKit;

namespace MivaFen.Xamarin.Mac
{
	internal class AssemblyEditor : AssemblyTable
	{
		private MemoryScope subtable;
		internal AssemblyEditor(MemoryScope subtable) : base(PaneInfo.ReplaceView(82876))
		{
			this.subtable = subtable;
		}
		public override bool ToggleServer(StubSerializer context)
		{
			OptionsEventArgs glyphs = context.FindVector;
			// A negative index means JoinOptions does not list the current glyph, so nothing is
			// attached.
			int markIndex = subtable.JoinOptions.AddEmulator(glyphs.ExitDialog().PublishBookmark);
			if (markIndex < 0)
			{
				return false;
			}
			SymbolContext classifier = context.LoadAssembly;
			classifier.UncheckPartition(8);
			// A cached scan limit past the current position is stale; resetting it to 0 and -1
			// forces a full backward scan.
			if (context.SplitOptions > glyphs.SortComponent)
			{
				context.SplitOptions = 0;
				context.ClonePage = -1;
			}
			// Scans only positions not covered by an earlier call, walking back from just before
			// the current glyph; e.g. SortComponent 5 and SplitOptions 2 checks indexes 4, 3 and
			// 2.
			for (int position = glyphs.SortComponent; position > context.SplitOptions; position--)
			{
				SymbolContext.MemoryInvoker glyphClass = classifier.ViewTreeNode(glyphs.SplitOptions[position - 1]);
				if (glyphClass == SymbolContext.MemoryInvoker.windowProxy)
				{
					// A windowProxy candidate that BatchBuildTemplate rejects is still kept if
					// OpenBookmark lists it; otherwise it is reclassified so the scan moves past
					// it.
					if (!BatchBuildTemplate(glyphs, position - 1))
					{
						if (-1 == subtable.OpenBookmark.AddEmulator(glyphs.SplitOptions[position - 1].PublishBookmark))
						{
							glyphClass = SymbolContext.MemoryInvoker.messageToken;
						}
					}
				}
				if (glyphClass == SymbolContext.MemoryInvoker.windowProxy)
				{
					context.ClonePage = position - 1;
					break;
				}
			}
			// Marks everything up to the current position as scanned, whether or not a candidate
			// was found.
			context.SplitOptions = glyphs.SortComponent;
			if (context.ClonePage == -1)
			{
				glyphs.ReplaceComponent(0, glyphs.SortComponent + 1);
				return false;
			}
			int basePosition = context.ClonePage;
			int baseIndex = subtable.OpenBookmark.AddEmulator(glyphs.SplitOptions[basePosition].PublishBookmark);
			if (baseIndex == -1)
			{
				glyphs.ReplaceComponent(basePosition, glyphs.SortComponent + 1);
				return false;
			}
			ToolbarTree markRecord = subtable.ToggleWindow[markIndex];
			int markClass = markRecord.DisableBuilder;
			TreeNodeCollection baseAnchor = subtable.RebuildView(baseIndex, markClass);
			return SelectComponent(context, markRecord, baseAnchor, subtable.JoinTreeNode, basePosition);
		}
		/// <summary>
		/// Returns false only when this entry and the one before both pass CopyFunction with equal
		/// SaveClient values, the earlier one fails FindDockingPane, and this InsertClient equals
		/// the earlier one's plus one, e.g. 3 after 2. A zero InsertClient or position 0 yields
		/// true.
		/// </summary>
		private bool BatchBuildTemplate(OptionsEventArgs glyphs, int position)
		{
			if (glyphs.SplitOptions[position].CopyFunction() && glyphs.SplitOptions[position].InsertClient() != 0)
			{
				if (position != 0)
				{
					if (!glyphs.SplitOptions[position - 1].FindDockingPane() && glyphs.SplitOptions[position - 1].CopyFunction() && glyphs.SplitOptions[position].SaveClient() == glyphs.SplitOptions[position - 1].SaveClient())
					{
						return !(glyphs.SplitOptions[position].InsertClient() == glyphs.SplitOptions[position - 1].InsertClient() + 1);
					}
				}
				return true;
			}
			return true;
		}
		internal static bool SelectComponent(StubSerializer context, ToolbarTree markRecord, TreeNodeCollection baseAnchor, int markClassCount, int basePosition)
		{
			OptionsEventArgs glyphs = context.FindVector;
			TreeNodeCollection markAnchor = markRecord.AllocateDomain;
			if (baseAnchor == null)
			{
				return false;
			}
			glyphs.ExtractTeltanex(basePosition, glyphs.SortComponent + 1);
			double markX;
			double markY;
			markAnchor.InsertControl(context.TestPath, out markX, out markY);
			double baseX;
			double baseY;
			baseAnchor.InsertControl(context.TestPath, out baseX, out baseY);
			AddinFactory adjustment = glyphs.CloneClient();
			// The offset is the base anchor minus the mark anchor, rounded half to even by
			// Math.Round: 12.5 becomes 12 and 13.5 becomes 14.
			adjustment.ConnectRegistry = (int)System.Math.Round(baseX - markX);
			adjustment.BatchBuildTemplate = (int)System.Math.Round(baseY - markY);
			adjustment.ExitDomain = 1;
			// Stores the distance back to the base as a negative count, e.g. a base at 3 with the
			// current glyph at 5 gives -2; incrementing SortComponent then moves past the attached
			// glyph.
			adjustment.SelectComponent = (short)(basePosition - glyphs.SortComponent);
			glyphs.childKeywords |= 8;
			glyphs.SortComponent = glyphs.SortComponent + 1;
			return true;
		}
	}
}
