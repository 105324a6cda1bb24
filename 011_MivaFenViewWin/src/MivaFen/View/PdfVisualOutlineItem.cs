/*
 * Wraps a PdfOutlineItem for display, adding a parent link and a child collection. Title, Color,
 * VisualStyle and Expanded write through to the outline item and then report the change to the
 * owning document; Action and Destination write through with no report. The document is known only
 * through the child collection, which receives it when this item is inserted into a collection
 * that has one.
 */
using System;
using MivaFen.Actions;
using MivaFen.Common;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.View.Win;

namespace MivaFen.View
{
	public class PdfVisualOutlineItem
	{
		private PdfOutlineItem outlineItem;
		private PdfVisualOutlineItem parent;
		private PdfVisualOutlineItemCollection items;

		#region Constructors

		public PdfVisualOutlineItem()
			: this(new PdfOutlineItem())
		{
		}



		public PdfVisualOutlineItem(PdfOutlineItem outlineItem)
		{
			if (outlineItem == null)
			{
				throw new ArgumentNullException("outlineItem");
			}

			this.outlineItem = outlineItem;
			// The children start with no document. Inserting this item into a collection copies
			// that collection's document down, and NotifyChanged depends on that.
			this.items = new PdfVisualOutlineItemCollection(this, null);
		}

		#endregion

		#region Properties

		public PdfOutlineItem OutlineItem
		{
			get
			{
				return this.outlineItem;
			}
		}



		public PdfVisualOutlineItem Parent
		{
			get
			{
				return this.parent;
			}
			internal set
			{
				this.parent = value;
			}
		}



		public PdfVisualOutlineItemCollection Items
		{
			get
			{
				return this.items;
			}
		}



		public string Title
		{
			get
			{
				return this.outlineItem.Title;
			}
			set
			{
				this.outlineItem.Title = value;
				this.NotifyChanged(null, "Title");
			}
		}



		public PdfRgbColor Color
		{
			get
			{
				return this.outlineItem.Color;
			}
			set
			{
				this.outlineItem.Color = value;
				this.NotifyChanged(null, "Color");
			}
		}



		public PdfOutlineItemVisualStyle VisualStyle
		{
			get
			{
				return this.outlineItem.VisualStyle;
			}
			set
			{
				this.outlineItem.VisualStyle = value;
				this.NotifyChanged(null, "VisualStyle");
			}
		}



		public PdfAction Action
		{
			get
			{
				return this.outlineItem.Action;
			}
			set
			{
				this.outlineItem.Action = value;
			}
		}



		public PdfDestination Destination
		{
			get
			{
				return this.outlineItem.Destination;
			}
			set
			{
				this.outlineItem.Destination = value;
			}
		}



		public bool Expanded
		{
			get
			{
				return this.outlineItem.Expanded;
			}
			set
			{
				this.outlineItem.Expanded = value;
				this.NotifyChanged(null, "Expanded");
			}
		}

		#endregion

		#region Methods

		public override string ToString()
		{
			return this.Title;
		}



		/// <summary>
		/// With no document attached the change is dropped. Every caller in this class passes a
		/// null view, and the scope uses -1 as the index.
		/// </summary>
		private void NotifyChanged(PdfDocumentOutlineView outlineView, string propertyName)
		{
			if (this.items.SelectSolution == null)
			{
				return;
			}

			ComponentScope scope = new ComponentScope(outlineView, PartitionDesigner.currentReason, this, -1);
			this.items.SelectSolution.FindSolution(scope, null);
		}

		#endregion
	}
}
