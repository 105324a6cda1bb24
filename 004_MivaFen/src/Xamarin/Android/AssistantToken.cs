/*
 * Orders a line's formatted blocks by text direction as they arrive, drops empty text blocks at
 * the paragraph start, and builds a reordered collection. Between calls, HideDockingPane keeps
 * idCollection, the last text block seen, and versionCount, the insert point within the current
 * left-to-right run.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
	internal class AssistantToken : IconStream
	{
		#region AssistantToken

		internal AssistantToken() : base()
		{
		}

		#endregion

		#region Overrides

		internal override void HideDockingPane(PdfFormattedBlock block)
		{
			var windowWrapper = block as PdfFormattedTextBlock;

			// Right-to-left blocks go to the front. A left-to-right block that follows no block or
			// a right-to-left one opens a run at the front, and later left-to-right blocks follow
			// it in order, so A and B left-to-right then C right-to-left gives C, A, B.
			if ((windowWrapper != null) && (windowWrapper.DeleteMenu.Count > 0))
			{
				if (windowWrapper.DeleteMenu[0].ProcessXmlFile == PdfTextDirection.RightToLeft)
				{
					this.currentWindow.Insert(0, windowWrapper);
				}
				else
				{
					if ((idCollection == null) || (idCollection.DeleteMenu[0].ProcessXmlFile == PdfTextDirection.RightToLeft))
					{
						this.currentWindow.Insert(0, windowWrapper);
						versionCount = 1;
					}
					else
					{
						this.currentWindow.Insert(versionCount, windowWrapper);
						versionCount += 1;
					}
				}

				idCollection = windowWrapper;
			}
			else
			{
				// Blocks with no direction entries are appended at the end and leave idCollection
				// unchanged.
				this.currentWindow.Add(block);
			}
		}

		internal override void SplitDomain()
		{
			// Stops at the first text block that is still non-empty after LoadPackage is called
			// with the whitespace characters. The block at index 0 is kept even if it is empty.
			for (int i = 0; i < currentWindow.Count; i++)
			{
				var windowWrapper = currentWindow[i] as PdfFormattedTextBlock;
				if (windowWrapper != null)
				{
					windowWrapper.LoadPackage(new char[] { ' ', '\r', '\n', '\t' });
					if (windowWrapper.Text != "")
					{
						break;
					}
					else
					{
						if (i > 0)
						{
							currentWindow.RemoveAt(i); //remove empty text blocks that start paragraph
							i--;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a fresh, empty instance of the same type.
		/// </summary>
		internal override IconStream ToggleStore()
		{
			return new AssistantToken();
		}

		internal override PdfFormattedBlockCollection ReduceSymbol()
		{
			var reordered = new PdfFormattedBlockCollection();

			PdfFormattedTextBlock lastTextBlock = null;
			int lastTextBlockReordered = 0;

			// Walking backwards, each left-to-right block that follows another is inserted in
			// front of the run already placed, which keeps the run in order. For example, C, A, B
			// becomes A, B, C.
			for (int i = currentWindow.Count - 1; i >= 0; i--)
			{
				var formattedTextBlockWrapper = currentWindow[i] as PdfFormattedTextBlock;
				if (formattedTextBlockWrapper != null)
				{
					if (formattedTextBlockWrapper.DeleteMenu[0].ProcessXmlFile == PdfTextDirection.RightToLeft)
					{
						reordered.Add(formattedTextBlockWrapper);
					}
					else
					{
						if ((lastTextBlock == null) || (lastTextBlock.DeleteMenu[0].ProcessXmlFile == PdfTextDirection.RightToLeft))
						{
							reordered.Add(formattedTextBlockWrapper);
							lastTextBlockReordered = reordered.Count - 1;
						}
						else
						{
							reordered.Insert(lastTextBlockReordered, formattedTextBlockWrapper);
						}
					}

					lastTextBlock = formattedTextBlockWrapper;
				}
				else
				{
					reordered.Add(currentWindow[i]);
				}
			}

			return reordered;
		}

		#endregion
	}
}
