/*
 * Holds the render list for a PDF page, one pair of render lists per annotation (normal and
 * mouse-down), and the text extracted from the page. JoinPage closes every list by appending a
 * Stop node, and raises a volatile flag that other threads read through EditOptions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	internal class PackageStack
	{
		private PdfRenderList valuesCount;

		private List<PdfRenderList> handlerCollection;

		private PdfTextFragmentCollection userDataLength;

		private volatile bool keywordsID;

		internal PdfRenderList CloseProject => valuesCount;

		internal List<PdfRenderList> FormatNetwork => handlerCollection;

		internal PdfTextFragmentCollection AttachStream
		{
			get
			{
				return userDataLength;
			}
			set
			{
				userDataLength = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool EditOptions => keywordsID;

		/// <summary>
		/// Reserves two slots per annotation, one for the normal state and one for the mouse-down
		/// state.
		/// </summary>
		internal PackageStack(PdfRenderList valuesCount, int handlerCollection)
		{
			this.valuesCount = valuesCount;
			this.handlerCollection = new List<PdfRenderList>(handlerCollection * 2);
		}

		/// <summary>
		/// Walks to the tail of each chain and appends a Stop command. The page list must have a
		/// non-null Root; annotation slots that are null are skipped.
		/// </summary>
		internal void JoinPage()
		{
			keywordsID = true;
			PdfRenderNode pdfRenderNode = valuesCount.Root;
			while (pdfRenderNode.Next != null)
			{
				pdfRenderNode = pdfRenderNode.Next;
			}
			pdfRenderNode.Next = new PdfRenderNode(PdfRenderCommand.Stop);
			for (int i = 0; i < handlerCollection.Count; i++)
			{
				if (handlerCollection[i] != null)
				{
					pdfRenderNode = handlerCollection[i].Root;
					while (pdfRenderNode.Next != null)
					{
						pdfRenderNode = pdfRenderNode.Next;
					}
					pdfRenderNode.Next = new PdfRenderNode(PdfRenderCommand.Stop);
				}
			}
		}
	}
}
