/*
 * Matches the current window against ResourceProvider patterns, trying them in order until one
 * fits. RemoveFunction compares a ToolboxManager's key sequence with each pattern's RebuildMemory.
 * GeneratePane has DatabaseEditor.ResolveSelection find module entries for a pattern, then
 * ChangeAddin opens a frame over them and spreads a scroll size across the covered entries.
 */
using System;
using MivaFen.Graphics.Font;

namespace MivaFen.Win
{
	internal class ViewLoader : DatabaseLayout
	{
		ResourceProvider activeLock;
		internal ViewLoader(ResourceProvider activeMessage)
		{
			this.activeLock = activeMessage;
		}
		public override bool RemoveFunction(ToolboxManager activeMessage)
		{
			int sn = activeLock.CloneTemplate.OrderMethod(activeMessage.FindFunction[activeMessage.ExtractOutline]);
			if (sn == -1) return false;
			PartitionService[] pattern = activeLock.JoinActivity[sn];
			for (int p = 0; p < pattern.Length; p++)
			{
				if (AttachSolution(activeMessage, pattern[p]))
				{
					return true;
				}
			}
			return false;
		}
		bool AttachSolution(ToolboxManager activeMessage, PartitionService nextReason)
		{
			// The key count must be the pattern length plus one and index 0 is not compared:
			// RebuildMemory {a, b} needs ConnectToolbox 3, FindFunction[1] a and FindFunction[2]
			// b.
			if (activeMessage.ConnectToolbox != (nextReason.RebuildMemory.Length + 1)) return false;
			int i = 1;
			while (i < activeMessage.ConnectToolbox)
			{
				if (activeMessage.FindFunction[i] != nextReason.RebuildMemory[i - 1])
				{
					return false;
				}
				i++;
			}
			return true;
		}
		public override bool GeneratePane(FormList activeMessage)
		{
			PackageManager bar = activeMessage.DisconnectIcon.RegisterWindow();
			int sn = activeLock.CloneTemplate.OrderMethod(bar.UpdateBitmap);
			if (sn == -1) return false;
			PartitionService[] pattern = activeLock.JoinActivity[sn];
			for (int p = 0; p < pattern.Length; p++)
			{
				if (OrderConnection(activeMessage, pattern[p]))
				{
					return true;
				}
			}
			return false;
		}
		bool OrderConnection(FormList activeMessage, PartitionService nextReason)
		{
			// A pattern with no entries needs no resources and always succeeds.
			if (nextReason.RebuildMemory.Length == 0)
			{
				activeMessage.SearchBuilder(nextReason.EditProcess);
				return true;
			}
			//Determine if there's space enough to add the pattern...
			int[] earliestSol = new int[1];
			int solCount = 0;
			// ResolveSelection fills solCount, sols and earliestSol, which go on to ChangeAddin;
			// on failure solCount goes to JoinPath instead.
			int[] sols = new int[64];
			if (!DatabaseEditor.ResolveSelection(activeMessage, nextReason.RebuildMemory.Length,
				nextReason.RebuildMemory, 0, new DatabaseEditor.TemplateAttribute(), null,
				ref solCount, sols, earliestSol))
			{
				activeMessage.DisconnectIcon.JoinPath(activeMessage.DisconnectIcon.IncreaseReference, solCount);
				return false;
			}
			//Start a new frame, record the resources...
			bool ok = ChangeAddin(activeMessage, nextReason.RebuildMemory.Length, sols, solCount, nextReason.EditProcess, earliestSol[0]);
			return true;
		}
		bool ChangeAddin(FormList activeMessage, int nextReason, int[] activeLock, int caption, int colorAvailable, int @lock)
		{
			DomainType module = activeMessage.DisconnectIcon;
			module.UnregisterBuilder(module.IncreaseReference, caption);
			// Both flags start from the first solution entry and are cleared if any of the next
			// nextReason entries fails AllocateResource, so activeLock needs nextReason plus 1
			// indices.
			bool pdf = module.ChangeAddin[activeLock[0]].SortSymbol();
			bool photo = module.ChangeAddin[activeLock[0]].AllocateResource();
			int k;
			for (k = 0; k < nextReason; k++)
			{
				if (!module.ChangeAddin[activeLock[k + 1]].AllocateResource())
				{
					pdf = false;
					photo = false;
					break;
				}
			}
			// Only when both flags end false does the frame get kind 4 and a scroll type from the
			// low three bits of FreeNode, 0 to 7.
			bool nonUniqueScroll = !pdf && !photo;
			PackageManager bar = module.RegisterWindow();
			int barKind = nonUniqueScroll ? 4 : 0;
			int scrollType = nonUniqueScroll ? module.FreeNode() & 0x07 : 0;
			int barStatus = bar.QuoteDeployment();
			int barStatusM = bar.RegisterCondition();
			int scrollSize = barStatusM;
			if (nonUniqueScroll)
			{
				bar.SearchAssistant(scrollType, @lock);
				if (bar.UpdateAddin() == 12)
					bar.QuoteAssembly(7);
			}
			activeMessage.SearchRegistry(colorAvailable, barKind);
			for (int m = 0; m < nextReason; m++)
			{
				//Apply resources...
				bar = module.RegisterWindow();
				// Nothing here changes IncreaseReference directly, so the loop ends only once
				// ExitStream moves the module to entry activeLock[m+1].
				while (module.IncreaseReference < activeLock[m + 1])
				{
					if (nonUniqueScroll)
					{
						// Expand the dimensional bar...
						int m_n = bar.ToggleMenu();
						if (m_n == 0) m_n = barStatusM;
						// Also limit to the bar state...
						int barScrollSize = scrollSize - barStatusM +
							Math.Min(m_n, barStatusM);
						bar.ConnectAspect(scrollType, barScrollSize);
					}
					module.ExitStream();
					bar = module.RegisterWindow();
				}
				barStatus = bar.QuoteDeployment();
				barStatusM = bar.RegisterCondition();
				scrollSize += barStatusM;
				module.IncreaseReference++;
			}
			// Without photo, following entries that share a nonzero QuoteDeployment and have a
			// nonzero ToggleMenu, up to BatchBuildAction, get the same clamped size.
			if (!photo && barStatus != 0)
			{
				int patloop = module.IncreaseReference;
				while (patloop < module.BatchBuildAction)
				{
					if (barStatus != module.ChangeAddin[patloop].QuoteDeployment())
					{
						break;
					}
					int m_n = module.ChangeAddin[patloop].ToggleMenu();
					if (m_n == 0) break;
					// Also limit to the dimensional bar...
					int barScrollSize = scrollSize - barStatusM +
						Math.Min(m_n, barStatusM);
					module.ChangeAddin[patloop].ConnectAspect(scrollType, barScrollSize);
					patloop++;
				}
			}
			return true;
		}
	}
}
