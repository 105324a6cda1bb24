/*
 * Holds what one page render produces: the page render list, two annotation render list slots per
 * annotation, the extracted text fragments and an abort flag. SelectDisk marks the result aborted
 * and closes every list with an end-of-data node, so a walk over any list stops there.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using Point = System.Drawing.Point;

namespace MivaFen.View.Win
{
	internal class DeviceDictionary
	{
		private PdfRenderList pageRenderList;
		private List<PdfRenderList> annotationRenderLists;
		private PdfTextFragmentCollection textFragments;
		/// <summary>
		/// Volatile, so a read on another thread sees the write that SelectDisk makes on the
		/// rendering thread.
		/// </summary>
		private volatile bool isAborted;

		internal DeviceDictionary(PdfRenderList pageRenderList, int annotationCount)
		{
			this.pageRenderList = pageRenderList;
			// This sets capacity only. TextFileManager reads slot 2i as an annotation's normal
			// appearance list and slot 2i+1 as its down appearance list.
			this.annotationRenderLists = new List<PdfRenderList>(annotationCount * 2);
		}

		#region Internal properties

		internal PdfRenderList SelectSolution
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



		internal List<PdfRenderList> DisconnectMemory
		{
			get
			{
				return this.annotationRenderLists;
			}
		}



		internal PdfTextFragmentCollection GenerateToolbar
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
		public bool FindTemplate
		{
			get
			{
				return this.isAborted;
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Every non-null list must have a Root. The walk follows Next to the last node and appends
		/// EOD after it, and null annotation slots are skipped.
		/// </summary>
		internal void SelectDisk()
		{
			this.isAborted = true;

			PdfRenderNode node = this.pageRenderList.Root;
			while (node.Next != null)
			{
				node = node.Next;
			}

			node.Next = new PdfRenderNode(PdfRenderCommand.EOD);

			for (int i = 0; i < this.annotationRenderLists.Count; i++)
			{
				if (this.annotationRenderLists[i] != null)
				{
					node = this.annotationRenderLists[i].Root;
					while (node.Next != null)
					{
						node = node.Next;
					}

					node.Next = new PdfRenderNode(PdfRenderCommand.EOD);
				}
			}
		}

		#endregion
	}
}
