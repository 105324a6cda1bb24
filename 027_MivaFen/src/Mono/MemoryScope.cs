/*
 * Finds the nearest earlier build entry whose CheckSelection result is zero and uses its command
 * to pick a candidate list, then hands that list to BitmapList.CopyPartition. The scan result is
 * cached on the event args in CloseServer and GenerateWindow. Each later call only re-examines
 * entries added since the previous scan and keeps the earlier match when nothing newer qualifies.
 * Any failure after the match triggers ViewXmlFile over the affected range before returning false.
 */
using System;
using MivaFen;

namespace MivaFen.Mono
{
	internal class MemoryScope : WindowInvoker
	{
		private FormDesigner wrapper;
		internal MemoryScope(FormDesigner wrapper) : base(BookmarkList.ProcessBookmark(82254))
		{
			this.wrapper = wrapper;
		}
		public override bool DisposeSelection(OutlineEventArgs wrapper)
		{
			FormScope batchBuildTemplate = wrapper.BatchBuildTemplate;
			int num = this.wrapper.HideClient.BuildReference(batchBuildTemplate.TestMenuItem().CheckCommand);
			if (num < 0)
			{
				return false;
			}
			ProjectFactory selectSolution = wrapper.SelectSolution;
			selectSolution.SelectToolbox(8);
			// A cached position beyond the current BuildNetwork means the build shrank, so the
			// cache is cleared and the scan restarts from zero.
			if (wrapper.GenerateWindow > batchBuildTemplate.BuildNetwork)
			{
				wrapper.GenerateWindow = 0;
				wrapper.CloseServer = -1;
			}
			// Walks backward from the newest entry, so the match stored is the most recent zero
			// entry above the old scan mark.
			for (int i = batchBuildTemplate.BuildNetwork; i > wrapper.GenerateWindow; i--)
			{
				if ((int)selectSolution.CheckSelection(batchBuildTemplate.GenerateWindow[i - 1]) == 0)
				{
					wrapper.CloseServer = i - 1;
					break;
				}
			}
			// Records how far this call scanned, so the next call stops its backward walk here.
			wrapper.GenerateWindow = batchBuildTemplate.BuildNetwork;
			if (wrapper.CloseServer == -1)
			{
				batchBuildTemplate.ViewXmlFile(0, batchBuildTemplate.BuildNetwork + 1);
				return false;
			}
			int num2 = wrapper.CloseServer;
			int num3 = this.wrapper.CloneForm.BuildReference(batchBuildTemplate.GenerateWindow[num2].CheckCommand);
			if (num3 == -1)
			{
				batchBuildTemplate.ViewXmlFile(num2, batchBuildTemplate.BuildNetwork + 1);
				return false;
			}
			int num4 = this.wrapper.CheckView[num3].Length;
			if (num4 == 0)
			{
				batchBuildTemplate.ViewXmlFile(num2, batchBuildTemplate.BuildNetwork + 1);
				return false;
			}
			int num5;
			int num7 = batchBuildTemplate.GenerateWindow[num2].DetachStub();
			int num8 = batchBuildTemplate.TestMenuItem().DetachStub();
			int num9 = batchBuildTemplate.TestMenuItem().TestDrive();
			// When both entries report the same nonzero DetachStub and TestDrive is positive, the
			// last index is capped by TestDrive. For example, num4 = 5 and TestDrive = 3 give num5
			// = 2. Otherwise num5 = 4.
			if (num7 != 0 && num7 == num8 && num9 > 0)
			{
				num5 = Math.Min(num4, batchBuildTemplate.TestMenuItem().TestDrive()) - 1;
			}
			else
			{
				num5 = num4 - 1;
			}
			MenuList menuList = this.wrapper.ShowMenu[num];
			int num10 = menuList.HideDialog;
			Toolbox toolbox = this.wrapper.DeploySelection(num3, num5, num10);
			return BitmapList.CopyPartition(wrapper, menuList, toolbox, this.wrapper.ChangeAssistant, num2);
		}
	}
}
