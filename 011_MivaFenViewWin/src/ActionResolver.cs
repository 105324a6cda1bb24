/*
 * Hit-testing and drawing of up to eight square resize handles placed around a rectangular frame.
 * An integer mask picks which handles exist. RebuildPackage computes each handle's 12-pixel
 * rectangle from the frame, IncreaseXmlFile tests a point against those rectangles to return the
 * matching DockingPaneManager value, and TestToolbar paints the frame and the enabled handles.
 * Handle shapes come from the virtual CheckWindow overloads, which do nothing here; TestToolbar
 * passes them a brush through vapp.UnregisterDirectory that is valid only during its own call.
 * SplitMenu picks the subclass from a ResizeHandleStyle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class ActionResolver
	{
		/// <summary>
		/// Side length in pixels of every handle rectangle built by RebuildPackage.
		/// </summary>
		internal const int HandleSize = 12;
		/// <summary>
		/// One bit per handle, going clockwise from top-left at the highest bit to center-left at
		/// the lowest; AllSizingHandles sets all eight bits.
		/// </summary>
		internal const int TopLeftConst = 128;
		internal const int TopCenterConst = 64;
		internal const int TopRightConst = 32;
		internal const int CenterRightConst = 16;
		internal const int BottomRightConst = 8;
		internal const int BottomCenterConst = 4;
		internal const int BottomLeftConst = 2;
		internal const int CenterLeftConst = 1;
		internal const int AllSizingHandles = 255;
		/// <summary>
		/// Bit set of enabled handles, read by the eight boolean properties below.
		/// </summary>
		protected int handleMask;
		/// <summary>
		/// Half of HandleSize. It shifts edge-center handles so they straddle the edge midpoint,
		/// and it is how far TestToolbar grows the drawn frame.
		/// </summary>
		protected int handleOffset;
		/// <summary>
		/// Not read in this class; BookmarkDesigner sizes its diamond from it.
		/// </summary>
		protected int radius;

		internal ActionResolver(int handleMask, int radius)
		{
			this.handleMask = handleMask;
			this.radius = radius;
			this.handleOffset = 6;
		}

		/// <summary>
		/// Raw handle mask; a new value takes effect on the next IncreaseXmlFile or TestToolbar
		/// call.
		/// </summary>
		internal int UncheckTextFile
		{
			get
			{
				return this.handleMask;
			}
			set
			{
				this.handleMask = value;
			}
		}

		/// <summary>
		/// Each of these eight properties reports whether one handle bit is set, in the same order
		/// as the constants.
		/// </summary>
		internal bool JoinActivator
		{
			get
			{
				return ((this.handleMask & TopLeftConst) == TopLeftConst);
			}
		}

		internal bool AddFunction
		{
			get
			{
				return ((this.handleMask & TopCenterConst) == TopCenterConst);
			}
		}

		internal bool OrderReference
		{
			get
			{
				return ((this.handleMask & TopRightConst) == TopRightConst);
			}
		}

		internal bool UnregisterActivator
		{
			get
			{
				return ((this.handleMask & CenterRightConst) == CenterRightConst);
			}
		}

		internal bool ViewStore
		{
			get
			{
				return ((this.handleMask & BottomRightConst) == BottomRightConst);
			}
		}

		internal bool SaveForm
		{
			get
			{
				return ((this.handleMask & BottomCenterConst) == BottomCenterConst);
			}
		}

		internal bool DisablePartition
		{
			get
			{
				return ((this.handleMask & BottomLeftConst) == BottomLeftConst);
			}
		}

		internal bool InsertClient
		{
			get
			{
				return ((this.handleMask & CenterLeftConst) == CenterLeftConst);
			}
		}

		/// <summary>
		/// Builds the handle fill brush, always as a new brush that the caller disposes. A fill
		/// color is copied with alpha forced to opaque. When an outline is present, it overrides
		/// this with the outline color mixed into white at weight f, so a black outline gives a
		/// light gray of about 191 per channel. With neither fill nor outline the result is plain
		/// gray.
		/// </summary>
		internal SolidBrush ShowDialog(PathVisualAppearance vapp)
		{
			SolidBrush brush = vapp.Fill;
			if (brush != null)
			{
				brush = new SolidBrush(Color.FromArgb((int)brush.Color.R, (int)brush.Color.G, (int)brush.Color.B));
			}
			if (vapp.Outline != null)
			{
				Color c = vapp.Outline.Color;
				double f = 0.25098039215686274;
				double f1 = 1 - f;
				byte r1 = (byte)(255 * f1 + c.R * f);
				byte g1 = (byte)(255 * f1 + c.G * f);
				byte b1 = (byte)(255 * f1 + c.B * f);
				brush = new SolidBrush(Color.FromArgb((int)r1, (int)g1, (int)b1));
			}
			if (brush == null)
				brush = new SolidBrush(Color.Gray);

			return brush;
		}

		/// <summary>
		/// Returns the handle under point (cx, cy), or userDataCollection when no enabled handle
		/// contains it or the mask is zero. Handles are checked in bit order from top-left, so
		/// where rectangles overlap on a small frame the earlier handle wins.
		/// </summary>
		internal virtual DockingPaneManager IncreaseXmlFile(int cx, int cy, Rectangle rframe)
		{
			// Index i of fact is the result for the i-th handle; retrieved records that index for
			// each entry of list, keeping the two lists parallel.
			DockingPaneManager[] fact = new DockingPaneManager[] {DockingPaneManager.dataList, DockingPaneManager.variableHeader, DockingPaneManager.nodeAvailable, DockingPaneManager.parentWrapper, DockingPaneManager.firstKeywords, DockingPaneManager.outputDisposed, DockingPaneManager.parentMessage, DockingPaneManager.captionSet };
			List<Rectangle[]> list = new List<Rectangle[]>();
			List<int> retrieved = new List<int>();
			Rectangle[] rects = null;
			if (this.JoinActivator)
			{
				rects = this.RebuildPackage(rframe, DockingPaneManager.dataList);
				list.Add(rects);
				retrieved.Add(0);
			}
			if (this.AddFunction)
			{
				rects = this.RebuildPackage(rframe, DockingPaneManager.variableHeader);
				list.Add(rects);
				retrieved.Add(1);
			}
			if (this.OrderReference)
			{
				rects = this.RebuildPackage(rframe, DockingPaneManager.nodeAvailable);
				list.Add(rects);
				retrieved.Add(2);
			}
			if (this.UnregisterActivator)
			{
				rects = this.RebuildPackage(rframe, DockingPaneManager.parentWrapper);
				list.Add(rects);
				retrieved.Add(3);
			}
			if (this.ViewStore)
			{
				rects = this.RebuildPackage(rframe, DockingPaneManager.firstKeywords);
				list.Add(rects);
				retrieved.Add(4);
			}
			if (this.SaveForm)
			{
				rects = this.RebuildPackage(rframe, DockingPaneManager.outputDisposed);
				list.Add(rects);
				retrieved.Add(5);
			}
			if (this.DisablePartition)
			{
				rects = this.RebuildPackage(rframe, DockingPaneManager.parentMessage);
				list.Add(rects);
				retrieved.Add(6);
			}
			if (this.InsertClient)
			{
				rects = this.RebuildPackage(rframe, DockingPaneManager.captionSet);
				list.Add(rects);
				retrieved.Add(7);
			}

			// rects is non-null only when at least one handle was added.
			if (rects != null)
			{
				for (int j = 0; j < list.Count; j++)
				{
					rects = list[j];

					for (int i = 0; i < rects.Length; i++)
					{
						if (rects[i].Contains(cx, cy))
							return fact[retrieved[j]];
					}
				}
			}

			return DockingPaneManager.userDataCollection;
		}

		/// <summary>
		/// Computes one HandleSize square just outside the frame for the given handle, always
		/// returned as a one-element array. Corner handles touch the frame's corner from outside,
		/// and edge-center handles are shifted by handleOffset to center on the edge midpoint. For
		/// a frame (100, 50, 40, 20) the top-center handle is (114, 38, 12, 12) and the
		/// center-right handle is (140, 54, 12, 12). Any other pos leaves the element as an empty
		/// rectangle.
		/// </summary>
		internal virtual Rectangle[] RebuildPackage(Rectangle rframe, DockingPaneManager pos)
		{
			int size = ActionResolver.HandleSize;
			Rectangle[] rects = new Rectangle[1];
			if (pos == DockingPaneManager.dataList)
			{
				rects[0] = new Rectangle(rframe.X - size, rframe.Y - size, size, size);
			}
			else if (pos == DockingPaneManager.variableHeader)
			{
				rects[0] = new Rectangle(rframe.X + rframe.Width / 2 - this.handleOffset, rframe.Y - size, size, size);
			}
			else if (pos == DockingPaneManager.nodeAvailable)
			{
				rects[0] = new Rectangle(rframe.X + rframe.Width, rframe.Y - size, size, size);
			}
			else if (pos == DockingPaneManager.parentWrapper)
			{
				rects[0] = new Rectangle(rframe.X + rframe.Width, rframe.Y + rframe.Height / 2 - this.handleOffset, size, size);
			}
			else if (pos == DockingPaneManager.firstKeywords)
			{
				rects[0] = new Rectangle(rframe.X + rframe.Width, rframe.Y + rframe.Height, size, size);
			}
			else if (pos == DockingPaneManager.outputDisposed)
			{
				rects[0] = new Rectangle(rframe.X + rframe.Width / 2 - this.handleOffset, rframe.Y + rframe.Height, size, size);
			}
			else if (pos == DockingPaneManager.parentMessage)
			{
				rects[0] = new Rectangle(rframe.X - size, rframe.Y + rframe.Height, size, size);
			}
			else if (pos == DockingPaneManager.captionSet)
			{
				rects[0] = new Rectangle(rframe.X - size, rframe.Y + rframe.Height / 2 - this.handleOffset, size, size);
			}

			return rects;
		}

		/// <summary>
		/// Paints the frame and, when any handle bit is set, each enabled handle through
		/// CheckWindow.
		/// </summary>
		internal virtual void TestToolbar(Graphics graphics, Rectangle rframe, PathVisualAppearance vapp)
		{
			if (this.handleMask != 0)
			{
				// The drawn frame grows by handleOffset on every side. A corner handle from
				// RebuildPackage spans X-12 to X, so it is centered on the drawn corner at X-6.
				rframe.Inflate(this.handleOffset, this.handleOffset);

				if (vapp.Fill != null)
					graphics.FillRectangle(vapp.Fill, rframe);
				if (vapp.Outline != null)
					graphics.DrawRectangle(vapp.Outline, rframe);

				// Shrinks the frame back so handles are computed from the frame as given; rframe
				// is a copy, so the caller's rectangle is unchanged.
				rframe.Inflate(-this.handleOffset, -this.handleOffset);
				Rectangle[] rect = null;
				using (SolidBrush sb = this.ShowDialog(vapp))
				{
					// Subclasses fill with this brush. It is cleared before the using block
					// disposes it, so vapp keeps no reference to a disposed brush.
					vapp.UnregisterDirectory = sb;

					if (this.JoinActivator)
					{
						rect = this.RebuildPackage(rframe, DockingPaneManager.dataList);
						this.CheckWindow(graphics, rect, vapp);
					}
					if (this.AddFunction)
					{
						rect = this.RebuildPackage(rframe, DockingPaneManager.variableHeader);
						this.CheckWindow(graphics, rect, vapp);
					}
					if (this.OrderReference)
					{
						rect = this.RebuildPackage(rframe, DockingPaneManager.nodeAvailable);
						this.CheckWindow(graphics, rect, vapp);
					}
					if (this.UnregisterActivator)
					{
						rect = this.RebuildPackage(rframe, DockingPaneManager.parentWrapper);
						this.CheckWindow(graphics, rect, vapp);

					}
					if (this.ViewStore)
					{
						rect = this.RebuildPackage(rframe, DockingPaneManager.firstKeywords);
						this.CheckWindow(graphics, rect, vapp);
					}
					if (this.SaveForm)
					{
						rect = this.RebuildPackage(rframe, DockingPaneManager.outputDisposed);
						this.CheckWindow(graphics, rect, vapp);
					}
					if (this.DisablePartition)
					{
						rect = this.RebuildPackage(rframe, DockingPaneManager.parentMessage);
						this.CheckWindow(graphics, rect, vapp);
					}
					if (this.InsertClient)
					{
						rect = this.RebuildPackage(rframe, DockingPaneManager.captionSet);
						this.CheckWindow(graphics, rect, vapp);
					}

					vapp.UnregisterDirectory = null;
				}
			}
			else
			{
				// With no handles the frame is drawn at its own size, without the inflation.
				if (vapp.Fill != null)
					graphics.FillRectangle(vapp.Fill, rframe);
				if (vapp.Outline != null)
					graphics.DrawRectangle(vapp.Outline, rframe);
			}
		}

		/// <summary>
		/// Draws one handle centered at a point or in rects[0]. The base class draws nothing, so a
		/// bare ActionResolver paints only the frame.
		/// </summary>
		internal virtual void CheckWindow(Graphics graphics, int x, int y, PathVisualAppearance vapp)
		{
		}

		internal virtual void CheckWindow(Graphics graphics, Rectangle[] rects, PathVisualAppearance vapp)
		{
		}

		/// <summary>
		/// Returns the subclass for the handle style, passing v1 as the handle mask and v2 as
		/// radius; any other style yields null.
		/// </summary>
		internal static ActionResolver SplitMenu(ResizeHandleStyle style, int v1, int v2)
		{
			ActionResolver m = null;
			if (style == ResizeHandleStyle.Round)
			{
				m = new BitmapConverter(v1, v2);
			}
			else if (style == ResizeHandleStyle.Square)
			{
				m = new OutlineToken(v1, v2);
			}
			else if (style == ResizeHandleStyle.Diamond)
			{
				m = new BookmarkDesigner(v1, v2);
			}

			return m;
		}
	}
}
