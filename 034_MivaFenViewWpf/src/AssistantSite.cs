/*
 * Extends DatabaseStack with an ordered array of pages and an integer tag. Both are fixed at
 * construction and read back through HideCommand and SearchGroup. The three constructors accept
 * one page, an existing array, or any sequence of pages.
 */
using MivaFen.View.Content;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
	internal class AssistantSite : DatabaseStack
	{
		internal AssistantSite(RegistryInfo registryInfo, PdfVisualPage renderingPage, int tag) : base(registryInfo)
		{
			this.childName = new PdfVisualPage[]
			{
				renderingPage
			};
			this.syncObjectLength = tag;
		}

		internal AssistantSite(RegistryInfo registryInfo, PdfVisualPage[] renderingPages, int tag) : base(registryInfo)
		{
			// The array is stored by reference, not copied, so later changes to it show through
			// HideCommand.
			this.childName = renderingPages;
			this.syncObjectLength = tag;
		}

		/// <summary>
		/// The sequence is walked twice, once to size the array and once to fill it, so it must
		/// yield the same items in the same order both times.
		/// </summary>
		internal AssistantSite(RegistryInfo registryInfo, IEnumerable<PdfVisualPage> renderingPages, int tag) : base(registryInfo)
		{
			int c = 0;
			using (IEnumerator<PdfVisualPage> enumerator = renderingPages.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PdfVisualPage pdfVisualPage = enumerator.Current;
					c++;
				}
			}
			this.childName = new PdfVisualPage[c];
			c = 0;
			using (IEnumerator<PdfVisualPage> enumerator = renderingPages.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PdfVisualPage pdfVisualPage = enumerator.Current;
					this.childName[c++] = pdfVisualPage;
				}
			}
			this.syncObjectLength = tag;
		}

		internal int SearchGroup
		{
			get
			{
				return this.syncObjectLength;
			}
		}

		internal PdfVisualPage[] HideCommand
		{
			get
			{
				return this.childName;
			}
		}

		protected int syncObjectLength;

		protected PdfVisualPage[] childName;
	}
}
