/*
 * Holds the render data for one page: the page render list, two annotation render-list slots per
 * annotation, and the extracted text fragments. ListProject marks the set finished and ends each
 * present list with a RenderFinish node. The flag is volatile so other threads can read it through
 * HideBuilder.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	class CommandSet
	{
		PdfRenderList pageRenderList;
		List<PdfRenderList> annotationRenderLists;
		PdfTextFragmentCollection textFragments;
		volatile bool isFinished;

		internal CommandSet(PdfRenderList pageRenderList, int annotationCount)
		{
			this.pageRenderList = pageRenderList;
			// Capacity is two per annotation because slot 2*i holds an annotation's first list and
			// slot 2*i+1 an optional second one; for example, 3 annotations give capacity 6.
			this.annotationRenderLists = new List<PdfRenderList>(annotationCount * 2);
		}

		internal PdfRenderList NavigateSelection
		{
			get { return this.pageRenderList; }
			set { this.pageRenderList = value; }
		}

		internal List<PdfRenderList> GenerateTreeNode
		{
			get { return this.annotationRenderLists; }
		}

		internal PdfTextFragmentCollection OrderStub
		{
			get { return this.textFragments; }
			set { this.textFragments = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HideBuilder
		{
			get { return this.isFinished; }
		}

		internal void ListProject()
		{
			this.isFinished = true;
			PdfRenderNode node = this.pageRenderList.Root;
			// Walks to the last node, so pageRenderList and its Root must be non-null before this
			// is called.
			for (; node.Next != null; node = node.Next) { }
			node.Next = new PdfRenderNode(PdfRenderCommand.RenderFinish);

			for (int i = 0; i < this.annotationRenderLists.Count; ++i)
			{
				if (this.annotationRenderLists[i] != null)
				{
					node = this.annotationRenderLists[i].Root;
					for (; node.Next != null; node = node.Next) { }
					node.Next = new PdfRenderNode(PdfRenderCommand.RenderFinish);
				}
			}
		}
	}
}
