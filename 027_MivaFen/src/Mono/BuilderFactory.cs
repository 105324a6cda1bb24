/*
 * Orders formatted blocks for right-to-left text, so that right-to-left text blocks come out
 * reversed while each run of consecutive left-to-right blocks keeps its own order. ClearNetwork
 * builds that order in the inherited parentOptions list as blocks arrive, carrying nextData and
 * optionsAvailable between calls. DeployToolbox prunes leading empty text blocks, and
 * NavigateControl rebuilds the grouping into a new collection.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
internal class BuilderFactory : TextFileSettings
{
    internal BuilderFactory()
    {

    }
	
	/// <summary>
	/// Example: adding A (right-to-left), then B and C gives [A], then [B, A] with optionsAvailable
	/// 1, then [B, C, A].
	/// </summary>
	internal override void ClearNetwork(PdfFormattedBlock parentOptions)
	{
		PdfFormattedTextBlock mp = parentOptions as PdfFormattedTextBlock;
		if (mp != null)
		{
			if (mp.ViewResource.Count > 0)
			{
				if (mp.ViewResource[0].OrderContext == PdfTextDirection.RightToLeft)
				{
					this.parentOptions.Insert(0, mp);
				}
				else if (nextData == null || nextData.ViewResource[0].OrderContext == PdfTextDirection.RightToLeft)
				{
					this.parentOptions.Insert(0, mp);
					optionsAvailable = 1;
				}
				else
				{
					this.parentOptions.Insert(optionsAvailable, mp);
					optionsAvailable++;
				}
				nextData = mp;
				return;
			}
		}
		// Non-text blocks and text blocks with no entries go last and leave nextData unchanged.
		this.parentOptions.Add(parentOptions);	
	}
	
	internal override void DeployToolbox()
	{
		PdfFormattedTextBlock mp;
		for (int mi = 0; mi < parentOptions.Count; mi++)
		{
			mp = parentOptions[mi] as PdfFormattedTextBlock;
			if (mp != null)
			{
				mp.DetachMenuItem(new char[] 
				{ 
					' ', 
					'\r', 
					'\n', 
					'\t' 
				});
				if (mp.Text == "")
				{
					if (mi > 0)
					{
						// The first block stays even when empty, and stepping mi back keeps the
						// shifted next block from being skipped.
						parentOptions.RemoveAt(mi);
						mi--;
					}
				}
				else
				{
					break;
				}
			}
		}
	}
	
	internal override TextFileSettings ShowEmulator()
	{
		return new BuilderFactory();
	}
	
	internal override PdfFormattedBlockCollection NavigateControl()
	{
		PdfFormattedBlockCollection t_Layers = new PdfFormattedBlockCollection();
		
		PdfFormattedTextBlock mp_previous = null;
		int mi_last_r2l = 0;
		for (int filePointer = parentOptions.Count - 1; filePointer >= 0; filePointer--)
		{
			// A non-text block yields null here, so the else branch passes it through.
			PdfFormattedTextBlock mp = parentOptions[filePointer] as PdfFormattedTextBlock;
			if (mp != null)
			{
				if (mp.ViewResource[0].OrderContext == PdfTextDirection.RightToLeft)
				{
					t_Layers.Add(mp);
				}
				else if (mp_previous == null || mp_previous.ViewResource[0].OrderContext == PdfTextDirection.RightToLeft)
				{
					t_Layers.Add(mp);
					mi_last_r2l = t_Layers.Count - 1;
				}
				else
				{
					// Walking backwards, later left-to-right blocks go before the one just placed,
					// which restores forward order within the run.
					t_Layers.Insert(mi_last_r2l, mp);
				}
				mp_previous = mp;
			}
			else
			{
                t_Layers.Add(parentOptions[filePointer]);
			}
		}
		return t_Layers;
	}
}
}
