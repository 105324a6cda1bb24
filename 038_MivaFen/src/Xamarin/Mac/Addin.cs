/*
 * Collects formatted blocks into the inherited activeContainer list, moving runs of text blocks
 * whose first ProcessControl entry is not PdfLineBreak.ChangeFilter; TestLine creates another
 * collection of the same kind. Blocks that are not text blocks, or that have no ProcessControl
 * entries, are appended.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Xamarin.Mac
{
	internal class Addin : PageCollection
	{	
		internal Addin()
		{
		}
		
		internal override void CloseDockingPane(MivaFen.Graphics.FormattedContent.PdfFormattedBlock activeContainer)
		{
			MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock activeFolder = activeContainer as MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock;
			if (activeFolder != null)
			{
				if (activeFolder.ProcessControl.Count > 0)
				{
					// Blocks led by ChangeFilter go to the end. Otherwise each run of such blocks
					// shares one insertion index, so later ones land before earlier ones: with
					// [A], adding B then C gives [A, C, B].
					if (activeFolder.ProcessControl[0].RebuildTreeNode == PdfLineBreak.ChangeFilter)
					{
						this.activeContainer.Add(activeFolder);
					}
					else
					{
						if (firstLock == null || firstLock.ProcessControl[0].RebuildTreeNode == PdfLineBreak.ChangeFilter)
						{
							this.activeContainer.Add(activeFolder);
							namesAvailable = this.activeContainer.Count - 1;
						}
						else
						{
							this.activeContainer.Insert(namesAvailable, activeFolder);
						}
					}
					firstLock = activeFolder;
					return;
				}
			}
			
			this.activeContainer.Add(activeContainer);
		}

		internal override PageCollection TestLine()
		{
			return new MivaFen.Xamarin.Mac.Addin();
		}	
	}
}
