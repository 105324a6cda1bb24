/*
 * Holds one page's render output: the page render list, paired annotation render lists and
 * extracted text fragments. AllocateStub marks the context cancelled and appends a BeginSequence
 * node to the tail of each list that exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	class TextFileContext
	{
		PdfRenderList pageRenderList;
		List<PdfRenderList> annotationRenderLists;
		PdfTextFragmentCollection textFragments;
		volatile bool cancelled;
		internal TextFileContext (PdfRenderList pageRenderList, int annotationCount)
		{
			this.pageRenderList = pageRenderList;
			// Sets capacity only. The list starts empty, so entries must be added before anything
			// indexes 2×i.
			this.annotationRenderLists = new List<PdfRenderList> (annotationCount * 2);
		}

		internal PdfRenderList SortBookmark {
			get { return pageRenderList; }
			set { pageRenderList = value; }
		}

		internal List<PdfRenderList> ListBitmap {
			get { return annotationRenderLists; }
		}

		internal PdfTextFragmentCollection SearchAspect {
			get { return textFragments; }
			set { textFragments = value; }
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public bool DisconnectPage {
			get { return cancelled; }
		}

		/// <summary>
		/// Walks each list to its last node. Null annotation entries are skipped, and the page list
		/// must not be null.
		/// </summary>
		internal void AllocateStub ()
		{
			cancelled = true;
			var node = pageRenderList.Root;
			while (node.Next != null) {
				node = node.Next;
			}
			node.Next = new PdfRenderNode (PdfRenderCommand.BeginSequence);

			var i = 0;
			while (i < annotationRenderLists.Count) {
				if (annotationRenderLists [i] != null) {
					node = annotationRenderLists [i].Root;
					while (node.Next != null) {
						node = node.Next;
					}
					node.Next = new PdfRenderNode (PdfRenderCommand.BeginSequence);
				}
				i++;
			}
		}
	}
}
