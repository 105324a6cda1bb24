/*
 * Adds formatted blocks to the inherited list, and keeps text blocks whose first element has a
 * nonzero ProcessDrive in a run that starts at handlerMap.
 */
namespace MivaFen.Mono
{
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Graphics.FormattedContent;

	internal class QueueSite : AddinCollection
	{
		internal QueueSite ()
		{
		}

		internal override void FreeTemplate (PdfFormattedBlock categoryList)
		{
			PdfFormattedTextBlock textBlock = categoryList as PdfFormattedTextBlock;

			if(textBlock != null)
			{
				if(textBlock.DisposeBuilder.Count > 0)
				{
					if(textBlock.DisposeBuilder [0].ProcessDrive == 0)
					{
						this.categoryList.Add (textBlock);
					}
					else if(reasonInitialized == null || reasonInitialized.DisposeBuilder [0].ProcessDrive == 0)
					{
						this.categoryList.Add (textBlock);
						handlerMap = this.categoryList.Count - 1;
					}
					else
					{
						// Each later block of such a run is inserted at the run's start, so blocks
						// A, B, C arriving in order end up as C, B, A.
						this.categoryList.Insert(handlerMap, textBlock);
					}

					reasonInitialized = textBlock;
					return;
				}
			}

			this.categoryList.Add (categoryList);
		}

		internal override AddinCollection UnregisterPackage ()
		{
			return new QueueSite ();
		}
	}
}
