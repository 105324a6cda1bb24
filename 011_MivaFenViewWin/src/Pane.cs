/*
 * Message objects describing view events, each carrying a ViewMessageType and an optional Data
 * payload. PagesViewMessage adds an array of pages and an index, and its subclasses either add
 * annotations or fix the type to PageRendered. Page arrays and annotation dictionaries passed in
 * are stored by reference, so later changes by the caller show through the message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using MivaFen.View.Annotations;
namespace MivaFen.View.Win
{
	class AnnotationsViewMessage : PagesViewMessage
	{
		protected Dictionary<PdfVisualAnnotation, int> annotations;
		internal AnnotationsViewMessage(ViewMessageType messageType, Dictionary<PdfVisualAnnotation, int> annotations, PdfVisualPage page, int index)
				: base(messageType, page, index)
		{
			this.annotations = annotations;
		}
		internal Dictionary<PdfVisualAnnotation, int> Annotations
		{
			get
			{
				return this.annotations;
			}
		}
	}
	internal class ViewMessage
	{
		protected ViewMessageType messageType;
		protected Object data;
		internal ViewMessage(ViewMessageType messageType)
		{
			this.messageType = messageType;
		}
		internal ViewMessageType MessageType
		{
			get
			{
				return this.messageType;
			}
		}
		internal Object Data
		{
			get
			{
				return this.data;
			}
			set
			{
				this.data = value;
			}
		}
	}
	internal class PagesViewMessage : ViewMessage
	{
		protected int index;
		protected PdfVisualPage[] pages;
		internal PagesViewMessage(ViewMessageType messageType, PdfVisualPage page, int index) : 
				base(messageType)
		{
			// A single page is wrapped in a one-element array, so callers read it through Pages in
			// the same way as the multi-page forms.
			this.pages = new PdfVisualPage[] { page };
			this.index = index;
		}
		internal PagesViewMessage(ViewMessageType messageType, PdfVisualPage[] pages, int index)
				: base(messageType)
		{
			this.pages = pages;
			this.index = index;
		}
		internal PagesViewMessage(ViewMessageType messageType, IEnumerable<PdfVisualPage> pages, int index)
				: base(messageType)
		{
			// The sequence is enumerated twice, once to size the array and once to fill it, so it
			// must yield the same pages both times. A sequence that grows in between would throw
			// IndexOutOfRangeException.
			int count = 0;
			using (IEnumerator<PdfVisualPage> e = pages.GetEnumerator())
			{
				while (e.MoveNext())
				{
					count++;
				}
			}
			this.pages = new PdfVisualPage[count];
			count = 0;
			using (IEnumerator<PdfVisualPage> e = pages.GetEnumerator())
			{
				while (e.MoveNext())
				{
					PdfVisualPage visualPage = e.Current;
					this.pages[count++] = visualPage;
				}
			}
			this.index = index;
		}
		internal int Index
		{
			get
			{
				return this.index;
			}
		}
		internal PdfVisualPage[] Pages
		{
			get
			{
				return this.pages;
			}
		}
	}
	internal class SinglePageViewMessage : PagesViewMessage
	{
		internal SinglePageViewMessage(PdfVisualPage page, int index) : 
				base(ViewMessageType.PageRendered, page, index)
		{
		}
	}
}
