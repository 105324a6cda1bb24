/*
 * Reuses an earlier entry of the current module instead of starting a fresh frame. GeneratePane
 * scans entries backwards from IncreaseReference to the saved scan point and takes the first one
 * the SaveSolution editor rates Run. It then resolves that entry's keys and passes the loaded
 * ImageSerializer to ViewFunction. ViewFunction records the rounded offsets between two
 * serializers in a new LineDictionary and advances IncreaseReference.
 */
using System;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Font;
using MivaFen.Graphics;
using MivaFen.Graphics.Text.Standard;
using System.IO;

namespace MivaFen.Win
{
	internal class AddinQueue : FileOptions
	{
		ProcessSite activeMessage;
		internal AddinQueue(ProcessSite activeMessage) : base(ImageEditor.HideConnection(82468))
		{
			this.activeMessage = activeMessage;
		}
		public override bool GeneratePane(FormList activeMessage)
		{
			DomainType module = activeMessage.DisconnectIcon;
			int page = this.activeMessage.FormatFile.OrderMethod(module.RegisterWindow().UpdateBitmap);
			if (page < 0) return false;
			FunctionOptions editorForm = activeMessage.SaveSolution;
			editorForm.ConnectToolbox(8);
			// A scan point past IncreaseReference means entries were rewound, so scanning restarts
			// from 0 with no candidate.
			if (activeMessage.OrderConnection > module.IncreaseReference)
			{
				activeMessage.OrderConnection = 0;
				activeMessage.AttachSolution = -1;
			}
			// Loop back from the current skip point...
			int ndx = module.IncreaseReference;
			FunctionOptions.ViewService result;
			// Tests entries IncreaseReference-1 down to OrderConnection: with IncreaseReference 5
			// and OrderConnection 2 it checks entries 4, 3 and 2 and stops at the first Run.
			while (ndx > activeMessage.OrderConnection)
			{
				result = editorForm.PrintOutline(module.ChangeAddin[ndx - 1]);
				// Only an entry that ExitStub rejects, one stepping exactly one past the previous
				// entry, must also resolve in FormatForm; otherwise its Run becomes
				// ViewService.activeLock and the scan goes on.
				if (result == FunctionOptions.ViewService.Run && !ExitStub(module, ndx - 1))
				{
					if (-1 == this.activeMessage.FormatForm.OrderMethod(module.ChangeAddin[ndx - 1].UpdateBitmap))
						result = FunctionOptions.ViewService.activeLock;
				}
				if (result == FunctionOptions.ViewService.Run)
				{
					activeMessage.AttachSolution = ndx - 1;
					break;
				}
				ndx--;
			}
			// The next call then examines only entries added after this one; if none match,
			// AttachSolution keeps the index an earlier call found.
			activeMessage.OrderConnection = module.IncreaseReference;
			// If nothing was relinquished, start a new frame, and tell the application we started fresh...
			if (activeMessage.AttachSolution == -1)
			{
				module.BuildPage(0, module.IncreaseReference + 1);
				return false;
			}
			int reason = activeMessage.AttachSolution;
			int mode = this.activeMessage.FormatForm.OrderMethod(module.ChangeAddin[reason].UpdateBitmap);
			if (mode == -1)
			{
				// Start a new frame with the available resources...
				module.BuildPage(reason, module.IncreaseReference + 1);
				return false;
			}
			ConnectionCollection objView = this.activeMessage.BuildPackage[page];
			int mtn = objView.DeletePath;
			ImageSerializer delta = this.activeMessage.LoadAssembly(mode, mtn);
			return ViewFunction(activeMessage, objView, delta, this.activeMessage.FreeRegistry, reason);
		}
		/// <summary>
		/// Returns false only when the entry is not the first, has a nonzero ToggleMenu, the
		/// previous entry fails AllocateResource, both report RegisterWindow and share
		/// QuoteDeployment, and ToggleMenu is the previous plus one, e.g. 4 after 3; every other
		/// path returns true.
		/// </summary>
		bool ExitStub(DomainType module, int nextReason)
		{
			if (module.ChangeAddin[nextReason].RegisterWindow() &&
				module.ChangeAddin[nextReason].ToggleMenu() != 0)
			{
				if (nextReason != 0)
				{
					if (!module.ChangeAddin[nextReason - 1].AllocateResource() &&
						module.ChangeAddin[nextReason - 1].RegisterWindow() &&
						module.ChangeAddin[nextReason].QuoteDeployment() == module.ChangeAddin[nextReason - 1].QuoteDeployment())
					{
						return !(module.ChangeAddin[nextReason].ToggleMenu() == module.ChangeAddin[nextReason - 1].ToggleMenu() + 1);
					}
				}
				return true;
			}
			return true;
		}
		bool ViewFunction(FormList activeMessage, int nextReason, int activeLock, int caption, int colorAvailable)
		{
			DomainType module = activeMessage.DisconnectIcon;
			ConnectionCollection report = this.activeMessage.BuildPackage[nextReason];
			int mtn = report.DeletePath;
			ImageSerializer deltaBar = report.FindTextFile;
			ImageSerializer deltaList = this.activeMessage.LoadAssembly(activeLock, mtn);
			if (deltaList == null) return false;
			module.FormatWindow(colorAvailable, module.IncreaseReference + 1);
			double m_n_Frame, m_nBarNum;
			deltaBar.RebuildAspect(activeMessage.ListMethod, out m_n_Frame, out m_nBarNum);
			double s_n_Frame, s_nBarNum;
			deltaList.RebuildAspect(activeMessage.ListMethod, out s_n_Frame, out s_nBarNum);
			LineDictionary location = module.ChangeXmlFile();
			// Offsets are rounded differences of the RebuildAspect results, e.g. 12.6 minus 10.0
			// gives 3; ViewFunction stores colorAvailable minus IncreaseReference, read before the
			// increment, so it is negative for an earlier entry.
			location.TestProcess = (int)Math.Round(s_n_Frame - m_n_Frame);
			location.ExitStub = (int)Math.Round(s_nBarNum - m_nBarNum);
			location.ProcessTeltanex = 1;
			location.ViewFunction = (short)(colorAvailable - module.IncreaseReference);
			module.urlHandle |= 0x08;
			module.IncreaseReference++;
			return true;
		}
		/// <summary>
		/// Same recording as the instance overload, but the caller supplies an already loaded
		/// serializer, which lets DirectoryAttribute share it.
		/// </summary>
		internal static bool ViewFunction(FormList activeMessage, ConnectionCollection nextReason, ImageSerializer activeLock, int caption, int colorAvailable)
		{
			DomainType module = activeMessage.DisconnectIcon;
			int mtn = nextReason.DeletePath;
			ImageSerializer deltaBar = nextReason.FindTextFile;
			if (activeLock == null) return false;
			module.FormatWindow(colorAvailable, module.IncreaseReference + 1);
			double m_n_Frame, m_nBarNum;
			deltaBar.RebuildAspect(activeMessage.ListMethod, out m_n_Frame, out m_nBarNum);
			double s_n_Frame, s_nBarNum;
			activeLock.RebuildAspect(activeMessage.ListMethod, out s_n_Frame, out s_nBarNum);
			LineDictionary location = module.ChangeXmlFile();
			location.TestProcess = (int)Math.Round(s_n_Frame - m_n_Frame);
			location.ExitStub = (int)Math.Round(s_nBarNum - m_nBarNum);
			location.ProcessTeltanex = 1;
			location.ViewFunction = (short)(colorAvailable - module.IncreaseReference);
			module.urlHandle |= 0x08;
			module.IncreaseReference++;
			return true;
		}
	}
}
