/*
 * Runs document-wide merge helpers for fonts, images, color spaces and graphics states on either a
 * PdfFixedDocument or a PdfFileEx. Each constructor rejects null and sets only its own field.
 * Every Merge method passes the fixed document when it is set, and otherwise the file's
 * DocumentCatalog.
 */
using System;
using MivaFen.Core;
using MivaFen;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core
{
	public class PdfResourceOptimizer
	{
		/// <summary>
		/// Exactly one of these two fields is non-null in any instance.
		/// </summary>
		private PdfFixedDocument fixedDocument;
		private PdfFileEx pdfFile;

		public PdfResourceOptimizer(PdfFixedDocument document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			this.fixedDocument = document;
		}

		public PdfResourceOptimizer(PdfFileEx file)
		{
			if(file == null)
			{
				throw new ArgumentNullException("file");
			}

			this.pdfFile = file;
		}

		public void MergeFonts()
		{
			if (this.fixedDocument != null)
			{
				PdfFonts.AllFonts(this.fixedDocument);
			}
			else
			{
				PdfFonts.AllFonts(this.pdfFile.DocumentCatalog);
			}
		}

		public void MergeImages()
		{
            if (this.fixedDocument != null)
			{
				PdfImages.AllImages(this.fixedDocument);
			}
			else
			{
				PdfImages.AllImages(this.pdfFile.DocumentCatalog);
			}
		}

		public void MergeColorspaces()
		{
            if (this.fixedDocument != null)
			{
				PdfColorSpaces.AllColorSpaces(this.fixedDocument);
			}
			else
			{
				PdfColorSpaces.AllColorSpaces(this.pdfFile.DocumentCatalog);
			}
		}

		public void MergeGraphicsStates()
		{
			if (this.fixedDocument != null)
			{
				PdfGraphicsStates.AllGraphicsStates(this.fixedDocument);
			}
			else
			{
				PdfGraphicsStates.AllGraphicsStates(this.pdfFile.DocumentCatalog);
			}
		}
	}
}
