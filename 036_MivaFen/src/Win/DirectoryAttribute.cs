/*
 * Reuses an earlier module entry as AddinQueue does, but takes the first entry rated Run with no
 * continuation check and looks it up in CloneProject. The matching ReplaceDialog row bounds the
 * index given to DisconnectMethod, and the resulting serializer goes to the shared
 * AddinQueue.ViewFunction.
 */
using System;
using MivaFen;

namespace MivaFen.Win
{
	internal class DirectoryAttribute : FileOptions
	{
		DialogResolver activeMessage;
		internal DirectoryAttribute(DialogResolver activeMessage) : base(ImageEditor.HideConnection(82612))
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
			if (activeMessage.OrderConnection > module.IncreaseReference)
			{
				activeMessage.OrderConnection = 0;
				activeMessage.AttachSolution = -1;
			}
			// Loop back from the current skip point...
			int ndx;
			for (ndx = module.IncreaseReference; ndx > activeMessage.OrderConnection; ndx--)
			{
				if (editorForm.PrintOutline(module.ChangeAddin[ndx - 1]) == FunctionOptions.ViewService.Run)
				{
					activeMessage.AttachSolution = ndx - 1;
					break;
				}
			}
			activeMessage.OrderConnection = module.IncreaseReference;
			// If nothing was relinquished, start a new frame, and tell the application we started fresh...
			if (activeMessage.AttachSolution == -1)
			{
				module.BuildPage(0, module.IncreaseReference + 1);
				return false;
			}
			int reason = activeMessage.AttachSolution;
			int mode = this.activeMessage.CloneProject.OrderMethod(module.ChangeAddin[reason].UpdateBitmap);
			if (mode == -1)
			{
				// Start a new frame with the current resources...
				module.BuildPage(reason, module.IncreaseReference + 1);
				return false;
			}
			int wid = this.activeMessage.ReplaceDialog[mode].Length;
			// An empty ReplaceDialog row offers no index, so a new frame starts at the reused
			// entry, as with a failed lookup.
			if (wid == 0)
			{
				module.BuildPage(reason, module.IncreaseReference + 1);
				return false;
			}
			int barStatus = module.ChangeAddin[reason].QuoteDeployment();
			int barStatusM = module.RegisterWindow().ToggleMenu();
			int l = module.RegisterWindow().QuoteDeployment();
			int ln;
			// If the reused entry shares a nonzero QuoteDeployment with the current window and its
			// ToggleMenu is positive, that caps the index: wid 5 and ToggleMenu 3 give ln 2;
			// otherwise ln is wid minus 1.
			if (barStatus != 0 && barStatus == l && barStatusM > 0)
				ln = Math.Min(wid, module.RegisterWindow().ToggleMenu()) - 1;
			else
				ln = wid - 1;
			ConnectionCollection objView = this.activeMessage.BuildPackage[page];
			int mtn = objView.DeletePath;
			ImageSerializer gamma = this.activeMessage.DisconnectMethod(mode, ln, mtn);
			return AddinQueue.ViewFunction(activeMessage, objView, gamma, this.activeMessage.FreeRegistry, reason);
		}
	}
}
