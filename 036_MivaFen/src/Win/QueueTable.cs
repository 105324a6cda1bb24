/*
 * Orders added text blocks by the visibility of their first ChangeAddin entry; all other behaviour
 * comes from ImageType.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Descriptors;
using MivaFen.FileStructure;
using MivaFen.Content;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
	internal class QueueTable : ImageType
    {
        #region Methods

        internal QueueTable()
		{
		}

		internal override void DisconnectControl(PdfFormattedBlock activeMessage)
		{
			PdfFormattedTextBlock nextAllotItem = activeMessage as PdfFormattedTextBlock;
			if (nextAllotItem != null && nextAllotItem.ChangeAddin.Count > 0)
			{
				if (nextAllotItem.ChangeAddin[0].DisableEditor == PdfPageChangeShortcutVisibility.AlwaysVisible)
				{
					this.activeMessage.Add(nextAllotItem);
				}
				else if (currentMessage == null || currentMessage.ChangeAddin[0].DisableEditor == PdfPageChangeShortcutVisibility.AlwaysVisible)
				{
					this.activeMessage.Add(nextAllotItem);
					activeColor = this.activeMessage.Count - 1;
				}
				else
				{
					// Each later block of a non-AlwaysVisible run lands ahead of earlier ones: A
					// appended at index 2, then B inserted at 2, gives B, A.
					this.activeMessage.Insert(activeColor, nextAllotItem);
				}
				currentMessage = nextAllotItem;
			}
			else
			{
				// Non-text blocks, or text blocks with no ChangeAddin entries, leave
				// currentMessage and activeColor unchanged.
				this.activeMessage.Add(activeMessage);
			}
		}

		internal override ImageType TestProcess()
		{
			return new QueueTable();
		}

		#endregion
	}
}
