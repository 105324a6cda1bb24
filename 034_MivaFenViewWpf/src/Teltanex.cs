/*
 * Keeps a selection of annotation items on one page view, and moves, aligns, distributes and
 * resizes them, forwarding mouse input to a rectangle-selection helper. The selection lives in
 * selectedItems, with parentAddress as the latest pick and managerHandle as the page view all
 * items share; selecting on another page clears the old selection first. Moves and the bulk align,
 * distribute and size methods first ask windowID, per item, which axes are allowed, store the
 * answer as a two-element bool array (horizontal, vertical) in DisconnectStore, and cache start
 * rectangles in a dictionary. Dragging then shifts canvas positions, and ChangeDisk commits the
 * new rectangles and pushes one undo entry. Handle resizes act only on parentAddress through
 * Begin, delta and End calls; each operation must end by clearing its cached state so the next one
 * starts fresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Editing tool over the annotation items of a page view; managerHandle, parentAddress and
	/// windowID are not declared here and come from ConfigHelper.
	/// </summary>
	internal class Teltanex : ConfigHelper
	{
		/// <summary>
		/// Rectangle-selection helper that receives the forwarded mouse calls; BatchBuildIcon reads
		/// its final rectangle to choose which items to select.
		/// </summary>
		private ConfigType selectionTool;
		/// <summary>
		/// True makes rectangle selection pick only widget (form field) annotations, and false only
		/// non-widget annotations; each case also needs the matching windowID show flag.
		/// </summary>
		private bool formFieldsMode;
		/// <summary>
		/// Items in the order they were selected; when parentAddress is deselected, the last
		/// remaining entry takes its place.
		/// </summary>
		private List<DockingPaneManager> selectedItems;
		/// <summary>
		/// Sum of the raw drag deltas before any clamping; ChangeDisk commits a move only if either
		/// sum exceeds 0.1, and then resets both to zero.
		/// </summary>
		private double totalDeltaX;
		private double totalDeltaY;
		/// <summary>
		/// Start rectangle of a handle resize on parentAddress; BeginResize treats null as "no
		/// resize running", so EndResize and PrepareResize set it back to null.
		/// </summary>
		private PdfVisualRectangle resizeStartRectangle;
		/// <summary>
		/// Items allowed to move, mapped to their annotation's VisualRectangle at the start;
		/// FreeDirectory builds it only while it is null, so every operation must null it
		/// afterwards.
		/// </summary>
		private Dictionary<DockingPaneManager, PdfVisualRectangle> moveStartRectangles;
		/// <summary>
		/// Items allowed to resize in a bulk size operation, with their start rectangles;
		/// PrepareResize rebuilds it when it is null or empty.
		/// </summary>
		private Dictionary<DockingPaneManager, PdfVisualRectangle> resizeStartRectangles;

		internal Teltanex(PdfDocumentView view, bool formFieldsMode)
			: base(view)
		{
			this.selectedItems = new List<DockingPaneManager>();
			// The helper gets the view's selection-rectangle appearance; the third argument and
			// SearchDomain are both set to false.
			this.selectionTool = new ConfigType(view, view.AnnotationSelectionRectangleAppearance, false);
			this.selectionTool.SearchDomain = false;
			this.totalDeltaX = 0;
			this.totalDeltaY = 0;
			this.formFieldsMode = formFieldsMode;
		}

		/// <summary>
		/// Orders items by the Top of their visual rectangle, smallest first; equal tops compare as
		/// 0.
		/// </summary>
		private class TopComparer : IComparer<DockingPaneManager>
		{
			public TopComparer()
			{
			}

			public int Compare(DockingPaneManager x, DockingPaneManager y)
			{
				if (x.JoinBitmap.VisualRectangle.Top < y.JoinBitmap.VisualRectangle.Top)
				{
					return -1;
				}
				else if (x.JoinBitmap.VisualRectangle.Top > y.JoinBitmap.VisualRectangle.Top)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Orders items by the Left of their visual rectangle, smallest first; equal lefts compare
		/// as 0.
		/// </summary>
		private class LeftComparer : IComparer<DockingPaneManager>
		{
			public LeftComparer()
			{
			}

			public int Compare(DockingPaneManager x, DockingPaneManager y)
			{
				if (x.JoinBitmap.VisualRectangle.Left < y.JoinBitmap.VisualRectangle.Left)
				{
					return -1;
				}
				else if (x.JoinBitmap.VisualRectangle.Left > y.JoinBitmap.VisualRectangle.Left)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Sets the left edge of each horizontally movable selected item to the given value; items
		/// that may not move horizontally stay where they are.
		/// </summary>
		internal void ClearDialog(double left)
		{
			// Passes the origin point because alignment has no mouse position; the call only
			// gathers permissions and start rectangles and returns false when no item may move.
			if (this.FreeDirectory(new Point()))
			{
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					// Index 0 of the flags stored by FreeDirectory is the horizontal permission.
					if (((bool[])item.DisconnectStore)[0])
					{
						// Changes a new rectangle built from the current one and assigns it back,
						// so the item gets a new VisualRectangle value rather than an edit in
						// place.
						PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						rectangle.Left = left;
						item.JoinBitmap.VisualRectangle = rectangle;
					}
				}
				// Drops the cached move state so the next move or alignment asks again for
				// permissions.
				moveStartRectangles.Clear();
				moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Centres horizontally movable items on centerX; for example centerX 300 and width 100
		/// give left 250.
		/// </summary>
		internal void RemoveContext(double centerX)
		{
			if (this.FreeDirectory(new Point()))
			{
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[0])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						rectangle.Left = centerX - rectangle.Width / 2;
						item.JoinBitmap.VisualRectangle = rectangle;
					}
				}
				moveStartRectangles.Clear();
				moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Aligns right edges: left becomes right minus the item's width, so right 500 and width 80
		/// give left 420.
		/// </summary>
		internal void FormatPackage(double right)
		{
			if (this.FreeDirectory(new Point()))
			{
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[0])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						rectangle.Left = right - rectangle.Width;
						item.JoinBitmap.VisualRectangle = rectangle;
					}
				}
				moveStartRectangles.Clear();
				moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Sets the top of each vertically movable item to the given value.
		/// </summary>
		internal void NavigateForm(double top)
		{
			if (this.FreeDirectory(new Point()))
			{
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					// Index 1 of the stored flags is the vertical permission.
					if (((bool[])item.DisconnectStore)[1])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						rectangle.Top = top;
						item.JoinBitmap.VisualRectangle = rectangle;
					}
				}
				moveStartRectangles.Clear();
				moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Centres vertically movable items on centerY: top = centerY - height / 2.
		/// </summary>
		internal void JoinContext(double centerY)
		{
			if (this.FreeDirectory(new Point()))
			{
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[1])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						rectangle.Top = centerY - rectangle.Height / 2;
						item.JoinBitmap.VisualRectangle = rectangle;
					}
				}
				moveStartRectangles.Clear();
				moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Aligns bottom edges: top becomes bottom minus the item's height.
		/// </summary>
		internal void ReduceAction(double bottom)
		{
			if (this.FreeDirectory(new Point()))
			{
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[1])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						rectangle.Top = bottom - rectangle.Height;
						item.JoinBitmap.VisualRectangle = rectangle;
					}
				}
				moveStartRectangles.Clear();
				moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Centres the group of vertically movable items on the page's vertical middle and keeps
		/// their offsets from one another.
		/// </summary>
		internal void SelectDisk()
		{
			if (this.FreeDirectory(new Point()))
			{
				double pageCenterY = this.managerHandle.PublishControl.Page.Height / 2;
				PdfVisualRectangle bounds = null;
				// First pass: bounds starts from the first qualifying item's rectangle and grows
				// by Union to cover every qualifying item.
				foreach (var entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[1])
					{
						if (bounds == null)
						{
							bounds = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						}
						else
						{
							bounds.Union(item.JoinBitmap.VisualRectangle);
						}
					}
				}
				// If no item qualifies, bounds stays null, and the second loop then skips every
				// item, so bounds.Top is never read.
				double newTop = bounds == null ? 0 : pageCenterY - bounds.Height / 2;
				foreach (var entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[1])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						// Keeps each item's offset inside the group; with page height 800 and
						// bounds top 100, height 200, newTop is 300 and an item at top 150 moves
						// to 350.
						rectangle.Top = newTop + (rectangle.Top - bounds.Top);
						item.JoinBitmap.VisualRectangle = rectangle;
					}
				}
				moveStartRectangles.Clear();
				moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Same as SelectDisk on the horizontal axis: the union of horizontally movable items is
		/// centred on half the page width.
		/// </summary>
		internal void CopyNetwork()
		{
			if (this.FreeDirectory(new Point()))
			{
				double pageCenterX = this.managerHandle.PublishControl.Page.Width / 2;
				PdfVisualRectangle bounds = null;
				foreach (var entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[0])
					{
						if (bounds == null)
						{
							bounds = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						}
						else
						{
							bounds.Union(item.JoinBitmap.VisualRectangle);
						}
					}
				}
				double newLeft = bounds == null ? 0 : pageCenterX - bounds.Width / 2;
				foreach (var entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[0])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						rectangle.Left = newLeft + (rectangle.Left - bounds.Left);
						item.JoinBitmap.VisualRectangle = rectangle;
					}
				}
				moveStartRectangles.Clear();
				moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Centres the group on both axes; only items allowed to move both ways are measured or
		/// moved.
		/// </summary>
		internal void AllocateServer()
		{
			if (this.FreeDirectory(new Point()))
			{
				double pageCenterY = this.managerHandle.PublishControl.Page.Height / 2;
				double pageCenterX = this.managerHandle.PublishControl.Page.Width / 2;
				PdfVisualRectangle bounds = null;
				foreach (var entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					bool[] allowed = (bool[])item.DisconnectStore;
					// An item allowed on just one axis is left out entirely here, not moved along
					// its allowed axis.
					if (allowed[0] && allowed[1])
					{
						if (bounds == null)
						{
							bounds = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						}
						else
						{
							bounds.Union(item.JoinBitmap.VisualRectangle);
						}
					}
				}
				double newLeft = bounds == null ? 0 : pageCenterX - bounds.Width / 2;
				double newTop = bounds == null ? 0 : pageCenterY - bounds.Height / 2;
				foreach (var entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					bool[] allowed = (bool[])item.DisconnectStore;
					if (allowed[0] && allowed[1])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						rectangle.Left = newLeft + (rectangle.Left - bounds.Left);
						rectangle.Top = newTop + (rectangle.Top - bounds.Top);
						item.JoinBitmap.VisualRectangle = rectangle;
					}
				}
				moveStartRectangles.Clear();
				moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Spreads vertically movable items so the gaps between them are equal; the topmost and
		/// bottommost items (by Top) stay in place.
		/// </summary>
		internal void DisposeRegistry()
		{
			if (this.FreeDirectory(new Point()))
			{
				double totalHeight = 0;
				List<DockingPaneManager> items = new List<DockingPaneManager>();
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[1])
					{
						items.Add(item);
						// Heights come from the start rectangles stored by FreeDirectory, while
						// positions below are read from the current visual rectangles.
						totalHeight += entry.Value.Height;
					}
				}
				// With two or fewer items there is nothing between the ends to move, but the
				// cached state is still cleared.
				if (items.Count > 2)
				{
					// List.Sort is not stable, so items with equal tops may come out in any order.
					items.Sort(new TopComparer());
					DockingPaneManager firstItem = items[0];
					DockingPaneManager lastItem = items[items.Count - 1];
					// Gap = (bottom of last - top of first - summed heights) / (count - 1); tops
					// 0, 20, 100 with height 10 give (110 - 0 - 30) / 2 = 40.
					double spacing = (lastItem.JoinBitmap.VisualRectangle.Top + lastItem.JoinBitmap.VisualRectangle.Height - firstItem.JoinBitmap.VisualRectangle.Top - totalHeight) / (items.Count - 1);
					double nextTop = firstItem.JoinBitmap.VisualRectangle.Top + firstItem.JoinBitmap.VisualRectangle.Height + spacing;
					// The first item stays put; each later item goes to the running position, so
					// in that example the middle item moves from 20 to 50 and the last stays at
					// 100.
					for (int i = 1; i < items.Count; i++)
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(items[i].JoinBitmap.VisualRectangle);
						rectangle.Top = nextTop;
						items[i].JoinBitmap.VisualRectangle = rectangle;
						nextTop += rectangle.Height + spacing;
					}
				}
				moveStartRectangles.Clear();
				moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Horizontal counterpart of DisposeRegistry: equal gaps between horizontally movable
		/// items, ordered by Left.
		/// </summary>
		internal void ExtractReference()
		{
			if (this.FreeDirectory(new Point()))
			{
				double totalWidth = 0;
				List<DockingPaneManager> items = new List<DockingPaneManager>();
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[0])
					{
						items.Add(item);
						totalWidth += entry.Value.Width;
					}
				}
				if (items.Count > 2)
				{
					items.Sort(new LeftComparer());
					DockingPaneManager firstItem = items[0];
					DockingPaneManager lastItem = items[items.Count - 1];
					double spacing = (lastItem.JoinBitmap.VisualRectangle.Left + lastItem.JoinBitmap.VisualRectangle.Width - firstItem.JoinBitmap.VisualRectangle.Left - totalWidth) / (items.Count - 1);
					double nextLeft = firstItem.JoinBitmap.VisualRectangle.Left + firstItem.JoinBitmap.VisualRectangle.Width + spacing;
					for (int i = 1; i < items.Count; i++)
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(items[i].JoinBitmap.VisualRectangle);
						rectangle.Left = nextLeft;
						items[i].JoinBitmap.VisualRectangle = rectangle;
						nextLeft += rectangle.Width + spacing;
					}
				}
				moveStartRectangles.Clear();
				moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Sets the width of every item that allows horizontal resize; PrepareResize(true, false)
		/// keeps only such items.
		/// </summary>
		internal void ExtractVector(double width)
		{
			// Returns false when no selected item may resize in the asked direction, and then
			// nothing changes.
			if (this.PrepareResize(true, false))
			{
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in resizeStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[0])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						rectangle.Width = width;
						item.JoinBitmap.VisualRectangle = rectangle;
					}
				}
				resizeStartRectangles.Clear();
				resizeStartRectangles = null;
			}
		}

		/// <summary>
		/// Sets the height of every item that allows vertical resize.
		/// </summary>
		internal void UpdateAction(double height)
		{
			if (this.PrepareResize(false, true))
			{
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in resizeStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					if (((bool[])item.DisconnectStore)[1])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
						rectangle.Height = height;
						item.JoinBitmap.VisualRectangle = rectangle;
					}
				}
				resizeStartRectangles.Clear();
				resizeStartRectangles = null;
			}
		}

		/// <summary>
		/// Sets width and height together; an item joins if either axis is allowed, and each axis
		/// changes only when it is allowed.
		/// </summary>
		internal void ReplaceView(double width, double height)
		{
			if (this.PrepareResize(true, true))
			{
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in resizeStartRectangles)
				{
					DockingPaneManager item = entry.Key;
					bool[] allowed = (bool[])item.DisconnectStore;
					PdfVisualRectangle rectangle = new PdfVisualRectangle(item.JoinBitmap.VisualRectangle);
					if (allowed[0])
					{
						rectangle.Width = width;
					}
					if (allowed[1])
					{
						rectangle.Height = height;
					}
					item.JoinBitmap.VisualRectangle = rectangle;
				}
				resizeStartRectangles.Clear();
				resizeStartRectangles = null;
			}
		}

		/// <summary>
		/// Returns the live selection list itself, so changes made by callers change the tool's
		/// selection.
		/// </summary>
		internal List<DockingPaneManager> DeleteGroup
		{
			get
			{
				return this.selectedItems;
			}
		}

		/// <summary>
		/// True when at least one item is selected.
		/// </summary>
		internal bool ReduceNetwork
		{
			get
			{
				return this.selectedItems.Count > 0;
			}
		}

		internal bool UnregisterMenu(DockingPaneManager item)
		{
			return this.selectedItems.Contains(item);
		}

		/// <summary>
		/// Removes every selected annotation through windowID.SplitConfig.
		/// </summary>
		private void DeleteSelectedItems()
		{
			// Iterates over a snapshot, so the loop stays valid even if a removal changes
			// selectedItems.
			DockingPaneManager[] items = new DockingPaneManager[this.selectedItems.Count];
			this.selectedItems.CopyTo(items, 0);
			foreach (DockingPaneManager item in items)
			{
				windowID.SplitConfig(item.JoinBitmap);
			}
		}

		/// <summary>
		/// Adds an item to the selection or removes it, keeping parentAddress and the item views'
		/// handle display in step.
		/// </summary>
		internal void ShowMenu(DockingPaneManager item, bool select)
		{
			// The first selection fixes the page; picking an item from another page clears the
			// existing selection before switching.
			if (this.managerHandle == null)
			{
				this.managerHandle = item.FreeDirectory;
			}
			else if (this.managerHandle != item.FreeDirectory)
			{
				this.ExtractAspect();
				this.managerHandle = item.FreeDirectory;
			}
			XmlFileQueue itemView = item.DisposeRegistry as XmlFileQueue;
			if (select)
			{
				// Only a first selection passes item.UpdateDomain() to AddAddin; with items
				// already selected it passes 0.
				int handleCount = this.selectedItems.Count > 0 ? 0 : item.UpdateDomain();
				itemView.AddAddin(handleCount, true);
				// The earlier primary item is redrawn with 0 instead of its UpdateDomain() value
				// once another item joins.
				if (this.parentAddress != null && this.parentAddress.UpdateDomain() > 0)
				{
					(this.parentAddress.DisposeRegistry as XmlFileQueue).ResolveDirectory();
					(this.parentAddress.DisposeRegistry as XmlFileQueue).AddAddin(0, false);
				}
				this.selectedItems.Add(item);
				this.parentAddress = item;
				// The new item becomes parentAddress, and windowID.ResolveDrive is called only
				// after the list and parentAddress are updated.
				windowID.ResolveDrive(item.JoinBitmap);
			}
			else
			{
				// The view is reset even if the item was not in the list; DeployTreeNode runs only
				// when a removal really happened.
				itemView.ResolveDirectory();
				if (this.selectedItems.Remove(item))
				{
					windowID.DeployTreeNode(item.JoinBitmap);
				}
				if (this.selectedItems.Count == 0)
				{
					this.parentAddress = null;
				}
				else
				{
					if (this.parentAddress == item)
					{
						// Removing the primary item passes that role to the most recently selected
						// remaining item.
						this.parentAddress = this.selectedItems[this.selectedItems.Count - 1];
					}
					// When one item is left, it is redrawn with its own UpdateDomain() count, as a
					// single selection is.
					if (this.selectedItems.Count == 1)
					{
						(this.parentAddress.DisposeRegistry as XmlFileQueue).ResolveDirectory();
						(this.parentAddress.DisposeRegistry as XmlFileQueue).AddAddin(this.parentAddress.UpdateDomain(), false);
					}
				}
			}
		}

		/// <summary>
		/// Clears the whole selection, resetting each item's view and calling
		/// windowID.DeployTreeNode for it, and leaves parentAddress null.
		/// </summary>
		internal void ExtractAspect()
		{
			for (int i = 0; i < this.selectedItems.Count; i++)
			{
				(this.selectedItems[i].DisposeRegistry as XmlFileQueue).ResolveDirectory();
				windowID.DeployTreeNode(this.selectedItems[i].JoinBitmap);
			}
			this.selectedItems.Clear();
			this.parentAddress = null;
		}

		/// <summary>
		/// Builds moveStartRectangles once per operation and reports whether any selected item may
		/// move.
		/// </summary>
		internal bool FreeDirectory(Point position)
		{
			// When the dictionary already exists, for example during a drag, it is reused and
			// permissions are not asked for again.
			if (this.moveStartRectangles == null)
			{
				this.moveStartRectangles = new Dictionary<DockingPaneManager, PdfVisualRectangle>();
				foreach (DockingPaneManager item in this.selectedItems)
				{
					PdfPage page = this.managerHandle.PublishControl.Page;
					PdfPoint visualPoint = this.managerHandle.AttachDialog(position.X, position.Y);
					PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(visualPoint);
					// The old and new rectangles in the args are both the current one; the
					// position is changed to page visual and standard coordinates.
					PdfVisualAnnotationMoveEventArgs args = new PdfVisualAnnotationMoveEventArgs(item.JoinBitmap, position, visualPoint, standardPoint, item.JoinBitmap.Annotation.VisualRectangle, item.JoinBitmap.Annotation.VisualRectangle);
					// windowID.HideRegistry can clear AllowHorizontalMove or AllowVerticalMove; an
					// item that allows neither is left out.
					windowID.HideRegistry(args);
					if (args.AllowHorizontalMove || args.AllowVerticalMove)
					{
						// Stores the answer as {horizontal, vertical}; all later move code reads
						// this array by index.
						item.DisconnectStore = new bool[] { args.AllowHorizontalMove, args.AllowVerticalMove };
						this.moveStartRectangles.Add(item, item.JoinBitmap.Annotation.VisualRectangle);
					}
				}
			}
			return this.moveStartRectangles.Count != 0;
		}

		/// <summary>
		/// Shifts the canvas position of each movable item by the drag delta and limits the delta
		/// when moves are kept inside the page.
		/// </summary>
		internal void JoinBitmap(double dx, double dy)
		{
			// The totals take the unclamped delta, so they can be larger than the movement
			// actually applied.
			this.totalDeltaX += dx;
			this.totalDeltaY += dy;
			// Each item can only shrink the shared delta; for example left 5 and dx -10 make dx -5
			// for that item and every later one.
			if (windowID.RestrictAnnotationsToVisiblePageArea)
			{
				foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
				{
					double left = Canvas.GetLeft(entry.Key.DisposeRegistry);
					if (left + dx < 0)
					{
						dx = -left;
					}
					else if (left + entry.Key.DisposeRegistry.ActualWidth + dx > this.managerHandle.DisposeRegistry.ActualWidth)
					{
						dx = this.managerHandle.DisposeRegistry.ActualWidth - left - entry.Key.DisposeRegistry.ActualWidth;
					}
					double top = Canvas.GetTop(entry.Key.DisposeRegistry);
					if (top + dy < 0)
					{
						dy = -top;
					}
					else if (top + entry.Key.DisposeRegistry.ActualHeight + dy > this.managerHandle.DisposeRegistry.ActualHeight)
					{
						dy = this.managerHandle.DisposeRegistry.ActualHeight - top - entry.Key.DisposeRegistry.ActualHeight;
					}
				}
			}
			// One shared delta is used so all items move together; the flags decide which axes
			// each item uses.
			foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
			{
				bool[] allowed = (bool[])entry.Key.DisconnectStore;
				if (allowed[0])
				{
					Canvas.SetLeft(entry.Key.DisposeRegistry, Canvas.GetLeft(entry.Key.DisposeRegistry) + dx);
				}
				if (allowed[1])
				{
					Canvas.SetTop(entry.Key.DisposeRegistry, Canvas.GetTop(entry.Key.DisposeRegistry) + dy);
				}
			}
		}

		/// <summary>
		/// Ends a drag: writes each moved item's final rectangle into the annotation, reports the
		/// move, records undo and clears the drag state.
		/// </summary>
		internal void ChangeDisk(Point position)
		{
			if (this.moveStartRectangles != null)
			{
				// Totals of 0.1 or less in both axes count as no move, so the annotation and undo
				// history are left unchanged.
				if (Math.Abs(this.totalDeltaX) > 0.1 || Math.Abs(this.totalDeltaY) > 0.1)
				{
					foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
					{
						PdfVisualRectangle oldRectangle = entry.Key.JoinBitmap.Annotation.VisualRectangle;
						double left = Canvas.GetLeft(entry.Key.DisposeRegistry);
						double top = Canvas.GetTop(entry.Key.DisposeRegistry);
						// Turns the element's canvas position into page visual coordinates; width
						// and height are kept from the annotation's rectangle.
						Point pagePoint = this.managerHandle.DisposeRegistry.HideXmlFile(left, top);
						PdfVisualRectangle newRectangle = new PdfVisualRectangle(pagePoint.X, pagePoint.Y, oldRectangle.Width, oldRectangle.Height);
						entry.Key.ExtractVector = windowID.BuildView(left);
						// ExtractVector and UpdateAction are set from windowID.BuildView applied
						// to the raw canvas left and top.
						entry.Key.UpdateAction = windowID.BuildView(top);
						PdfStandardRectangle standardRectangle = entry.Key.JoinBitmap.Annotation.Page.ConvertVisualRectangleToStandardRectangle(newRectangle);
						// The /Rect entry is written as [LLX LLY URX URY] in standard (PDF)
						// coordinates.
						entry.Key.JoinBitmap.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { standardRectangle.LLX, standardRectangle.LLY, standardRectangle.URX, standardRectangle.URY });
						entry.Key.JoinBitmap.IncreaseNode(oldRectangle, newRectangle);
						PdfPage page = this.managerHandle.PublishControl.Page;
						PdfPoint visualPoint = this.managerHandle.AttachDialog(position.X, position.Y);
						PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(visualPoint);
						// Old rectangle is the start value stored by FreeDirectory; new is the
						// annotation rectangle after the update above.
						PdfVisualAnnotationMoveEventArgs args = new PdfVisualAnnotationMoveEventArgs(entry.Key.JoinBitmap, position, visualPoint, standardPoint, entry.Value, entry.Key.JoinBitmap.Annotation.VisualRectangle);
						windowID.JoinCondition(args);
						// Clears the permission flags; the next operation sets them again.
						entry.Key.DisconnectStore = null;
					}
					// The undo entry stores each annotation's index in the page's
					// VisualAnnotations list together with its start rectangle.
					Dictionary<PdfVisualAnnotation, int> annotationIndices = new Dictionary<PdfVisualAnnotation, int>();
					Dictionary<PdfVisualAnnotation, PdfVisualRectangle> oldRectangles = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
					foreach (KeyValuePair<DockingPaneManager, PdfVisualRectangle> entry in moveStartRectangles)
					{
						int index = this.managerHandle.PublishControl.VisualAnnotations.IndexOf(entry.Key.JoinBitmap);
						annotationIndices.Add(entry.Key.JoinBitmap, index);
						oldRectangles.Add(entry.Key.JoinBitmap, entry.Value);
					}
					OutlineStream undoEntry = new OutlineStream(ReferenceTable.cancelToken, annotationIndices, this.managerHandle.PublishControl, this.managerHandle.PublishControl.NavigateDialog.Pages.IndexOf(this.managerHandle.PublishControl));
					undoEntry.ChangeDialog = oldRectangles;
					windowID.Document.IncreaseNode(undoEntry, windowID);
				}
			}
			// Resetting the dictionary and totals lets the next drag or alignment start clean
			// through FreeDirectory.
			this.moveStartRectangles.Clear();
			this.moveStartRectangles = null;
			this.totalDeltaX = 0;
			this.totalDeltaY = 0;
		}

		/// <summary>
		/// Pushes an undo entry for the single item parentAddress, using resizeStartRectangle as
		/// its old rectangle, so it must run before that field is nulled.
		/// </summary>
		private void RecordResizeUndo()
		{
			Dictionary<PdfVisualAnnotation, int> annotationIndices = new Dictionary<PdfVisualAnnotation, int>() { { parentAddress.JoinBitmap, this.managerHandle.UncheckForm.IndexOf(this.parentAddress) } };
			Dictionary<PdfVisualAnnotation, PdfVisualRectangle> oldRectangles = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>() { { parentAddress.JoinBitmap, this.resizeStartRectangle } };
			OutlineStream undoEntry = new OutlineStream(ReferenceTable.pathInstance, annotationIndices, this.managerHandle.PublishControl, this.managerHandle.PublishControl.NavigateDialog.Pages.IndexOf(this.managerHandle.PublishControl));
			undoEntry.ChangeDialog = oldRectangles;
			windowID.Document.IncreaseNode(undoEntry, windowID);
		}

		/// <summary>
		/// When the item's ChangeStream flag is set, changes the corner delta to keep the ratio
		/// width / height = parentAddress.ChangeDisk.
		/// </summary>
		private void ApplyAspectRatio(ref double dx, ref double dy, bool sameDirection)
		{
			if (this.parentAddress.JoinBitmap.ChangeStream)
			{
				double aspectRatio = this.parentAddress.ChangeDisk;
				int signX = Math.Sign(dx);
				int signY = Math.Sign(dy);
				double absX = Math.Abs(dx);
				double absY = Math.Abs(dy);
				// Both deltas are zeroed first, so any input that fails the checks below produces
				// no resize at all.
				dx = dy = 0;
				// Corners whose edges grow together (top-left, bottom-right) need equal signs; the
				// other two corners need opposite signs.
				bool directionMatches = sameDirection ? signX == signY : signX != signY;
				if (absX != 0 && absY != 0 && directionMatches)
				{
					// The larger component wins; ratio 2 with dx 10 and dy 3 gives dy 5, and with
					// dx 4 and dy 6 gives dx 12.
					if (absX > absY)
					{
						absY = absX / aspectRatio;
					}
					else
					{
						absX = absY * aspectRatio;
					}
					dx = signX * absX;
					dy = signY * absY;
				}
			}
		}

		/// <summary>
		/// Builds resizeStartRectangles for the bulk size methods, keeping items that allow a
		/// resize along an asked axis.
		/// </summary>
		private bool PrepareResize(bool horizontal, bool vertical)
		{
			if (resizeStartRectangles == null || resizeStartRectangles.Count == 0)
			{
				resizeStartRectangles = new Dictionary<DockingPaneManager, PdfVisualRectangle>();
				foreach (DockingPaneManager item in this.selectedItems)
				{
					// resizeStartRectangle serves only as scratch here and is nulled after the
					// loop, so a later handle resize still begins fresh.
					this.resizeStartRectangle = item.JoinBitmap.VisualRectangle;
					PdfVisualAnnotationResizeEventArgs args = new PdfVisualAnnotationResizeEventArgs(item.JoinBitmap, this.resizeStartRectangle, this.resizeStartRectangle);
					windowID.Detach(args);
					if ((horizontal && args.AllowHorizontalResize) || (vertical && args.AllowVerticalResize))
					{
						item.DisconnectStore = new bool[] { args.AllowHorizontalResize, args.AllowVerticalResize };
						resizeStartRectangles.Add(item, item.JoinBitmap.Annotation.VisualRectangle);
					}
				}
				this.resizeStartRectangle = null;
			}
			return this.resizeStartRectangles.Count != 0;
		}

		/// <summary>
		/// Starts a handle resize of parentAddress the first time it is called and returns whether
		/// either axis may resize.
		/// </summary>
		private bool BeginResize()
		{
			bool canResize = true;
			// Later calls while a resize is running skip the windowID.Detach call and return true.
			if (this.resizeStartRectangle == null)
			{
				this.resizeStartRectangle = this.parentAddress.JoinBitmap.VisualRectangle;
				PdfVisualAnnotationResizeEventArgs args = new PdfVisualAnnotationResizeEventArgs(this.parentAddress.JoinBitmap, this.resizeStartRectangle, this.resizeStartRectangle);
				windowID.Detach(args);
				this.parentAddress.DisconnectStore = new bool[] { args.AllowHorizontalResize, args.AllowVerticalResize };
				canResize = args.AllowHorizontalResize || args.AllowVerticalResize;
			}
			return canResize;
		}

		/// <summary>
		/// Commits a handle resize: the new canvas position and size are applied to the item, then
		/// reported and recorded for undo.
		/// </summary>
		private void EndResize(Point position, ConfigStack handle)
		{
			double left = Canvas.GetLeft(this.parentAddress.DisposeRegistry);
			double top = Canvas.GetTop(this.parentAddress.DisposeRegistry);
			this.parentAddress.AllocateTeltanex(left, top);
			this.parentAddress.DisposeRegistry.BuildAssembly();
			// DeployProject runs once for each index from 0 up to DisconnectToolbar - 1.
			for (int i = 0; i < this.parentAddress.DisconnectToolbar; i++)
			{
				this.parentAddress.DeployProject(i);
			}
			// The new rectangle is read after AllocateTeltanex and the layout steps have run.
			PdfVisualAnnotationResizeEventArgs args = new PdfVisualAnnotationResizeEventArgs(this.parentAddress.JoinBitmap, this.resizeStartRectangle, this.parentAddress.JoinBitmap.Annotation.VisualRectangle);
			windowID.FindSolution(args);
			this.RecordResizeUndo();
			this.resizeStartRectangle = null;
		}

		/// <summary>
		/// Moves the left edge: the element shifts right by dx and shrinks by dx, so the right edge
		/// stays fixed.
		/// </summary>
		private void ResizeLeft(double dx)
		{
			double left = Canvas.GetLeft(this.parentAddress.DisposeRegistry);
			if (windowID.RestrictAnnotationsToVisiblePageArea)
			{
				// When moves are kept inside the page, the edge stops at 0 and the width stays at
				// least 1; left 10 and dx -15 give dx -10.
				if (left + dx < 0)
				{
					dx = -left;
				}
				else if (dx > this.parentAddress.DisposeRegistry.ActualWidth - 1)
				{
					dx = this.parentAddress.DisposeRegistry.ActualWidth - 1;
				}
			}
			Canvas.SetLeft(this.parentAddress.DisposeRegistry, left + dx);
			this.parentAddress.DisposeRegistry.Width -= dx;
		}

		/// <summary>
		/// Moves the right edge by changing the width only; when moves are kept inside the page,
		/// the width stays at least 1 and the edge stays within the page width.
		/// </summary>
		private void ResizeRight(double dx)
		{
			double left = Canvas.GetLeft(this.parentAddress.DisposeRegistry);
			if (windowID.RestrictAnnotationsToVisiblePageArea)
			{
				if (this.parentAddress.DisposeRegistry.ActualWidth + dx < 1)
				{
					dx = 1 - this.parentAddress.DisposeRegistry.ActualWidth;
				}
				else if (left + this.parentAddress.DisposeRegistry.ActualWidth + dx > this.managerHandle.DisposeRegistry.ActualWidth)
				{
					dx = this.managerHandle.DisposeRegistry.ActualWidth - left - this.parentAddress.DisposeRegistry.ActualWidth;
				}
			}
			this.parentAddress.DisposeRegistry.Width += dx;
		}

		/// <summary>
		/// Vertical counterpart of ResizeLeft: moves the top edge and keeps the bottom edge fixed.
		/// </summary>
		private void ResizeTop(double dy)
		{
			double top = Canvas.GetTop(this.parentAddress.DisposeRegistry);
			if (windowID.RestrictAnnotationsToVisiblePageArea)
			{
				if (top + dy < 0)
				{
					dy = -top;
				}
				else if (dy > this.parentAddress.DisposeRegistry.ActualHeight - 1)
				{
					dy = this.parentAddress.DisposeRegistry.ActualHeight - 1;
				}
			}
			Canvas.SetTop(this.parentAddress.DisposeRegistry, top + dy);
			this.parentAddress.DisposeRegistry.Height -= dy;
		}

		/// <summary>
		/// Vertical counterpart of ResizeRight: changes only the height.
		/// </summary>
		private void ResizeBottom(double dy)
		{
			double top = Canvas.GetTop(this.parentAddress.DisposeRegistry);
			if (windowID.RestrictAnnotationsToVisiblePageArea)
			{
				if (this.parentAddress.DisposeRegistry.ActualHeight + dy < 1)
				{
					dy = 1 - this.parentAddress.DisposeRegistry.ActualHeight;
				}
				else if (top + this.parentAddress.DisposeRegistry.ActualHeight + dy > this.managerHandle.DisposeRegistry.ActualHeight)
				{
					dy = this.managerHandle.DisposeRegistry.ActualHeight - top - this.parentAddress.DisposeRegistry.ActualHeight;
				}
			}
			this.parentAddress.DisposeRegistry.Height += dy;
		}

		/// <summary>
		/// Each handle has a begin, delta and end method; begin calls only run BeginResize, and end
		/// calls run EndResize with a ConfigStack value.
		/// </summary>
		internal void ProcessDomain(Point position)
		{
			this.BeginResize();
		}

		/// <summary>
		/// Top-left corner delta: the aspect check uses equal signs, and each edge moves only if
		/// its axis is allowed.
		/// </summary>
		internal void ResolveDrive(double dx, double dy)
		{
			this.ApplyAspectRatio(ref dx, ref dy, true);
			bool[] allowed = (bool[])this.parentAddress.DisconnectStore;
			if (allowed[0])
			{
				this.ResizeLeft(dx);
			}
			if (allowed[1])
			{
				this.ResizeTop(dy);
			}
		}

		internal void DeployTreeNode(Point position)
		{
			this.EndResize(position, ConfigStack.outputDisposed);
		}

		internal void EditDockingPane(Point position)
		{
			this.BeginResize();
		}

		/// <summary>
		/// Top edge alone: only dy is used, and no aspect ratio is applied.
		/// </summary>
		internal void UncheckBuilder(double dx, double dy)
		{
			if (((bool[])this.parentAddress.DisconnectStore)[1])
			{
				this.ResizeTop(dy);
			}
		}

		internal void ReduceFile(Point position)
		{
			this.EndResize(position, ConfigStack.activeFont);
		}

		internal void SaveProject(Point position)
		{
			this.BeginResize();
		}

		/// <summary>
		/// Top-right corner delta: the aspect check uses opposite signs.
		/// </summary>
		internal void HideRegistry(double dx, double dy)
		{
			this.ApplyAspectRatio(ref dx, ref dy, false);
			bool[] allowed = (bool[])this.parentAddress.DisconnectStore;
			if (allowed[0])
			{
				this.ResizeRight(dx);
			}
			if (allowed[1])
			{
				this.ResizeTop(dy);
			}
		}

		internal void JoinCondition(Point position)
		{
			this.EndResize(position, ConfigStack.cancelToken);
		}

		internal void Detach(Point position)
		{
			this.BeginResize();
		}

		/// <summary>
		/// Right edge alone: only dx is used.
		/// </summary>
		internal void FindSolution(double dx, double dy)
		{
			if (((bool[])this.parentAddress.DisconnectStore)[0])
			{
				this.ResizeRight(dx);
			}
		}

		internal void ToggleBitmap(Point position)
		{
			this.EndResize(position, ConfigStack.rootFilter);
		}

		internal void UnregisterXmlFile(Point position)
		{
			this.BeginResize();
		}

		/// <summary>
		/// Bottom-right corner delta: the aspect check uses equal signs.
		/// </summary>
		internal void BuildCommand(double dx, double dy)
		{
			this.ApplyAspectRatio(ref dx, ref dy, true);
			bool[] allowed = (bool[])this.parentAddress.DisconnectStore;
			if (allowed[0])
			{
				this.ResizeRight(dx);
			}
			if (allowed[1])
			{
				this.ResizeBottom(dy);
			}
		}

		internal void ViewTreeNode(Point position)
		{
			this.EndResize(position, ConfigStack.nextId);
		}

		internal void ReplaceDevice(Point position)
		{
			this.BeginResize();
		}

		/// <summary>
		/// Bottom edge alone: only dy is used.
		/// </summary>
		internal void EnableWindow(double dx, double dy)
		{
			if (((bool[])this.parentAddress.DisconnectStore)[1])
			{
				this.ResizeBottom(dy);
			}
		}

		internal void SearchFunction(Point position)
		{
			this.EndResize(position, ConfigStack.namesDisposed);
		}

		internal void FormatActivity(Point position)
		{
			this.BeginResize();
		}

		/// <summary>
		/// Bottom-left corner delta: the aspect check uses opposite signs.
		/// </summary>
		internal void AddPlugin(double dx, double dy)
		{
			this.ApplyAspectRatio(ref dx, ref dy, false);
			bool[] allowed = (bool[])this.parentAddress.DisconnectStore;
			if (allowed[0])
			{
				this.ResizeLeft(dx);
			}
			if (allowed[1])
			{
				this.ResizeBottom(dy);
			}
		}

		internal void PublishDrive(Point position)
		{
			this.EndResize(position, ConfigStack.pathInstance);
		}

		internal void DeployAddin(Point position)
		{
			this.BeginResize();
		}

		/// <summary>
		/// Left edge alone: only dx is used.
		/// </summary>
		internal void ReduceDrive(double dx, double dy)
		{
			if (((bool[])this.parentAddress.DisconnectStore)[0])
			{
				this.ResizeLeft(dx);
			}
		}

		internal void ProcessTeltanex(Point position)
		{
			this.EndResize(position, ConfigStack.childNode);
		}

		/// <summary>
		/// When a resize may start, hides every child of the item's view.
		/// </summary>
		internal void ToggleDirectory(Point position)
		{
			if (this.BeginResize())
			{
				XmlFileQueue itemView = this.parentAddress.DisposeRegistry as XmlFileQueue;
				for (int i = 0; i < itemView.Children.Count; i++)
				{
					itemView.Children[i].Visibility = Visibility.Hidden;
				}
			}
		}

		/// <summary>
		/// Zeroes the delta on any axis where parentAddress may not resize, so the caller applies
		/// only allowed movement.
		/// </summary>
		internal void OrderStream(ref double dx, ref double dy)
		{
			bool[] allowed = (bool[])this.parentAddress.DisconnectStore;
			if (!allowed[0])
			{
				dx = 0;
			}
			if (!allowed[1])
			{
				dy = 0;
			}
		}

		internal void ProcessVector(Point position)
		{
			this.EndResize(position, ConfigStack.fontInstance);
		}

		/// <summary>
		/// Same as ToggleDirectory: hides the item view's children when a resize may start.
		/// </summary>
		internal void UncheckActivity(Point position)
		{
			if (this.BeginResize())
			{
				XmlFileQueue itemView = this.parentAddress.DisposeRegistry as XmlFileQueue;
				for (int i = 0; i < itemView.Children.Count; i++)
				{
					itemView.Children[i].Visibility = Visibility.Hidden;
				}
			}
		}

		internal void SortMenu(Point position)
		{
			this.EndResize(position, ConfigStack.fontInstance);
		}

		/// <summary>
		/// PageUp, PageDown, Home and End are reported as handled; Delete removes the selection but
		/// still returns false.
		/// </summary>
		internal override bool PublishControl(KeyEventArgs e)
		{
			bool handled = false;
			switch (e.Key)
			{
				case Key.PageUp:
				case Key.PageDown:
				case Key.End:
				case Key.Home:
					handled = true;
					break;
				case Key.Delete:
					this.DeleteSelectedItems();
					break;
			}
			return handled;
		}

		internal override bool GenerateNetwork(Point position, MouseButton button)
		{
			return this.selectionTool.GenerateNetwork(position, button);
		}

		internal override void UnregisterBookmark(MenuItemStack pageView, Point viewPoint, Point pagePoint, MouseButton button)
		{
			base.UnregisterBookmark(pageView, viewPoint, pagePoint, button);
			this.selectionTool.UnregisterBookmark(pageView, viewPoint, pagePoint, button);
		}

		internal override void AttachEmulator(MenuItemStack pageView, Point viewPoint, Point pagePoint, MouseButton button)
		{
			base.AttachEmulator(pageView, viewPoint, pagePoint, button);
			this.selectionTool.AttachEmulator(pageView, viewPoint, pagePoint, button);
		}

		/// <summary>
		/// Rectangle selection: replaces the current selection with the items inside the helper's
		/// final rectangle.
		/// </summary>
		internal override void BatchBuildIcon(MenuItemStack pageView, Point viewPoint, Point pagePoint, MouseButton button)
		{
			base.BatchBuildIcon(pageView, viewPoint, pagePoint, button);
			this.ExtractAspect();
			// The page is read before the helper handles the event, and only that page is scanned
			// afterwards.
			MenuItemStack selectionPage = selectionTool.AddClient;
			selectionTool.BatchBuildIcon(pageView, viewPoint, pagePoint, button);
			if (selectionPage != null)
			{
				Rect selectionRectangle = selectionTool.FindAspect;
				for (int i = 0; i < selectionPage.UncheckForm.Count; i++)
				{
					if (selectionPage.UncheckForm[i].FormatConfig(selectionRectangle))
					{
						// Widgets qualify only in form-field mode with ShowFormFields on; other
						// annotations only outside it with ShowAnnotations on.
						if ((selectionPage.UncheckForm[i].JoinBitmap.Annotation.Type == PdfAnnotationType.Widget && this.formFieldsMode && windowID.ShowFormFields) ||
							(selectionPage.UncheckForm[i].JoinBitmap.Annotation.Type != PdfAnnotationType.Widget && !this.formFieldsMode && windowID.ShowAnnotations))
						{
							this.ShowMenu(selectionPage.UncheckForm[i], true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the selection after the base handling.
		/// </summary>
		internal override void UncheckForm()
		{
			base.UncheckForm();
			this.ExtractAspect();
		}
	}
}
