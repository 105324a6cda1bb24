/*
 * Collection of paragraphs that only library code can create, because the constructor is internal.
 * Both Add overloads build a paragraph, append it and return it, so the caller can then set its
 * layout properties.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Xamarin.iOS;


namespace MivaFen.Graphics.FormattedContent
{
	public class PdfFormattedParagraphCollection : Collection<PdfFormattedParagraph>
	{
		internal PdfFormattedParagraphCollection()
		{
		}

		public PdfFormattedParagraph Add(string content)
		{
			bool flag = content == null;
			if (flag)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(89816));
			}
			PdfFormattedParagraph pdfFormattedParagraph = new PdfFormattedParagraph(content);
			base.Add(pdfFormattedParagraph);
			return pdfFormattedParagraph;
		}

		/// <summary>
		/// Only a null array throws here. Null entries inside it are skipped by the paragraph
		/// constructor.
		/// </summary>
		public PdfFormattedParagraph Add(params PdfFormattedBlock[] blocks)
		{
			bool flag = blocks == null;
			if (flag)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(89803));
			}
			PdfFormattedParagraph pdfFormattedParagraph = new PdfFormattedParagraph(blocks);
			base.Add(pdfFormattedParagraph);
			return pdfFormattedParagraph;
		}
	}
}
