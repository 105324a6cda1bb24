/*
 * Holds the drawing output for one page: a page render list, a flat list with two slots per
 * annotation, and the extracted text fragments. The render worker fills all of these in place
 * while views may already hold the object. Stop ends every existing list with a ParseComplete
 * node, so readers of the lists always reach an end.
 */
namespace MivaFen.View.Wpf
{
	#region Using Directives
	using System.Collections.Generic;
	using System.ComponentModel;
	using MivaFen.Content;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	#endregion

	internal class PageRenderData
	{
		#region Constructors

		internal PageRenderData(PdfRenderList pageRenderList, int annotationCount)
		{
			this.pageRenderList = pageRenderList;
			// Only the capacity is reserved here; callers add the two slots per annotation
			// themselves.
			this.annotationRenderLists = new List<PdfRenderList>(annotationCount * 2);
		}

		#endregion

		#region Properties

		internal PdfRenderList PageRenderList
		{
			get
			{
				return this.pageRenderList;
			}
			set
			{
				this.pageRenderList = value;
			}
		}

		internal List<PdfRenderList> AnnotationRenderLists
		{
			get
			{
				return this.annotationRenderLists;
			}
		}

		internal PdfTextFragmentCollection TextFragments
		{
			get
			{
				return this.textFragments;
			}
			set
			{
				this.textFragments = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool CheckBuilder
		{
			get
			{
				return this.isStopped;
			}
		}

		#endregion

		#region Methods

		internal void Stop()
		{
			this.isStopped = true;

			PdfRenderNode node;

			if (this.pageRenderList != null)
			{
				node = this.pageRenderList.Root;

				// Walks to the last node; Root must not be null.
				while (node.Next != null)
				{
					node = node.Next;
				}

				node.Next = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			}

			for (int i = 0; i < this.annotationRenderLists.Count; i++)
			{
				if (this.annotationRenderLists[i] != null)
				{
					node = this.annotationRenderLists[i].Root;

					while (node.Next != null)
					{
						node = node.Next;
					}

					node.Next = new PdfRenderNode(PdfRenderCommand.ParseComplete);
				}
			}
		}

		#endregion

		#region Private fields

		private PdfRenderList pageRenderList;
		private List<PdfRenderList> annotationRenderLists;
		private PdfTextFragmentCollection textFragments;
		/// <summary>
		/// Stop is called on the render worker's thread, and volatile makes this write visible to
		/// readers on other threads.
		/// </summary>
		private volatile bool isStopped = false;

		#endregion
	}
}
