/*
 * Uses one table of QueueSite lists, keyed by SortLine, for two operations. ChangeNode reports
 * whether a FunctionOptions sequence equals any site's pattern. PrintDockingPane applies the first
 * site that works at the current position. A site with an empty ClonePartition directly emits
 * ReduceXmlFile. Any other site must first be matched with AspectList.BatchBuildTemplate.
 * CheckDatabase then joins the matched span with LoadDialog, emits ReduceXmlFile and rewrites
 * values on the affected elements.
 */
using System;
using System.Linq;

using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class NetworkManager : FileStack
	{
		IconSerializer currentCategory;

		internal NetworkManager(IconSerializer addressInstance)
		{
			currentCategory = addressInstance;
		}

		public override bool ChangeNode(FunctionOptions addressInstance)
		{
			int index = currentCategory.ShowFile.SortLine(addressInstance.PrintServer[addressInstance.ConnectActivity]);

			if (index == -1)
			{
				return false;
			}

			QueueSite[] sites = currentCategory.OpenEmulator[index];

			for (int t = 0; t < sites.Length; t++)
			{
				if (ReplaceMenuItem(addressInstance, sites[t]))
				{
					return true;
				}
			}

			return false;
		}

		private bool ReplaceMenuItem(FunctionOptions addressInstance, QueueSite queryHeader)
		{
			// Entry 0 of PrintServer is the element already looked up, so the length must be one
			// more than the pattern. For example, a 2-entry pattern needs ProcessLine 3 and
			// compares PrintServer[1..2] with ClonePartition[0..1].
			if (addressInstance.ProcessLine != queryHeader.ClonePartition.Length + 1)
			{
				return false;
			}

			for (int k = 1; k < addressInstance.ProcessLine; k++)
			{
				if (addressInstance.PrintServer[k] != queryHeader.ClonePartition[k - 1])
				{
					return false;
				}
			}

			return true;
		}

		public override bool PrintDockingPane(PageCollection addressInstance)
		{
			ToolbarDesigner state = addressInstance.NavigateConnection.ShowAspect();
			
			int index = currentCategory.ShowFile.SortLine(state.TestStub);

			// A glyph outside the coverage table is not substituted.
			if (index == -1)
			{
				return false;
			}
			QueueSite[] urlHandle = currentCategory.OpenEmulator[index];

			for (int y = 0; y < urlHandle.Length; y++)
			{
				if (LoadImage(addressInstance, urlHandle[y]))
				{
					return true;
				}
			}

			return false;
		}

		private bool LoadImage(PageCollection addressInstance, QueueSite queryHeader)
		{
			if (queryHeader.ClonePartition.Length == 0)
			{
				addressInstance.DeleteXmlFile(queryHeader.ReduceXmlFile);
				return true;
			}

			// extra and the 64-entry buffer are filled by BatchBuildTemplate. The buffer's
			// positions 0 to the pattern length are read by CheckDatabase as currentCategory.
			int[] extra = new int[1];
			int lastNode = 0;
			int[] urlHandle = new int[64];


			if (!AspectList.BatchBuildTemplate(addressInstance, queryHeader.ClonePartition.Length, queryHeader.ClonePartition, 0, new AspectList.DeploymentSerializer(), null, ref lastNode, urlHandle, extra))
			{
				// A failed match hands the current position and the lastNode reached to
				// AttachOptions, then declines so the next site is tried.
				addressInstance.NavigateConnection.AttachOptions(addressInstance.NavigateConnection.ListSelection, lastNode);
				return false;
			}

			bool checkedDatabase = CheckDatabase(addressInstance, queryHeader.ClonePartition.Length, urlHandle, lastNode, queryHeader.ReduceXmlFile, extra[0]);

			return true;
		}

		private bool CheckDatabase(PageCollection addressInstance,
			int queryHeader, int[] currentCategory, int urlHandle, int lockHeader, int parentManager)
		{
			OutlineStack outline = addressInstance.NavigateConnection;
			
			outline.LoadDialog(outline.ListSelection, urlHandle);

			bool toolbox = outline.LoadImage[currentCategory[0]].TestToolbox();
			bool partition = outline.LoadImage[currentCategory[0]].EnablePartition();

			// If any follower fails EnablePartition, both flags are cleared, which forces apply
			// below.
			for (int x = 0; x < queryHeader; x++)
			{
				if (!outline.LoadImage[currentCategory[x + 1]].EnablePartition())
				{
					toolbox = false;
					partition = false;
					break;
				}
			}

			// apply is false only when the first element passes TestToolbox or EnablePartition and
			// every follower passes EnablePartition.
			bool apply = !toolbox && !partition;

			ToolbarDesigner state = outline.ShowAspect();

			int flags = apply ? 4 : 0;

			// mode keeps the low three bits of FormatTeltanex; for example, 13 gives 5. mode stays
			// 0 whenever apply is false.
			int mode = apply ? (outline.FormatTeltanex() & 0x0007) : 0;
			int connection = state.DeployConnection();
			int width = state.FreeDialog();
			int total = width;

			if (apply)
			{
				state.SortPage(mode, parentManager);

				if (state.RegisterCondition() == 12)
				{
					state.CopyToolbar(7);
				}
			}

			addressInstance.TestAssistant(lockHeader, flags);

			for (int y = 0; y < queryHeader; y++)
			{
				state = outline.ShowAspect();
				
				// The loop steps through the elements lying before the next matched position. When
				// apply is set, each element gets total - width + min(config, width), with a
				// config of 0 replaced by width. For example, total 30, width 10 and config 4 give
				// 24, and config 0 gives 30.
				while (outline.ListSelection < currentCategory[y + 1])
				{
					if (apply)
					{
						int config = state.RegisterConfig();

						if (config == 0)
							config = width;

						int value = total - width + System.Math.Min(config, width);
						state.CloneEmulator(mode, value);
					}

					outline.SortPage();

					state = outline.ShowAspect();
				}

				connection = state.DeployConnection();
				width = state.FreeDialog();
				// total accumulates FreeDialog widths, so later elements are offset by the widths
				// of all matched elements before them.
				total += width;

				outline.ListSelection++;
			}
			// After the run, following elements with the same nonzero DeployConnection get the
			// same rewrite. The walk stops at the first element whose connection differs or whose
			// config is 0.
			if (!partition && connection != 0)
			{
				for (int x = outline.ListSelection; x < outline.CheckDatabase; x++)
				{
					if (connection != outline.LoadImage[x].DeployConnection())
					{
						break;
					}

					int config = outline.LoadImage[x].RegisterConfig();

					if (config == 0)
						break;

					int value = total - width + System.Math.Min(config, width);
					outline.LoadImage[x].CloneEmulator(mode, value);
				}
			}

			return true;
		}
	}
}
