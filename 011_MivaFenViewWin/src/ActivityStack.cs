/*
 * Implements a mouse and keyboard tool over a PDF view for selecting annotation visuals and then
 * moving, resizing and aligning them. Mouse down (ExtractPlugin) hit-tests, updates the selection
 * set and picks an action mode. Mouse move (RemoveCondition) either applies that mode live or,
 * when idle, sets the cursor. Mouse up (ReplaceLine) finalizes the gesture and raises move and
 * resize notifications. Permissions are asked once per gesture and cached in nameInitialized,
 * previousFilter and userDataDisposed, which must be cleared before the next gesture. Each redraw
 * renders a padded region into an offscreen bitmap and copies it straight onto the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cross;
using MivaFen.Core.Cos;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Draw.Drawing2D;
using MivaFen.UndoRedo;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace MivaFen.View.Win
{
	internal class ActivityStack : PaneResolver
	{
		/// <summary>
		/// Created lazily from the primary item when a press starts in the ActionSettings.reasonSet
		/// mode; it receives the drag events for that mode and is reset to null on mouse up.
		/// </summary>
		ResourceLayout address = null;

		/// <summary>
		/// The current selection. The primary item in pathPosition is normally also a member, and
		/// ResolveXmlFile checks membership to decide whether to raise a select notice, so items
		/// are added only after that call.
		/// </summary>
		HashSet<BookmarkCollection> fontHandle = new HashSet<BookmarkCollection>();

		/// <summary>
		/// Handles rubber-band selection when a press lands on no selectable item; it is built with
		/// the view's selection-rectangle appearance.
		/// </summary>
		AssistantLoader lastLine;

		/// <summary>
		/// Filter chosen at construction: true keeps only Widget annotations, false keeps
		/// everything except Widgets, both for clicks and for rubber-band selection.
		/// </summary>
		bool rootOptions;

		/// <summary>
		/// Items that may move in the current gesture, mapped to their rectangles before the move.
		/// FreeStream builds it on first need; it stays null between gestures.
		/// </summary>
		Dictionary<BookmarkCollection, PdfVisualRectangle> nameInitialized = null;

		/// <summary>
		/// Items that may be resized by the size-setting commands, mapped to their starting
		/// rectangles; built by GenerateBitmap and cleared by each of those commands.
		/// </summary>
		Dictionary<BookmarkCollection, PdfVisualRectangle> previousFilter = null;

		/// <summary>
		/// The primary item's rectangle before the current handle resize; non-null means the resize
		/// permission query has already run for this gesture.
		/// </summary>
		PdfVisualRectangle userDataDisposed = null;

		/// <summary>
		/// Last mouse position seen during a press, in control coordinates; drag deltas are
		/// measured from it.
		/// </summary>
		Point nextPath;

		/// <summary>
		/// True between a left-button press and its release; mouse move uses it to tell a drag from
		/// idle hovering.
		/// </summary>
		bool syncObjectHeader;

		/// <summary>
		/// Current action mode. previousFont means nothing, containerToken means move, reasonSet
		/// hands off to address, and the remaining values each select one edge or corner handle.
		/// </summary>
		ActionSettings wrapperHeader = ActionSettings.previousFont;

		/// <summary>
		/// Width and height (ChangeCommand, ReduceTreeNode) of the primary item, recorded at each
		/// press together with optionsEnabled.
		/// </summary>
		int syncObjectHandle;

		int optionsEnabled;

		/// <summary>
		/// The base constructor receives the view; the rubber-band helper is built on the same
		/// view.
		/// </summary>
		internal ActivityStack(PdfDocumentView previousFont, bool containerToken) : base(previousFont)
		{
			this.rootOptions = containerToken;
			lastLine = new AssistantLoader(previousFont, previousFont.AnnotationSelectionRectangleAppearance, false);
		}

		internal HashSet<BookmarkCollection> FindDatabase
		{
			get { return fontHandle; }
		}

		/// <summary>
		/// Returns true for every button except the left one, which is the only button the press,
		/// move and release handlers act on.
		/// </summary>
		internal override bool JoinAssistant(Point previousFont, MouseButtons containerToken)
		{
			if (containerToken != MouseButtons.Left)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Page Down, Page Up, Home and End only make this return true and change nothing else;
		/// Delete removes every selected annotation and returns false.
		/// </summary>
		internal override bool ReduceTreeNode(KeyEventArgs previousFont)
		{
			bool flag = false;
			switch (previousFont.KeyCode)
			{
				case Keys.Next:
				case Keys.Prior:
				case Keys.Home:
				case Keys.End:
					flag = true;
					break;

				case Keys.Delete:
					AllocateBitmap();
					break;

			}
			return flag;
		}

		/// <summary>
		/// Mouse down. The page hit-test, the Ctrl toggle and the mode chosen by ListCommand must
		/// happen here, because mouse move and mouse up only replay the mode stored in
		/// wrapperHeader.
		/// </summary>
		internal override void ExtractPlugin(ConditionHelper previousFont, Point containerToken, MouseButtons reasonSet)
		{
			if (reasonSet != MouseButtons.Left)
				return;

			// A press on another page while no mode is active drops the old selection, so
			// selections never span pages.
			if (syncObjectInitialized != previousFont && wrapperHeader == ActionSettings.previousFont)
			{
				HideQueue();
			}

			// When a mode is active and the press reports no page, the primary item's own page is
			// used instead, so a handle drag that starts just outside the page still works.
			if (previousFont == null && wrapperHeader != ActionSettings.previousFont)
				previousFont = pathPosition.OpenEmulator;

			syncObjectInitialized = previousFont;

			if (previousFont != null)
			{
				if (wrapperHeader == ActionSettings.previousFont || wrapperHeader == ActionSettings.containerToken)
				{
					// Hit-test on the page; the result is then filtered by rootOptions so that
					// excluded annotation types act like empty space.
					BookmarkCollection a = previousFont.EditTextFile(containerToken.X, containerToken.Y);

					if (a != null)
					{
						if (rootOptions == true)
						{
							if (a.OrderRegistry.Annotation.Type != PdfAnnotationType.Widget)
								a = null;
						}
						if ((rootOptions == false))
						{
							if (a.OrderRegistry.Annotation.Type == PdfAnnotationType.Widget)
								a = null;
						}
					}

					if (a != null)
					{

						// Ctrl toggles membership. Removing an item deselects it and promotes
						// whichever member the set enumerates first, or clears pathPosition if the
						// set is now empty.
						if (Control.ModifierKeys.HasFlag(Keys.Control))
						{
							if (fontHandle.Contains(a))
							{
								bool c = fontHandle.Remove(a);
								ResolveXmlFile(a, false, false);
								pathPosition = null;
								foreach (var b in fontHandle)
								{
									pathPosition = b;
									pathPosition.ExitReference = true;
									pathPosition.RebuildPage = true;
									break;
								}
							}
							else
							{
								// Adding with Ctrl demotes the old primary to plain selected
								// (flags true, false) before the new item becomes primary.
								if (pathPosition != null)
									ResolveXmlFile(pathPosition, true, false);

								ResolveXmlFile(a, true, true);
								bool e = fontHandle.Add(a);
								pathPosition = a;
							}
						}
						else
						{
							// A plain click on an already selected item keeps the whole group, so
							// the group can be dragged together; a click on an unselected item
							// replaces the selection with that item alone.
							if (fontHandle.Contains(a) == false)
							{
								HideQueue();
								ResolveXmlFile(a, true, true);
								bool d = fontHandle.Add(a);
								pathPosition = a;
							}
						}

						// ListCommand then sets wrapperHeader and the cursor from the exact point,
						// so a press on a handle starts a resize rather than a move.
						if (pathPosition == a)
							ListCommand(containerToken.X, containerToken.Y);
					}
					else
					{
						// A press on empty space clears the selection and starts a rubber-band
						// rectangle.
						HideQueue();
						lastLine.ExtractPlugin(syncObjectInitialized, containerToken, reasonSet);
					}
				}
				if (wrapperHeader == ActionSettings.reasonSet)
				{
					// The ResourceLayout is taken from the primary item at the press point once
					// per gesture, and ReplaceLine resets it.
					if (address == null)
						address = pathPosition.ResolveImage(containerToken);

					address.ExtractPlugin(syncObjectInitialized, containerToken, reasonSet);
				}
				syncObjectHeader = true;
			}
			if (pathPosition != null)
			{
				// Recorded even when the press hit nothing but an earlier primary still exists.
				syncObjectHandle = pathPosition.ChangeCommand;
				optionsEnabled = pathPosition.ReduceTreeNode;
			}
			nextPath = containerToken;
		}

		/// <summary>
		/// Mouse move. During a press it applies the current mode live; when idle it only updates
		/// the cursor and the mode for the next press.
		/// </summary>
		internal override void RemoveCondition(ConditionHelper previousFont, Point containerToken, MouseButtons reasonSet)
		{

			if (syncObjectHeader == true && syncObjectInitialized != null) //action mode
			{
				// A repeated event at the same point is ignored, so the live handlers run only on
				// real movement.
				if (nextPath.Equals(containerToken))
					return;

				if (fontHandle.Count > 0)
				{
					// The final argument false marks a live step: permissions are queried and
					// geometry changes, but no undo-style record is made until mouse up.
					ViewDirectory(containerToken, false);
				}
				else
				{
					lastLine.RemoveCondition(syncObjectInitialized, containerToken, reasonSet);
				}

				nextPath = containerToken;
			}
			else // idle
			{
				// Hovering over a selected item that is not the primary switches to move mode with
				// a SizeAll cursor. Over the primary, ListCommand also checks its resize handles.
				BookmarkCollection a = SelectEditor(containerToken.X, containerToken.Y);
				if (a != null)
				{
					if (a != pathPosition)
					{
						lastUrl.Cursor = Cursors.SizeAll;
						wrapperHeader = ActionSettings.containerToken;
					}
					else
					{
						ListCommand(containerToken.X, containerToken.Y);
					}
				}
				else
				{
					// Away from every selected item, ListCommand can still report a handle of the
					// primary, since handles may lie outside its body; without one, the cursor
					// goes back to the default.
					bool b = ListCommand(containerToken.X, containerToken.Y);
					if (b == false)
						lastUrl.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Mouse up. It replays the last delta with the final flag set, raises the after-move and
		/// after-resize notifications, and clears the per-gesture caches.
		/// </summary>
		internal override void ReplaceLine(ConditionHelper previousFont, Point containerToken, MouseButtons reasonSet)
		{
			if (syncObjectHeader == true && syncObjectInitialized != null)
			{
				if (fontHandle.Count > 0)
				{
					ViewDirectory(containerToken, true);

					// After a handle or delegated resize, UncheckReference is called on the
					// primary for each index below its UpdateVector count.
					if ((wrapperHeader != ActionSettings.containerToken &&
								 wrapperHeader != ActionSettings.previousFont))
					{
						for (int i = 0; i < pathPosition.UpdateVector; i++)
							pathPosition.UncheckReference(i);
					}

					if (nameInitialized != null)
					{
						// Each moved item gets a move notification that carries its original
						// rectangle from the cache and its current rectangle. Its LoadBuilder
						// permission array is then cleared.
						foreach (var a in nameInitialized)
						{
							PdfPage b = syncObjectInitialized.ExitTextFile.Page;
							PdfPoint c = syncObjectInitialized.FindDatabase(nextPath.X, nextPath.Y);
							PdfPoint d = b.ConvertVisualPointToStandardPoint(c);

							PdfVisualAnnotationMoveEventArgs e =
									new PdfVisualAnnotationMoveEventArgs(a.Key.OrderRegistry, nextPath, c, d, a.Value, a.Key.OrderRegistry.Annotation.VisualRectangle);

							lastUrl.DisconnectStub(e);

							a.Key.LoadBuilder = null;
						}
						nameInitialized.Clear();
						nameInitialized = null;
					}

					// A non-null userDataDisposed shows that a resize ran, so one resize
					// notification goes out with the start and end rectangles.
					if (userDataDisposed != null)
					{
						PdfVisualAnnotationResizeEventArgs a =
									new PdfVisualAnnotationResizeEventArgs(pathPosition.OrderRegistry, userDataDisposed, pathPosition.OrderRegistry.Annotation.VisualRectangle);
						lastUrl.DisconnectServer(a);
						userDataDisposed = null;
					}
				}
				else
				{
					// With nothing selected, the rubber-band rectangle from lastLine selects every
					// matching annotation inside it.
					lastLine.ReplaceLine(syncObjectInitialized, containerToken, reasonSet);
					Rectangle h = lastLine.BatchBuildCondition();
					EditTextFile(h);
				}
				address = null;
			}
			// Reset even when the press never became a drag, so the next mouse move is treated as
			// hovering.
			syncObjectHeader = false;

		}

		internal override void UnregisterSymbol(Graphics previousFont)
		{

		}

		/// <summary>
		/// Dispatches a drag to the handler for the current mode. The argument is the mouse point
		/// and the flag marks the final call from mouse up. The deltas are measured from nextPath;
		/// a corner handle gets both, while an edge handle gets one with the other zeroed. For
		/// example, a drag from (100,50) to (110,47) in idInitialized mode calls InsertServer(10,
		/// 0, ...).
		/// </summary>
		void ViewDirectory(Point previousFont, bool containerToken)
		{
			int a = previousFont.X - nextPath.X;
			int b = previousFont.Y - nextPath.Y;

			// A zero delta is skipped only during live moves; mouse up must still run so the
			// handlers can build their final records.
			if (a == 0 && b == 0 && containerToken == false)
				return;

			switch (wrapperHeader)
			{
				case ActionSettings.containerToken:
					OpenEmulator(a, b, containerToken);
					break;
				case ActionSettings.reasonSet:
					OrderRegistry(previousFont.X, previousFont.Y, containerToken);
					break;
				case ActionSettings.idInitialized:
					InsertServer(a, 0, containerToken);
					break;
				case ActionSettings.idEnabled:
					InsertServer(a, b, containerToken);
					break;
				case ActionSettings.queryMap:
					InsertServer(0, b, containerToken);
					break;
				case ActionSettings.currentVersion:
					PrintFile(a, b, containerToken);
					break;
				case ActionSettings.sessionSet:
					ToggleDomain(a, 0, containerToken);
					break;
				case ActionSettings.reasonCount:
					ToggleDomain(a, b, containerToken);
					break;
				case ActionSettings.outputMap:
					ToggleDomain(0, b, containerToken);
					break;
				case ActionSettings.lastMessage:
					ExitReference(a, b, containerToken);
					break;
			}
		}

		/// <summary>
		/// Deselects every item and raises a deselect notice for each. It then repaints their
		/// combined bounds with a margin and clears the primary. The margin is 12 pixels plus the
		/// selection outline width, so an outline of width 2 gives 14 pixels on every side.
		/// </summary>
		void HideQueue()
		{
			if (fontHandle.Count > 0)
			{
				foreach (var a in fontHandle)
				{
					a.ExitReference = false;
					a.RebuildPage = false;
					lastUrl.AllocateReference(a.OrderRegistry);
				}

				Rectangle b = syncObjectInitialized.ListCommand(fontHandle);
				int c = 12;
				if (lastUrl.AnnotationSelectionRectangleAppearance.Outline != null)
					c = (int)(lastUrl.AnnotationSelectionRectangleAppearance.Outline.Width + c);

				// The region is first drawn into an offscreen bitmap shifted by the page origin
				// and the margin, then copied unscaled to the control at the same place.
				using (Bitmap d = new Bitmap(b.Width + 2 * c, b.Height + 2 * c, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
				{
					int e = syncObjectInitialized.ReplaceDomain + b.Left;
					int f = syncObjectInitialized.InsertStream + b.Top;

					using (Graphics g = Graphics.FromImage(d))
					{
						g.TranslateTransform(-e + c, -f + c);
						lastUrl.JoinControl(g, new Rectangle(e - c, f - c, b.Width + 2 * c, b.Height + 2 * c), false, null);
					}
					using (Graphics h = lastUrl.CreateGraphics())
					{
						h.DrawImageUnscaled(d, e - c, f - c);
					}
				}

				fontHandle.Clear();
				pathPosition.RebuildPage = false;
				pathPosition = null;
			}
		}

		/// <summary>
		/// Sets one item's selected and primary flags and repaints just that item. A select notice
		/// is raised only if the item is not yet in fontHandle, so callers add it after this call;
		/// deselecting always raises a deselect notice.
		/// </summary>
		void ResolveXmlFile(BookmarkCollection previousFont, bool containerToken, bool reasonSet)
		{
			if (containerToken == true)
			{
				if (fontHandle.Contains(previousFont) == false)
				{
					lastUrl.DisconnectXmlFile(previousFont.OrderRegistry);
				}
			}
			else //deselect
			{
				lastUrl.AllocateReference(previousFont.OrderRegistry);
			}

			previousFont.ExitReference = containerToken;
			previousFont.RebuildPage = reasonSet;

			int b = 12;
			if (lastUrl.AnnotationSelectionRectangleAppearance.Outline != null)
				b = (int)(lastUrl.AnnotationSelectionRectangleAppearance.Outline.Width + b);

			using (Bitmap a = new Bitmap(previousFont.ChangeCommand + 2 * b, previousFont.ReduceTreeNode + 2 * b, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				// Control coordinates are the page origin (OpenEmulator's ReplaceDomain and
				// InsertStream) plus the item's own offsets.
				int c = previousFont.OpenEmulator.ReplaceDomain + previousFont.ReplaceDomain;
				int d = previousFont.OpenEmulator.InsertStream + previousFont.InsertStream;

				using (Graphics e = Graphics.FromImage(a))
				{
					e.SmoothingMode = SmoothingMode.AntiAlias;
					e.TranslateTransform(-c + b, -d + b);
					lastUrl.JoinControl(e, new Rectangle(c - b, d - b, previousFont.ChangeCommand + 2 * b, previousFont.ReduceTreeNode + 2 * b), false, null);
				}
				using (Graphics f = lastUrl.CreateGraphics())
				{
					f.DrawImageUnscaled(a, c - b, d - b);
				}
			}
		}

		/// <summary>
		/// Selects every annotation in a rubber-band rectangle that passes the rootOptions filter.
		/// The first one becomes primary, every one is flagged and announced, and their combined
		/// bounds are repainted.
		/// </summary>
		void EditTextFile(Rectangle previousFont)
		{
			List<BookmarkCollection> a = syncObjectInitialized.SelectEditor(previousFont);

			// The list is walked from the end so that RemoveAt does not shift entries that have
			// not been checked yet.
			for (int b = a.Count - 1; b >= 0; b--)
			{
				if (rootOptions == true)
				{
					if (a[b].OrderRegistry.Annotation.Type != PdfAnnotationType.Widget)
						a.RemoveAt(b);
				}
				if (rootOptions == false)
				{
					if (a[b].OrderRegistry.Annotation.Type == PdfAnnotationType.Widget)
						a.RemoveAt(b);
				}
			}

			if (a.Count > 0)
			{
				pathPosition = a[0];
				a[0].RebuildPage = true;

				for (int i = 0; i < a.Count; i++)
				{
					a[i].ExitReference = true;
					fontHandle.Add(a[i]);
					lastUrl.DisconnectXmlFile(a[i].OrderRegistry);
				}

				Rectangle c = syncObjectInitialized.ListCommand(a);
				int d = 12;
				if (lastUrl.AnnotationSelectionRectangleAppearance.Outline != null)
					d = (int)(lastUrl.AnnotationSelectionRectangleAppearance.Outline.Width + d);

				using (Bitmap f = new Bitmap(c.Width + 2 * d, c.Height + 2 * d, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
				{
					int e = syncObjectInitialized.ReplaceDomain + c.Left;
					int g = syncObjectInitialized.InsertStream + c.Top;

					using (Graphics h = Graphics.FromImage(f))
					{
						h.TranslateTransform(-e + d, -g + d);
						lastUrl.JoinControl(h, new Rectangle(e - d, g - d, c.Width + 2 * d, c.Height + 2 * d), false, null);
					}

					using (Graphics j = lastUrl.CreateGraphics())
					{
						j.DrawImageUnscaled(f, e - d, g - d);
					}
				}
			}
		}

		/// <summary>
		/// Returns the first selected item whose RebuildTemplate test accepts the point, or null;
		/// only selected items are hit-tested here.
		/// </summary>
		BookmarkCollection SelectEditor(int previousFont, int containerToken)
		{
			foreach (BookmarkCollection a in fontHandle)
			{
				if (a.RebuildTemplate(previousFont, containerToken) == true)
				{
					return a;
				}
			}
			return null;
		}


		/// <summary>
		/// Sets wrapperHeader and the cursor for a point relative to the primary and returns
		/// whether any mode applies. Inside the body the mode is move. If the primary shows
		/// handles, a non-null handle result from RebuildMenuItem overrides that, so a handle on
		/// the body edge wins.
		/// </summary>
		bool ListCommand(int previousFont, int containerToken)
		{
			if (pathPosition == null)
				return false;

			ActionSettings a = ActionSettings.previousFont;

			if (pathPosition.RebuildTemplate(previousFont, containerToken))
			{
				a = ActionSettings.containerToken;
			}

			if (pathPosition.RebuildPage)
			{
				ActionSettings b = pathPosition.RebuildMenuItem(previousFont, containerToken,
										 new Rectangle(pathPosition.PrintFile, pathPosition.ToggleDomain,
										  pathPosition.ChangeCommand, pathPosition.ReduceTreeNode));
				if (b != ActionSettings.previousFont)
					a = b;
			}
			wrapperHeader = a;

			switch (a)
			{
				case ActionSettings.containerToken:
					lastUrl.Cursor = Cursors.SizeAll;
					break;
				case ActionSettings.reasonSet:
					lastUrl.Cursor = Cursors.Arrow;
					break;
				case ActionSettings.queryMap:
				case ActionSettings.outputMap:
					lastUrl.Cursor = Cursors.SizeNS;
					break;
				case ActionSettings.sessionSet:
				case ActionSettings.idInitialized:
					lastUrl.Cursor = Cursors.SizeWE;
					break;
				case ActionSettings.reasonCount:
				case ActionSettings.idEnabled:
					lastUrl.Cursor = Cursors.SizeNWSE;
					break;
				case ActionSettings.lastMessage:
				case ActionSettings.currentVersion:
					lastUrl.Cursor = Cursors.SizeNESW;
					break;
			}

			return a != ActionSettings.previousFont;
		}

		/// <summary>
		/// Asks once per gesture which selected items may move. Each item gets a SplitActivator
		/// query whose args start with the current rectangle as both the old and new value. Items
		/// refused on both axes are left out, and the rest store their {horizontal, vertical}
		/// permissions in LoadBuilder. Returns whether anything may move.
		/// </summary>
		bool FreeStream()
		{
			if (nameInitialized == null)
			{
				nameInitialized = new Dictionary<BookmarkCollection, PdfVisualRectangle>();
				foreach (BookmarkCollection a in fontHandle)
				{
					PdfPage b = syncObjectInitialized.ExitTextFile.Page;
					PdfPoint c = syncObjectInitialized.FindDatabase(nextPath.X, nextPath.Y);
					PdfPoint e = b.ConvertVisualPointToStandardPoint(c);
					PdfVisualAnnotationMoveEventArgs d =
							new PdfVisualAnnotationMoveEventArgs(a.OrderRegistry, nextPath, c, e, a.OrderRegistry.Annotation.VisualRectangle, a.OrderRegistry.Annotation.VisualRectangle);
					lastUrl.SplitActivator(d);

					if (d.AllowHorizontalMove == false && d.AllowVerticalMove == false)
						continue;

					a.LoadBuilder = new bool[] { d.AllowHorizontalMove, d.AllowVerticalMove };

					nameInitialized.Add(a, a.OrderRegistry.Annotation.VisualRectangle);
				}
			}
			return nameInitialized.Count > 0;
		}

		/// <summary>
		/// Runs the resize permission query for the primary on the first call of a gesture. It
		/// saves the start rectangle and stores the {horizontal, vertical} answer in LoadBuilder,
		/// which the handle resizers read.
		/// </summary>
		bool EnableEmulator()
		{
			bool a = true;
			if (userDataDisposed == null)
			{
				userDataDisposed = pathPosition.OrderRegistry.VisualRectangle;
				PdfVisualAnnotationResizeEventArgs b = new PdfVisualAnnotationResizeEventArgs(pathPosition.OrderRegistry, userDataDisposed, userDataDisposed);
				lastUrl.CloseWindow(b);
				pathPosition.LoadBuilder = new bool[] { b.AllowHorizontalResize, b.AllowVerticalResize };

				a = b.AllowHorizontalResize || b.AllowVerticalResize;
			}
			return a;
		}

		/// <summary>
		/// Builds the resize cache for the size-setting commands. An item is kept only if at least
		/// one requested axis is also permitted. For example, GenerateBitmap(true, false) leaves
		/// out an item that may resize only vertically.
		/// </summary>
		bool GenerateBitmap(bool previousFont, bool containerToken)
		{
			if (previousFilter == null)
			{
				previousFilter = new Dictionary<BookmarkCollection, PdfVisualRectangle>();

				foreach (BookmarkCollection a in fontHandle)
				{
					PdfVisualRectangle r = a.OrderRegistry.VisualRectangle;
					PdfVisualAnnotationResizeEventArgs b =
							new PdfVisualAnnotationResizeEventArgs(a.OrderRegistry, r, r);
					lastUrl.CloseWindow(b);

					if ((previousFont == false || b.AllowHorizontalResize == false) && (containerToken == false || b.AllowVerticalResize == false))
						continue;

					a.LoadBuilder = new bool[] { b.AllowHorizontalResize, b.AllowVerticalResize };

					previousFilter.Add(a, a.OrderRegistry.Annotation.VisualRectangle);
				}
			}
			return previousFilter.Count > 0;
		}

		/// <summary>
		/// Adds the delta to a left coordinate. When annotations are restricted to the visible
		/// page, the result cannot go past the page's left edge: with the page at 40, 50 plus -20
		/// gives 30, which is clamped to 40.
		/// </summary>
		int DisablePartition(int previousFont, int containerToken)
		{
			previousFont += containerToken;
			if (lastUrl.RestrictAnnotationsToVisiblePageArea)
			{
				if (previousFont < syncObjectInitialized.ReplaceDomain)
					previousFont = syncObjectInitialized.ReplaceDomain;
			}
			return previousFont;
		}

		/// <summary>
		/// Same as DisablePartition for a right coordinate, capped at the page's left plus its
		/// width (ChangeCommand).
		/// </summary>
		int FormatContext(int previousFont, int containerToken)
		{
			previousFont += containerToken;
			if (lastUrl.RestrictAnnotationsToVisiblePageArea)
			{
				if (previousFont > syncObjectInitialized.ReplaceDomain + syncObjectInitialized.ChangeCommand)
					previousFont = syncObjectInitialized.ReplaceDomain + syncObjectInitialized.ChangeCommand;
			}
			return previousFont;
		}

		/// <summary>
		/// Adds a delta to a top coordinate and, under the page restriction, keeps it at or below
		/// the page's top (InsertStream).
		/// </summary>
		int ExitRegistry(int previousFont, int containerToken)
		{
			previousFont += containerToken;
			if (lastUrl.RestrictAnnotationsToVisiblePageArea)
			{
				if (previousFont < syncObjectInitialized.InsertStream)
					previousFont = syncObjectInitialized.InsertStream;
			}
			return previousFont;
		}

		/// <summary>
		/// Adds a delta to a bottom coordinate and, under the page restriction, caps it at the
		/// page's top plus its height (ReduceTreeNode).
		/// </summary>
		int DisposeBuilder(int previousFont, int containerToken)
		{
			previousFont += containerToken;
			if (lastUrl.RestrictAnnotationsToVisiblePageArea)
			{
				if (previousFont > syncObjectInitialized.InsertStream + syncObjectInitialized.ReduceTreeNode)
					previousFont = syncObjectInitialized.InsertStream + syncObjectInitialized.ReduceTreeNode;
			}
			return previousFont;
		}

		/// <summary>
		/// Moves every movable selected item by one clamped offset, taken from their combined
		/// bounds, so the group keeps its layout and stops together at the page edge. Only the
		/// final call builds the record.
		/// </summary>
		void OpenEmulator(int previousFont, int containerToken, bool reasonSet)
		{
			if (reasonSet == false)
			{
				if (FreeStream() == false)
					return;
			}
			if (nameInitialized != null)
			{
				// Each direction clamps only the edge leading the move: a leftward move clamps the
				// left edge, a rightward move clamps the right edge and derives the left from the
				// width. The untouched edge keeps its old value, so d, e, i and j end up spanning
				// both the old and new bounds for the repaint.
				Rectangle a = syncObjectInitialized.ListCommand(nameInitialized.Keys);
				int b = a.Left;
				int c = a.Top;
				int d = syncObjectInitialized.ReplaceDomain + a.Left;
				int e = syncObjectInitialized.InsertStream + a.Top;
				int i = d + a.Width;
				int j = e + a.Height;
				if (previousFont < 0)
				{
					d = DisablePartition(d, previousFont);
					a.X = d - syncObjectInitialized.ReplaceDomain;
				}
				if (previousFont > 0)
				{
					i = FormatContext(i, previousFont);
					a.X = i - a.Width - syncObjectInitialized.ReplaceDomain;
				}
				if (containerToken < 0)
				{
					e = ExitRegistry(e, containerToken);
					a.Y = e - syncObjectInitialized.InsertStream;
				}
				if (containerToken > 0)
				{
					j = DisposeBuilder(j, containerToken);
					a.Y = j - a.Height - syncObjectInitialized.InsertStream;
				}
				if (b != a.Left || c != a.Top)
				{

					foreach (var k in nameInitialized)
					{
						var l = k.Key;
						bool[] az = l.LoadBuilder as bool[];

						// Items with a refused axis stay put on that axis while the rest of the
						// group moves.
						if (az[0])
							l.ReplaceDomain = l.ReplaceDomain + (a.Left - b);

						if (az[1])
							l.InsertStream = l.InsertStream + (a.Top - c);

						PdfVisualRectangle f = k.Key.OrderRegistry.Annotation.VisualRectangle;
						PdfVisualRectangle h = syncObjectInitialized.ViewDirectory(new Rectangle(l.PrintFile, l.ToggleDomain, l.ChangeCommand, l.ReduceTreeNode));
						PdfStandardRectangle g = k.Key.OrderRegistry.Annotation.Page.ConvertVisualRectangleToStandardRectangle(h);
						// The PDF Rect entry is rewritten from the new visual rectangle converted
						// to standard page coordinates; LoadActivator then gets the old and new
						// visual rectangles.
						k.Key.OrderRegistry.Annotation.CosDictionary[PdfNames.Rect] =
								new PdfCosArray(new double[] { g.LLX, g.LLY, g.URX, g.URY });
						k.Key.OrderRegistry.LoadActivator(f, h);
					}
				}

				DisableStore(d, e, i, j, false);

				
				// On mouse up, a DockingPaneLayout is built with each moved annotation's index on
				// the page and its rectangle from before the gesture, and is passed to the
				// document's CleanProcess.
				if (reasonSet)
				{
					Dictionary<PdfVisualAnnotation, int> a1 = new Dictionary<PdfVisualAnnotation, int>();
					Dictionary<PdfVisualAnnotation, PdfVisualRectangle> a2 = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();

					foreach (var k in nameInitialized)
					{
						int l = syncObjectInitialized.ExitTextFile.VisualAnnotations.IndexOf(k.Key.OrderRegistry);
						a1.Add(k.Key.OrderRegistry, l);
						a2.Add(k.Key.OrderRegistry, k.Value);
					}
					DockingPaneLayout d1 = new DockingPaneLayout(TreeNodeOptions.currentVersion, a1, 
						syncObjectInitialized.ExitTextFile, syncObjectInitialized.ExitTextFile.FreeSelection.Pages.IndexOf(syncObjectInitialized.ExitTextFile));
					d1.BuildControl = a2;
					lastUrl.Document.CleanProcess(d1, lastUrl);
				}
			}
		}

		/// <summary>
		/// Delegated mode: it forwards the absolute point to the ResourceLayout as a move and, on
		/// the final call, as a release, then records the change through CloneOptions.
		/// </summary>
		void OrderRegistry(int previousFont, int containerToken, bool reasonSet)
		{
			if (EnableEmulator() == false)
				return;

			address.RemoveCondition(syncObjectInitialized, new Point(previousFont, containerToken), MouseButtons.Left);
			if (reasonSet)
			{
				address.ReplaceLine(syncObjectInitialized, new Point(previousFont, containerToken), MouseButtons.Left);
				CloneOptions();
			}

		}

		/// <summary>
		/// Top-left handle. The bottom-right corner (e, f) stays fixed while the left and top
		/// follow the clamped delta. Each is capped at the opposite edge so the size never goes
		/// negative, and each moves only on an axis the resize query allowed.
		/// </summary>
		void InsertServer(int previousFont, int containerToken, bool reasonSet)
		{
			if (EnableEmulator() == false)
				return;

			RebuildPage(ref previousFont, ref containerToken, true);

			int a = syncObjectInitialized.ReplaceDomain + pathPosition.ReplaceDomain;
			int b = syncObjectInitialized.InsertStream + pathPosition.InsertStream;
			int e = a + pathPosition.ChangeCommand;
			int f = b + pathPosition.ReduceTreeNode;

			int c = a, d = b;
			bool[] j = pathPosition.LoadBuilder as bool[];

			if (j[0])
			{

				a = DisablePartition(a, previousFont);
				if (a > e)
					a = e;
			}

			if (j[1])
			{
				b = ExitRegistry(b, containerToken);
				if (b > f)
					b = f;
			}

			if (a != c || b != d)
			{
				LoadBuilder(pathPosition, a, b, e, f);
				pathPosition.CloneOptions(false);

				// The repaint spans from the smaller of the old and new left and top to the fixed
				// corner, so the area the item leaves is cleared as well.
				DisableStore(a > c ? c : a, b > d ? d : b, e, f, true);

			}

			if (reasonSet)
			{
				CloneOptions();
			}
		}

		/// <summary>
		/// Top-right handle: the left (a) and bottom (g) stay fixed. The right edge cannot go below
		/// the left and the top cannot go below the bottom, and the repaint covers both the old and
		/// new right and top.
		/// </summary>
		void PrintFile(int previousFont, int containerToken, bool reasonSet)
		{
			if (EnableEmulator() == false)
				return;

			RebuildPage(ref previousFont, ref containerToken, false);

			int a = syncObjectInitialized.ReplaceDomain + pathPosition.ReplaceDomain;
			int b = syncObjectInitialized.InsertStream + pathPosition.InsertStream;
			int f = a + pathPosition.ChangeCommand;
			int g = b + pathPosition.ReduceTreeNode;

			int c = f, d = b;
			bool[] j = pathPosition.LoadBuilder as bool[];

			if (j[0])
			{

				f = FormatContext(f, previousFont);
				if (f < a)
					f = a;
			}

			if (j[1])
			{
				b = ExitRegistry(b, containerToken);
				if (b > g)
					b = g;
			}

			if (f != c || b != d)
			{
				LoadBuilder(pathPosition, a, b, f, g);
				pathPosition.CloneOptions(false);

				DisableStore(a, b > d ? d : b, f < c ? c : f, g, true);

			}

			if (reasonSet)
			{
				CloneOptions();
			}
		}

		/// <summary>
		/// Bottom-right handle: the top-left corner stays fixed. The right and bottom grow or
		/// shrink with the delta but never cross the left or top, and the repaint covers the larger
		/// of the old and new extent.
		/// </summary>
		void ToggleDomain(int previousFont, int containerToken, bool reasonSet)
		{
			if (EnableEmulator() == false)
				return;

			RebuildPage(ref previousFont, ref containerToken, true);

			int a = syncObjectInitialized.ReplaceDomain + pathPosition.ReplaceDomain;
			int b = syncObjectInitialized.InsertStream + pathPosition.InsertStream;
			int e = a + pathPosition.ChangeCommand;
			int f = b + pathPosition.ReduceTreeNode;

			int c = e, d = f;
			bool[] j = pathPosition.LoadBuilder as bool[];

			if (j[0])
			{

				e = FormatContext(e, previousFont);
				if (e < a)
					e = a;
			}

			if (j[1])
			{
				f = DisposeBuilder(f, containerToken);
				if (f < b)
					f = b;
			}

			if (e != c || f != d)
			{
				LoadBuilder(pathPosition, a, b, e, f);
				pathPosition.CloneOptions(false);

				DisableStore(a, b, e < c ? c : e, f < d ? d : f, true);
			}

			if (reasonSet)
			{
				CloneOptions();
			}
		}


		/// <summary>
		/// Bottom-left handle: the top (b) and right (f) stay fixed. The left is capped at the
		/// right and the bottom cannot rise above the top.
		/// </summary>
		void ExitReference(int previousFont, int containerToken, bool reasonSet)
		{
			if (EnableEmulator() == false)
				return;

			RebuildPage(ref previousFont, ref containerToken, false);

			int a = syncObjectInitialized.ReplaceDomain + pathPosition.ReplaceDomain;
			int b = syncObjectInitialized.InsertStream + pathPosition.InsertStream;
			int f = a + pathPosition.ChangeCommand;
			int g = b + pathPosition.ReduceTreeNode;

			int c = a, d = g;
			bool[] j = pathPosition.LoadBuilder as bool[];

			if (j[0])
			{

				a = DisablePartition(a, previousFont);
				if (a > f)
					a = f;
			}

			if (j[1])
			{
				g = DisposeBuilder(g, containerToken);
				if (g < b)
					g = b;
			}

			if (a != c || g != d)
			{
				LoadBuilder(pathPosition, a, b, f, g);
				pathPosition.CloneOptions(false);

				DisableStore(a > c ? c : a, b, f, g < d ? d : g, true);
			}

			if (reasonSet)
			{
				CloneOptions();
			}
		}

		/// <summary>
		/// When the annotation locks its proportions, it rewrites the delta to follow the ratio in
		/// InsertServer (width over height). The larger component is kept and the other is derived
		/// from it. With ratio 2, a delta of (10, 3) becomes (10, 5); a delta of (4, 6) becomes
		/// (12, 6).
		/// </summary>
		void RebuildPage(ref int previousFont, ref int containerToken, bool reasonSet)
		{
			if (pathPosition.OrderRegistry.CloseNode)
			{
				double a = pathPosition.InsertServer;

				int b = Math.Sign(previousFont);
				int c = Math.Sign(containerToken);
				int d = Math.Abs(previousFont);
				int e = Math.Abs(containerToken);

				previousFont = containerToken = 0;
				// The ratio applies only when both components are non-zero and their signs match
				// the handle: equal for the corners passed true, opposite for the others. Any
				// other delta, including every edge-handle delta, becomes (0, 0).
				if (d != 0 && e != 0 &&
						((reasonSet) ? b == c : b != c))
				{
					if (d > e)
					{
						e = (int)(d / a + 0.5);
					}
					else
					{
						d = (int)(e * a + 0.5);
					}
					previousFont = b * d;
					containerToken = c * e;
				}
			}
		}

		/// <summary>
		/// Applies new control-space bounds (left, top, right, bottom) to an item and its
		/// annotation. For each edge whose integer offset or size did not change, the annotation's
		/// existing precise value is kept, so rounding through pixels does not make untouched edges
		/// drift.
		/// </summary>
		void LoadBuilder(BookmarkCollection previousFont, int containerToken, int reasonSet, int idInitialized, int sessionSet)
		{
			PdfPoint a = syncObjectInitialized.FindDatabase(containerToken, reasonSet);
			PdfPoint d = syncObjectInitialized.FindDatabase(idInitialized, sessionSet);

			PdfVisualRectangle c = pathPosition.OrderRegistry.Annotation.VisualRectangle;

			// These checks compare against the item's old integer geometry, so they must run
			// before the assignments below overwrite it.
			if (previousFont.ReplaceDomain == containerToken - syncObjectInitialized.ReplaceDomain)
				a.X = c.Left;
			if (previousFont.InsertStream == reasonSet - syncObjectInitialized.InsertStream)
				a.Y = c.Top;
			if (previousFont.ChangeCommand == idInitialized - containerToken)
				d.X = a.X + c.Width;
			if (previousFont.ReduceTreeNode == sessionSet - reasonSet)
				d.Y = a.Y + c.Height;

			previousFont.OrderRegistry.ListTextFile = true;
			previousFont.ReplaceDomain = containerToken - syncObjectInitialized.ReplaceDomain;
			previousFont.InsertStream = reasonSet - syncObjectInitialized.InsertStream;
			previousFont.ChangeCommand = idInitialized - containerToken;
			previousFont.ReduceTreeNode = sessionSet - reasonSet;

			PdfVisualRectangle b = new PdfVisualRectangle(a.X, a.Y, d.X - a.X, d.Y - a.Y);

			// Annotations with a standard appearance and SearchSelection set take the new
			// VisualRectangle directly; the others only have their PDF Rect entry rewritten.
			if (previousFont.OrderRegistry.Annotation.HasStandardAppearance && previousFont.OrderRegistry.SearchSelection)
			{
				previousFont.OrderRegistry.Annotation.VisualRectangle = b;
				return;
			}

			PdfStandardRectangle e = previousFont.OrderRegistry.Annotation.Page.ConvertVisualRectangleToStandardRectangle(b);
			previousFont.OrderRegistry.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { e.LLX, e.LLY, e.URX, e.URY });
		}

		/// <summary>
		/// Records a finished resize of the primary as a DockingPaneLayout holding its index in
		/// CloneTemplate and its pre-resize rectangle from userDataDisposed, then passes it to
		/// CleanProcess.
		/// </summary>
		void CloneOptions()
		{
			Dictionary<PdfVisualAnnotation, int> a = new Dictionary<PdfVisualAnnotation, int> { { pathPosition.OrderRegistry, syncObjectInitialized.CloneTemplate.IndexOf(pathPosition) } };
			Dictionary<PdfVisualAnnotation, PdfVisualRectangle> b = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle> { { pathPosition.OrderRegistry, userDataDisposed } };
			DockingPaneLayout d = new DockingPaneLayout(TreeNodeOptions.lastMessage, a, syncObjectInitialized.ExitTextFile, syncObjectInitialized.ExitTextFile.FreeSelection.Pages.IndexOf(syncObjectInitialized.ExitTextFile));
			d.BuildControl = b;
			lastUrl.Document.CleanProcess(d, lastUrl);
		}

		/// <summary>
		/// Repaints the control area from (left, top) to (right, bottom) with the selection margin
		/// on each side. It passes the flag and the primary to JoinControl so that the item being
		/// changed is drawn in the state that flag selects.
		/// </summary>
		void DisableStore(int previousFont, int containerToken, int reasonSet, int idInitialized, bool sessionSet)
		{
			int b = 12;
			if (lastUrl.AnnotationSelectionRectangleAppearance.Outline != null)
				b = (int)(lastUrl.AnnotationSelectionRectangleAppearance.Outline.Width + b);

			using (Bitmap a = new Bitmap(reasonSet - previousFont + 2 * b, idInitialized - containerToken + 2 * b, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (Graphics c = Graphics.FromImage(a))
				{
					c.SmoothingMode = SmoothingMode.AntiAlias;
					c.TranslateTransform(-previousFont + b, -containerToken + b);
					lastUrl.JoinControl(c, new Rectangle(previousFont - b, containerToken - b, reasonSet - previousFont + 2 * b, idInitialized - containerToken + 2 * b),
						sessionSet, pathPosition);
				}
				using (Graphics d = lastUrl.CreateGraphics())
				{
					d.DrawImageUnscaled(a, previousFont - b, containerToken - b);
				}
			}
		}

		/// <summary>
		/// Deletes the selection from a copy of the set, so the loop does not enumerate fontHandle
		/// while DisposeCommand runs.
		/// </summary>
		void AllocateBitmap()
		{
			BookmarkCollection[] a = new BookmarkCollection[fontHandle.Count];
			fontHandle.CopyTo(a, 0);

			foreach (BookmarkCollection b in a)
			{
				lastUrl.DisposeCommand(b.OrderRegistry);
			}
		}

		/// <summary>
		/// Clears the selection unless the view is already disposed, since clearing repaints the
		/// control.
		/// </summary>
		protected override void InsertStream()
		{
			if (!lastUrl.IsDisposed)
				HideQueue();
		}

		/// <summary>
		/// Aligns the left edges of the movable items to the given value. It skips items refused
		/// horizontal moves and ends by dropping the move cache, and the other alignment commands
		/// follow the same pattern.
		/// </summary>
		internal void ConnectStore(double previousFont)
		{
			if (FreeStream())
			{
				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[0])
					{
						PdfVisualRectangle a = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						a.Left = previousFont;
						v.OrderRegistry.VisualRectangle = a;
					}
				}
				nameInitialized.Clear();
				nameInitialized = null;
			}
		}

		/// <summary>
		/// Centers the movable items horizontally on the given x: the left becomes x minus half the
		/// width.
		/// </summary>
		internal void UncheckReference(double previousFont)
		{
			if (FreeStream())
			{
				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[0])
					{
						PdfVisualRectangle a = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						a.Left = previousFont - a.Width / 2;
						v.OrderRegistry.VisualRectangle = a;
					}
				}
				nameInitialized.Clear();
				nameInitialized = null;
			}
		}

		/// <summary>
		/// Aligns the right edges at the given x by putting the left one width before it.
		/// </summary>
		internal void CheckTeltanex(double previousFont)
		{
			if (FreeStream())
			{
				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[0])
					{
						PdfVisualRectangle a = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						a.Left = previousFont - a.Width;
						v.OrderRegistry.VisualRectangle = a;
					}
				}
				nameInitialized.Clear();
				nameInitialized = null;
			}
		}

		/// <summary>
		/// Aligns the tops of the items that may move vertically to the given value.
		/// </summary>
		internal void CheckImage(double previousFont)
		{
			if (FreeStream())
			{
				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[1])
					{
						PdfVisualRectangle a = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						a.Top = previousFont;
						v.OrderRegistry.VisualRectangle = a;
					}
				}
				nameInitialized.Clear();
				nameInitialized = null;
			}
		}

		/// <summary>
		/// Centers the items that may move vertically on the given y.
		/// </summary>
		internal void BuildPane(double previousFont)
		{
			if (FreeStream())
			{
				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[1])
					{
						PdfVisualRectangle a = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						a.Top = previousFont - a.Height / 2;
						v.OrderRegistry.VisualRectangle = a;
					}
				}
				nameInitialized.Clear();
				nameInitialized = null;
			}
		}

		/// <summary>
		/// Aligns the bottoms at the given y by putting the top one height above it.
		/// </summary>
		internal void RegisterConnection(double previousFont)
		{
			if (FreeStream())
			{
				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[1])
					{
						PdfVisualRectangle a = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						a.Top = previousFont - a.Height;
						v.OrderRegistry.VisualRectangle = a;
					}
				}
				nameInitialized.Clear();
				nameInitialized = null;
			}
		}

		/// <summary>
		/// Centers the group of vertically movable items on the page height while keeping their
		/// relative offsets. With a page height of 800, group union top 50 and height 100, the new
		/// union top is 400 - 50 = 350, so an item at top 70 moves to 370.
		/// </summary>
		internal void TestPartition()
		{
			if (FreeStream())
			{
				double a = syncObjectInitialized.ExitTextFile.Page.Height / 2;

				PdfVisualRectangle c = null;
				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[1])
					{
						if (c == null)
							c = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						else
							c.Union(v.OrderRegistry.VisualRectangle);
					}
				}

				// The null case only guards the calculation; when no item may move vertically, the
				// loop below changes nothing.
				double b = (c == null) ? 0 : a - c.Height / 2;

				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[1])
					{
						PdfVisualRectangle d = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						d.Top = b + (d.Top - c.Top);
						v.OrderRegistry.VisualRectangle = d;
					}
				}
				nameInitialized.Clear();
				nameInitialized = null;
			}
		}

		/// <summary>
		/// Centers the group of horizontally movable items on the page width in the same way,
		/// moving the union of their rectangles as one block.
		/// </summary>
		internal void FreePane()
		{
			if (FreeStream())
			{
				double a = syncObjectInitialized.ExitTextFile.Page.Width / 2;

				PdfVisualRectangle c = null;
				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[0])
					{
						if (c == null)
							c = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						else
							c.Union(v.OrderRegistry.VisualRectangle);
					}
				}

				double b = (c == null) ? 0 : a - c.Width / 2;

				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[0])
					{
						PdfVisualRectangle d = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						d.Left = b + (d.Left - c.Left);
						v.OrderRegistry.VisualRectangle = d;
					}
				}
				nameInitialized.Clear();
				nameInitialized = null;
			}
		}

		/// <summary>
		/// Centers on both axes, but only items allowed to move both ways count toward the union or
		/// get moved.
		/// </summary>
		internal void ViewActivator()
		{
			if (FreeStream())
			{
				double a = syncObjectInitialized.ExitTextFile.Page.Height / 2;
				double d = syncObjectInitialized.ExitTextFile.Page.Width / 2;

				PdfVisualRectangle c = null;
				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[0] && az[1])
					{
						if (c == null)
							c = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						else
							c.Union(v.OrderRegistry.VisualRectangle);
					}
				}

				double e = (c == null) ? 0 : d - c.Width / 2;
				double b = (c == null) ? 0 : a - c.Height / 2;

				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[0] && az[1])
					{

						PdfVisualRectangle f = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						f.Left = e + (f.Left - c.Left);
						f.Top = b + (f.Top - c.Top);
						v.OrderRegistry.VisualRectangle = f;
					}
				}
				nameInitialized.Clear();
				nameInitialized = null;
			}
		}

		/// <summary>
		/// Distributes three or more vertically movable items so the gaps between them are equal.
		/// Sorted by top, the first item stays and the others are stacked after it. Example:
		/// heights 10, 20 and 10, with the first at top 0 and the last ending at 100, give a gap of
		/// (100 - 40) / 2 = 30; the second goes to 40 and the third to 90.
		/// </summary>
		internal void ShowSolution()
		{
			if (FreeStream())
			{
				double f = 0;
				List<BookmarkCollection> a = new List<BookmarkCollection>();
				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[1])
					{
						a.Add(v);
						f += k.Value.Height;
					}
				}

				// With two or fewer items there is nothing to even out, and the cache is still
				// cleared.
				if (a.Count > 2)
				{
					a.Sort(new MenuSite());


					BookmarkCollection k = a[0];
					BookmarkCollection l = a[a.Count - 1];

					double g = ((l.OrderRegistry.VisualRectangle.Top + l.OrderRegistry.VisualRectangle.Height) -
							(k.OrderRegistry.VisualRectangle.Top) - f) / (a.Count - 1);

					double m = (k.OrderRegistry.VisualRectangle.Top + k.OrderRegistry.VisualRectangle.Height) + g;

					for (int i = 1; i < a.Count; i++)
					{
						PdfVisualRectangle b = new PdfVisualRectangle(a[i].OrderRegistry.VisualRectangle);
						b.Top = m;
						a[i].OrderRegistry.VisualRectangle = b;
						m += b.Height + g;
					}
				}
				nameInitialized.Clear();
				nameInitialized = null;
			}
		}

		/// <summary>
		/// Horizontal counterpart of ShowSolution: items are sorted by left, and the free width is
		/// split evenly between neighbors, with the first item staying in place.
		/// </summary>
		internal void CopyEditor()
		{
			if (FreeStream())
			{
				double f = 0;
				List<BookmarkCollection> a = new List<BookmarkCollection>();
				foreach (var k in nameInitialized)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[0])
					{
						a.Add(v);
						f += k.Value.Width;
					}
				}

				if (a.Count > 2)
				{
					a.Sort(new DriveLayout());

					BookmarkCollection k = a[0];
					BookmarkCollection l = a[a.Count - 1];

					double g = ((l.OrderRegistry.VisualRectangle.Left + l.OrderRegistry.VisualRectangle.Width) -
							(k.OrderRegistry.VisualRectangle.Left) - f) / (a.Count - 1);

					double m = (k.OrderRegistry.VisualRectangle.Left + k.OrderRegistry.VisualRectangle.Width) + g;

					for (int i = 1; i < a.Count; i++)
					{
						PdfVisualRectangle b = new PdfVisualRectangle(a[i].OrderRegistry.VisualRectangle);
						b.Left = m;
						a[i].OrderRegistry.VisualRectangle = b;
						m += b.Width + g;
					}
				}
				nameInitialized.Clear();
				nameInitialized = null;
			}
		}

		/// <summary>
		/// Sets the width of every item that may be resized horizontally; the left edge stays where
		/// it is.
		/// </summary>
		internal void QuoteForm(double previousFont)
		{
			if (GenerateBitmap(true, false))
			{
				foreach (var k in previousFilter)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[0])
					{
						PdfVisualRectangle a = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						a.Width = previousFont;
						v.OrderRegistry.VisualRectangle = a;
					}
				}
				previousFilter.Clear();
				previousFilter = null;
			}
		}

		/// <summary>
		/// Sets the height of every item that may be resized vertically.
		/// </summary>
		internal void EditMenu(double previousFont)
		{
			if (GenerateBitmap(false, true))
			{
				foreach (var k in previousFilter)
				{
					var v = k.Key;
					bool[] az = v.LoadBuilder as bool[];

					if (az[1])
					{
						PdfVisualRectangle a = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
						a.Height = previousFont;
						v.OrderRegistry.VisualRectangle = a;
					}
				}
				previousFilter.Clear();
				previousFilter = null;
			}
		}

		/// <summary>
		/// Sets width and height together, applying each one only where that axis is allowed and
		/// assigning the rectangle once per item.
		/// </summary>
		internal void CopyActivity(double previousFont, double containerToken)
		{
			if (GenerateBitmap(true, true))
			{
				foreach (var k in previousFilter)
				{
					var v = k.Key;

					bool[] az = v.LoadBuilder as bool[];

					PdfVisualRectangle a = new PdfVisualRectangle(v.OrderRegistry.VisualRectangle);
					if (az[0])
					{
						a.Width = previousFont;
					}
					if (az[1])
					{
						a.Height = containerToken;
					}
					v.OrderRegistry.VisualRectangle = a;
				}
				previousFilter.Clear();
				previousFilter = null;
			}
		}

		/// <summary>
		/// Orders items by the top of their visual rectangle, ascending; ShowSolution uses it to
		/// find the first and last item vertically.
		/// </summary>
		class MenuSite : IComparer<BookmarkCollection>
		{

			public int Compare(BookmarkCollection x, BookmarkCollection y)
			{
				if (x.OrderRegistry.VisualRectangle.Top < y.OrderRegistry.VisualRectangle.Top)
					return -1;
				if (x.OrderRegistry.VisualRectangle.Top > y.OrderRegistry.VisualRectangle.Top)
					return 1;
				return 0;
			}
		}
		/// <summary>
		/// Orders items by the left of their visual rectangle, ascending, for horizontal
		/// distribution.
		/// </summary>
		class DriveLayout : IComparer<BookmarkCollection>
		{

			public int Compare(BookmarkCollection x, BookmarkCollection y)
			{
				if (x.OrderRegistry.VisualRectangle.Left < y.OrderRegistry.VisualRectangle.Left)
					return -1;
				if (x.OrderRegistry.VisualRectangle.Left > y.OrderRegistry.VisualRectangle.Left)
					return 1;
				return 0;
			}
		}
	}
}
