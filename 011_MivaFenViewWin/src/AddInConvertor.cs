/*
 * Turns PDF annotations into on-screen controls for a Windows viewer, and adds a drag handler and
 * several custom-painted menu items. ComponentLayout.RemoveXmlFile picks a control subclass by
 * annotation type. SearchBuilder then computes the annotation's pixel box for a zoom.
 * SearchRegistry cuts that box into tiles of at most 512 pixels, drops cached tiles that are no
 * longer needed and asks the tile manager for the missing ones. The drawing methods paint the
 * cached tile images and can finish with the selection adorner. EnableWindow runs the refresh
 * steps in a fixed order: record the size, release the tiles, reset, then re-tile.
 */
using MivaFen.Graphics;
using System;
using System.Collections.Generic;
using System.Collections;
using MivaFen.Rendering;
using MivaFen.View.Annotations;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.View.Forms;



namespace MivaFen.View.Win
{


	/// <summary>
	/// Mouse handler that drags a thumbnail view. A left press starts tracking, each move while
	/// tracking sends the pointer delta to the view's CloseMenu, and a release stops tracking.
	/// </summary>
	internal class AddinConverter : FormInfo
	{
		private PdfThumbnailsView nextNode;
		/// <summary>
		/// True from a left-button press until the next release; moves are ignored while it is
		/// false.
		/// </summary>
		private bool activeMessage;
		/// <summary>
		/// Last pointer position; deltas are measured from it, so each move is incremental.
		/// </summary>
		private System.Drawing.Point queryToken;

		internal AddinConverter(PdfThumbnailsView activeMessage) : base(null)
		{
			nextNode = activeMessage;
			this.activeMessage = false;
		}

		/// <summary>
		/// Accepts every point and button.
		/// </summary>
		internal override bool SortSymbol(Point activeMessage, MouseButtons nextReason)
		{
			return true;
		}

		internal override void AddCondition(PartitionSerializer activeMessage, Point nextReason, MouseButtons activeLock)
		{
			// Only the left button starts tracking; other buttons leave the state unchanged.
			if (!(activeLock == MouseButtons.Left))
			{
			}
			else
			{
				this.activeMessage = true;
				queryToken = nextReason;
			}
		}

		internal override void FormatDeployment(PartitionSerializer activeMessage, Point nextReason, MouseButtons activeLock)
		{
			if (!this.activeMessage)
			{
			}
			else
			{
				// Example: the press is at (10,10) and the move is to (14,7), so CloseMenu(4,-3)
				// is called. The next delta is then taken from (14,7).
				int dx = nextReason.X - queryToken.X;
				int dy = nextReason.Y - queryToken.Y;
				nextNode.CloseMenu(dx, dy);
				queryToken = nextReason;
			}
		}

		internal override void HideStream(PartitionSerializer activeMessage, Point nextReason, MouseButtons activeLock)
		{
			// A release of any button ends tracking, not only the left one.
			this.activeMessage = false;
		}
	}

	internal class ComponentLayout : DiskStack
	{
		/// <summary>
		/// When set, the next EnableMenu repaints the whole annotation area through the owner
		/// instead of drawing only the tiles it received, and then clears the flag.
		/// </summary>
		private bool uriCount;
		protected PartitionSerializer parentUri;
		protected PdfVisualAnnotation rootMessage;
		/// <summary>
		/// Width-to-height ratio of the visual rectangle, fixed at construction.
		/// </summary>
		private double queryToken;
		/// <summary>
		/// Reference width; together with messageAvailable it is the size that PrintFile compares
		/// the current size against.
		/// </summary>
		private int logMap;
		private int messageAvailable;
		/// <summary>
		/// Horizontal and vertical stretch factors that DeleteDialog uses when it draws tiles
		/// scaled.
		/// </summary>
		private double nextUrl;
		private double valuesToken;
		/// <summary>
		/// When true, each drawing method ends by drawing the adorner through SortSymbol.
		/// </summary>
		private bool outputToken;
		/// <summary>
		/// When true, SortSymbol asks for the adorner at HideBookmark's index instead of index 0.
		/// </summary>
		private bool previousFont;
		private object nextMessage;

		protected ComponentLayout(PdfVisualAnnotation activeMessage, PartitionSerializer nextReason) : base()
		{
			parentUri = nextReason;
			rootMessage = activeMessage;
			// Stretch factors start at 1, meaning no stretch.
			valuesToken = (nextUrl = 1);
			uriCount = false;
			queryToken = activeMessage.VisualRectangle.Width / activeMessage.VisualRectangle.Height;
		}

		internal PartitionSerializer QuoteMemory
		{
			get
			{
				return parentUri;
			}

			set
			{
				parentUri = value;
			}
		}

		internal PdfVisualAnnotation JoinXmlFile
		{
			get
			{
				return rootMessage;
			}

			set
			{
				rootMessage = value;
			}
		}

		internal double CopyDeployment
		{
			get
			{
				return queryToken;
			}
		}

		internal int ViewPackage
		{
			get
			{
				// Absolute left edge: the owner's offset plus the annotation's offset.
				// RebuildTreeNode gives the top edge the same way.
				return currentMessage + parentUri.ExitStream;
			}
		}

		internal int RebuildTreeNode
		{
			get
			{
				return activeColor + parentUri.ConnectAspect;
			}
		}

		internal override PdfStandardRectangle PublishMenu
		{
			get
			{
				// Converts the visual rectangle to standard coordinates and moves it to the origin
				// so that only its size remains. Example: LLX 100, URX 250, LLY 50 and URY 90 give
				// (0,0,150,40).
				PdfStandardRectangle rectangle = rootMessage.Annotation.Page.ConvertVisualRectangleToStandardRectangle(rootMessage.Annotation.VisualRectangle);
				rectangle = new PdfStandardRectangle(0, 0, rectangle.URX - rectangle.LLX, rectangle.URY - rectangle.LLY);
				return rectangle;
			}
		}

		internal override int AllocateResource
		{
			get { return rootMessage.Annotation.Page.Rotation; }
		}

		internal bool SelectNode
		{
			get
			{
				return outputToken;
			}

			set
			{
				outputToken = value;
			}
		}

		internal bool BatchBuildBuilder
		{
			get
			{
				return previousFont;
			}

			set
			{
				previousFont = value;
			}
		}

		internal object CloseDockingPane
		{
			get
			{
				return nextMessage;
			}

			set
			{
				nextMessage = value;
			}
		}

		protected virtual bool TestImage
		{
			get
			{
				// Drawing methods that check this skip all work when the view hides annotations;
				// subclasses may override it.
				return colorAvailable.ShowAnnotations;
			}
		}

		/// <summary>
		/// Sets the stretch factors to the current size over the reference size, e.g. reference
		/// width 200 and childFont 300 give nextUrl 1.5. The ratios are computed before the
		/// reference is updated, so PrintFile(true) still yields the ratio against the old
		/// reference and only then adopts the current size.
		/// </summary>
		internal void PrintFile(bool activeMessage)
		{
			nextUrl = (double)childFont / logMap;
			valuesToken = (double)containerAvailable / messageAvailable;

			if (activeMessage)
			{
				logMap = childFont;
				messageAvailable = containerAvailable;
			}
		}

		internal void ConnectBitmap()
		{
			uriCount = true;
		}

		internal override bool CloneDeployment(int activeMessage, int nextReason)
		{
			// Passes the annotation's absolute rectangle and the given size, placed at the origin,
			// to the eight-argument overload, which EnableMenu uses as its client-area visibility
			// test.
			return CloneDeployment(parentUri.ExitStream + currentMessage, parentUri.ConnectAspect + activeColor, childFont, containerAvailable, 0, 0, activeMessage, nextReason);
		}

		/// <summary>
		/// Draws the cached tiles of the current index unscaled, each at the owner offset plus
		/// ExitStream and ConnectAspect plus the tile's own offset. Tiles without an image are
		/// skipped.
		/// </summary>
		internal override void SaveXmlFile(System.Drawing.Graphics activeMessage)
		{
			if (!caption || !TestImage)
			{
			}
			else
			{
				int index = ClearDisk();
				using (var enumerator = @lock[index].GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						var current = enumerator.Current;
						ConditionConverter value = current.Value;

						if (current.Value.CloneDeployment == null)
						{
						}
						else
						{
							activeMessage.DrawImageUnscaled((Image)current.Value.CloneDeployment.FindFunction, parentUri.ExitStream + ExitStream + value.OpenPackage, parentUri.ConnectAspect + ConnectAspect + value.IncreaseReference);
						}
					}
				}
				if (!outputToken)
				{
				}
				else
				{
					SortSymbol(activeMessage, previousFont);
				}
			}
		}

		/// <summary>
		/// Draws the cached tiles scaled by activeLock / BatchBuildAction, rounding each value with
		/// +0.5. Example: 150/100 gives 1.5, so a tile at offset 512 with width 512 lands at
		/// ExitStream+768 with width 768. Unlike SaveXmlFile, it does not check caption or
		/// TestImage.
		/// </summary>
		internal void FreeQueue(System.Drawing.Graphics activeMessage)
		{
			float scale = 0;
			int index = ClearDisk();
			using (var enumerator = @lock[index].GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					var current = enumerator.Current;

					if (current.Value.CloneDeployment == null)
					{
					}
					else
					{
						ConditionConverter value = current.Value;
						scale = (float)activeLock / value.BatchBuildAction;
						int x = (int)(ExitStream + scale * value.OpenPackage + 0.5);
						int y = (int)(ConnectAspect + scale * value.IncreaseReference + 0.5);
						int width = (int)(scale * value.UpdateAddin + 0.5);
						int height = (int)(scale * value.QuoteAssembly + 0.5);
						activeMessage.DrawImage((Image)current.Value.CloneDeployment.FindFunction, x, y, width, height);
					}
				}
			}


			if (!outputToken)
			{
			}
			else
			{
				SortSymbol(activeMessage, previousFont);
			}
		}

		/// <summary>
		/// Receives newly rendered tiles for an index and paints them if they still belong to what
		/// is on screen.
		/// </summary>
		internal override void EnableMenu(IEnumerable<ConditionConverter> activeMessage, bool nextReason, int activeLock, object caption)
		{
			if (!nextReason)
			{
			}
			else
			{
				// When asked, ChangeXmlFile first offers the tiles to parentReason and disposes
				// the ones it refuses.
				ChangeXmlFile(activeMessage, true, activeLock);
			}

			// Tiles are painted only when caption is set, the index equals the current ClearDisk
			// index and annotations are shown; otherwise this step does nothing.
			if (!this.caption || (ClearDisk() != activeLock) || !TestImage)
			{
			}
			else
			{
				AddCondition(activeMessage);
				// Without an owner nothing can show the tiles, so both the received tiles and the
				// cached ones for this index are disposed and the cache is emptied.
				if (parentUri == null)
				{
					using (var enumerator = activeMessage.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							enumerator.Current.Dispose();
						}
					}

					using (var enumerator1 = @lock[activeLock].GetEnumerator())
					{
						while (enumerator1.MoveNext())
						{
							enumerator1.Current.Value.Dispose();
						}
					}




					@lock[activeLock].Clear();
				}
				else
				{
					PaneTable registerCondition = parentUri.RegisterCondition;

					// Painting is skipped when there is no pane or its control has been disposed.
					if (registerCondition != null && !registerCondition.IsControlDisposed)
					{
						Size availableClientSize = registerCondition.AvailableClientSize;
						// Painting happens only when the annotation intersects the pane's client
						// area.
						if (CloneDeployment(availableClientSize.Width, availableClientSize.Height))
						{
							using (System.Drawing.Graphics graphics = registerCondition.CreateControlGraphics())
							{
								// After EnableWindow, the whole annotation area is repainted once
								// through the owner, and then normal per-tile drawing resumes.
								if (uriCount)
								{
									parentUri.DeleteDialog(graphics, new Rectangle(parentUri.ExitStream + currentMessage, parentUri.ConnectAspect + activeColor, childFont, containerAvailable), false, null);
									uriCount = false;
								}
								else
								{
									graphics.SetClip(new Rectangle(0, 0, availableClientSize.Width, availableClientSize.Height));

									using (var enumerator1 = activeMessage.GetEnumerator())
									{
										while (enumerator1.MoveNext())
										{
											ConditionConverter current = enumerator1.Current;
											// A received tile is drawn only if its key is still in
											// the cache. Tiles that a later SearchRegistry removed
											// are therefore not painted.
											if (@lock[activeLock].ContainsKey(current.InsertTemplate) && current.SaveSolution == UnregisterBuilder)
											{
												graphics.DrawImageUnscaled((Image)current.CloneDeployment.FindFunction, parentUri.ExitStream + ExitStream + current.OpenPackage, parentUri.ConnectAspect + ConnectAspect + current.IncreaseReference);
											}
										}
									}

								}

								if (!SearchAssistant || !outputToken)
								{
								}
								else
								{
									// The adorner flag passed on is true only when HideBookmark
									// returns nonzero and previousFont is set.
									bool hasAdorner = HideBookmark() != 0;
									SortSymbol(graphics, hasAdorner && previousFont);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Repaints the cached tiles that intersect nextReason. With activeLock true, tile offsets
		/// and sizes are multiplied by the stretch factors, so tiles rendered at the reference size
		/// fill the current size. Example: with nextUrl 1.5, a tile at offset 512 and 512 wide is
		/// drawn at offset 768 and 768 wide.
		/// </summary>
		internal void DeleteDialog(System.Drawing.Graphics activeMessage, Rectangle nextReason, bool activeLock)
		{
			if (!caption || !TestImage)
			{
			}
			else
			{
				int index = ClearDisk();
				if (activeLock)
				{
					using (var enumerator = @lock[index].GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							KeyValuePair<long, ConditionConverter> current = enumerator.Current;

							int x = parentUri.ExitStream + currentMessage + (int)(nextUrl * current.Value.OpenPackage + 0.5);
							int y = parentUri.ConnectAspect + activeColor + (int)(valuesToken * current.Value.IncreaseReference + 0.5);
							int width = (int)(nextUrl * current.Value.UpdateAddin + 0.5);
							int height = (int)(valuesToken * current.Value.QuoteAssembly + 0.5);

							if (nextReason.IntersectsWith(new Rectangle(x, y, width, height)) && current.Value.CloneDeployment != null)
							{
								activeMessage.DrawImage((Image)current.Value.CloneDeployment.FindFunction, x, y, width, height);
							}

						}
					}
				}
				else
				{
					using (var enumerator1 = @lock[index].GetEnumerator())
					{
						while (enumerator1.MoveNext())
						{
							var current = enumerator1.Current;

							if (nextReason.IntersectsWith(new Rectangle(parentUri.ExitStream + currentMessage + current.Value.OpenPackage, parentUri.ConnectAspect + activeColor + current.Value.IncreaseReference, current.Value.UpdateAddin, current.Value.QuoteAssembly)) && current.Value.CloneDeployment != null)
							{
								activeMessage.DrawImageUnscaled((Image)current.Value.CloneDeployment.FindFunction, parentUri.ExitStream + currentMessage + current.Value.OpenPackage, parentUri.ConnectAspect + activeColor + current.Value.IncreaseReference);
							}

						}
					}

				}

				if (!outputToken)
				{
				}
				else
				{
					SortSymbol(activeMessage, previousFont);
				}
			}
		}

		/// <summary>
		/// Draws the adorner that the view returns for the chosen index over the annotation
		/// rectangle, using the document view's selection appearance. Nothing is drawn when caption
		/// is false or the adorner is null, and colorAvailable must be a PdfDocumentView.
		/// </summary>
		protected virtual void SortSymbol(System.Drawing.Graphics activeMessage, bool nextReason)
        {
			if (!caption)
            {
            }
			else
			{
				int activeMessageNum = previousFont ? HideBookmark() : 0;

				MemoryOptions memoryOptions = (MemoryOptions)colorAvailable.GetAnnotationResizeAdorner(activeMessageNum);

				if (memoryOptions == null)
                {
                }
				else
				{
					memoryOptions.DisableEditor(activeMessage, new Rectangle(parentUri.ExitStream + ExitStream, parentUri.ConnectAspect + ConnectAspect, childFont, containerAvailable), ((PdfDocumentView)colorAvailable).AnnotationSelectionRectangleAppearance);
				}
			}
		}

		/// <summary>
		/// Hook that receives new tiles before EnableMenu paints them; it does nothing here.
		/// </summary>
		protected virtual void AddCondition(IEnumerable<ConditionConverter> activeMessage)
		{
		}

		/// <summary>
		/// Recomputes the layout for a zoom: it gets the pixel box at UserUnit times the zoom, sets
		/// the current size and the reference size from that box, stores the box origin, places the
		/// annotation at the point SaveBookmark returns for the visual top-left, and resets the
		/// stretch factors to 1. Example: box [10,20,310,120] gives a size of 300x100 and an origin
		/// of (10,20).
		/// </summary>
		internal override void SearchBuilder(int activeMessage, double nextReason)
		{
			lastReason++;
			activeLock = activeMessage;
			PdfPage page = rootMessage.Annotation.Page;
			PdfVisualRectangle visualRectangle = rootMessage.Annotation.VisualRectangle;
			int[] imageBoxForVisual = PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(visualRectangle), page.Rotation, page.UserUnit * nextReason, page.UserUnit * nextReason);
			childFont = imageBoxForVisual[2] - imageBoxForVisual[0];
			logMap = childFont;
			containerAvailable = imageBoxForVisual[3] - imageBoxForVisual[1];
			messageAvailable = containerAvailable;
			nodeDisposed = imageBoxForVisual[0];
			userDataID = imageBoxForVisual[1];
			Point point = parentUri.SaveBookmark(visualRectangle.Left, visualRectangle.Top);
			currentMessage = point.X;
			activeColor = point.Y;
			valuesToken = (nextUrl = 1);
		}

		/// <summary>
		/// Hit test over a half-open rectangle: the left and top edges are inside, the right and
		/// bottom edges are outside. With left 100 and width 50, x=149 hits and x=150 misses.
		/// </summary>
		internal override bool UpdateProject(int activeMessage, int nextReason)
		{
			if (activeMessage < parentUri.ExitStream + currentMessage)
			{
			}
			else
			{
				if (activeMessage >= parentUri.ExitStream + currentMessage + childFont)
				{
				}
				else
				{
					if (nextReason >= parentUri.ConnectAspect + activeColor)
					{
						return nextReason < parentUri.ConnectAspect + activeColor + containerAvailable;
					}
				}
			}

			return false;
		}

		internal virtual bool RebuildDomain(Rectangle activeMessage)
		{
			return CloneDeployment(activeMessage.Left, activeMessage.Top, activeMessage.Width, activeMessage.Height, parentUri.ExitStream + currentMessage, parentUri.ConnectAspect + activeColor, childFont, containerAvailable);
		}

		/// <summary>
		/// Updates the tile cache of index activeMessage for the viewport size activeLock x
		/// caption.
		/// </summary>
		internal override void SearchRegistry(int activeMessage, int nextReason, int activeLock, int caption)
		{
			PaneTable registerCondition = parentUri.RegisterCondition;
			Dictionary<long, ConditionConverter> dictionary = new Dictionary<long, ConditionConverter>();
			// Rounds up, e.g. width 1100 gives 3 columns at offsets 0, 512 and 1024, and the last
			// one is 76 wide.
			int rows = (containerAvailable + 512 - 1) / 512;
			int columns = (childFont + 512 - 1) / 512;

			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < columns; j++)
				{
					int offsetX = j * 512;
					int offsetY = i * 512;
					int tileWidth = Math.Min(childFont - offsetX, 512);
					int tileHeight = Math.Min(containerAvailable - offsetY, 512);

					// Only tiles that are visible in the viewport are wanted.
					if (CloneDeployment(parentUri.ExitStream + currentMessage + offsetX, parentUri.ConnectAspect + activeColor + offsetY, tileWidth, tileHeight, 0, 0, activeLock, caption))
					{
						ConditionConverter displayControl = new ConditionConverter(this, activeMessage, nextReason, i, j, tileWidth, tileHeight);
						dictionary.Add(displayControl.InsertTemplate, displayControl);
					}
				}
			}

			// The key array is sized to the larger of the two counts so that either key set fits
			// into it.
			int count = Math.Max(@lock[activeMessage].Count, dictionary.Count);

			if (!(count > 0))
			{
			}
			else
			{
				long[] keys = new long[count];
				@lock[activeMessage].Keys.CopyTo(keys, 0);

				// Walks the copied keys so that removing entries does not disturb iteration.
				// Cached tiles that are no longer wanted go back to the tile manager.
				for (int k = @lock[activeMessage].Count - 1; k >= 0; k--)
				{
					if (!dictionary.ContainsKey(keys[k]))
					{
						((AssistantContext)registerCondition.TileManager).FindFunction.ExtractOutline(@lock[activeMessage][keys[k]]);
						@lock[activeMessage].Remove(keys[k]);
					}
				}

				dictionary.Keys.CopyTo(keys, 0);

				// Wanted tiles that are already cached are dropped, so only the missing ones are
				// requested.
				for (int l = dictionary.Count - 1; l >= 0; l--)
				{
					if (@lock[activeMessage].ContainsKey(keys[l]))
					{
						dictionary.Remove(keys[l]);
					}
				}
			}

			// Converts the percent zoom to pixels per point, e.g. 150% at 96 DPI gives 1.5*96/72 =
			// 2.0.
			double scaledZoom = registerCondition.ScaledZoom / 100d * registerCondition.ActiveDpi / 72d;
			double scaledZoomY = registerCondition.ScaledZoom / 100d * registerCondition.ActiveDpi / 72d;
			using (var enumerator = ((AssistantContext)registerCondition.TileManager).DisconnectControl(this, dictionary, parentReason, activeMessage, scaledZoom, scaledZoomY).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, ConditionConverter> current = enumerator.Current;
					// Tiles returned by the tile manager are stored in the cache and replace any
					// entry with the same key.
					@lock[activeMessage][current.Key] = current.Value;
				}
			}
		}

		/// <summary>
		/// Releases every cached tile of the index to the tile manager, empties the cache and tells
		/// parentReason to drop the index.
		/// </summary>
		internal override void UnregisterGroup(int activeMessage)
		{
			PaneTable registerCondition = parentUri.RegisterCondition;
			using (var enumerator = @lock[activeMessage].GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, ConditionConverter> current = enumerator.Current;
					((AssistantContext)registerCondition.TileManager).FindFunction.ExtractOutline(current.Value);
				}
			}

			@lock[activeMessage].Clear();
			parentReason.RemoveFunction(activeMessage);
		}

		internal override bool DeleteTemplate(ConditionConverter activeMessage, int nextReason, int activeLock)
		{
			// Runs the visibility test for one tile at its absolute position.
			return CloneDeployment(activeMessage.OpenPackage + currentMessage + parentUri.ExitStream, activeMessage.IncreaseReference + activeColor + parentUri.ConnectAspect, activeMessage.UpdateAddin, activeMessage.QuoteAssembly, 0, 0, nextReason, activeLock);
		}

		protected override void ChangeXmlFile(IEnumerable<ConditionConverter> activeMessage, bool nextReason, int activeLock)
		{
			// If HideConnection is not positive, the tiles are left untouched; otherwise each tile
			// that GeneratePane rejects is disposed.
			if (parentReason.HideConnection > 0)
			{
				using (var enumerator = activeMessage.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ConditionConverter current = enumerator.Current;
						if (!parentReason.GeneratePane(current))
						{
							current.Dispose();
						}
					}
				}
			}
		}

		internal void PublishBookmark()
		{
		}

		internal void ExtractEditor()
		{
		}

		/// <summary>
		/// Full refresh in order. Index 0 bumps lastReason, PrintFile(true) captures the stretch
		/// against the old size, the cached tiles are released, ProcessTeltanex gets the annotation
		/// key, a full repaint is flagged, and the area is re-tiled at the view's zoom and client
		/// size.
		/// </summary>
		internal void EnableWindow(int activeMessage)
		{
			if (activeMessage == 0)
			{
				lastReason++;
			}
			PrintFile(true);
			UnregisterGroup(activeMessage);
			((AssistantContext)colorAvailable.TileManager).ProcessTeltanex(rootMessage.InsertTemplate);
			uriCount = true;
			SearchRegistry(activeMessage, colorAvailable.ScaledZoom, colorAvailable.AvailableClientSize.Width, colorAvailable.AvailableClientSize.Height);
		}

		/// <summary>
		/// Adorner index; the base returns 0.
		/// </summary>
		protected virtual int HideBookmark()
		{
			return 0;
		}

		internal virtual MethodInfo SplitToolbox(int activeMessage, int nextReason, Rectangle activeLock)
		{
			// Delegates to the adorner at HideBookmark's index without the previousFont check that
			// SortSymbol makes.
			return ((MemoryOptions)colorAvailable.GetAnnotationResizeAdorner(HideBookmark())).UpdateBitmap(activeMessage, nextReason, activeLock);
		}

		internal virtual FormInfo JoinSelection(object activeMessage)
		{
			return null;
		}

		/// <summary>
		/// Builds the control subclass for an annotation type; types with no case get the base
		/// ComponentLayout.
		/// </summary>
		internal static ComponentLayout RemoveXmlFile(PdfVisualAnnotation activeMessage, PartitionSerializer nextReason)
		{
			ComponentLayout annotationControl = null;
			// This factory picks the control class by annotation type. Square and CloudSquare share
			// one class, and so do Polygon, Polyline and CloudPolygon.
			switch (activeMessage.Annotation.Type)
			{
				case MivaFen.Annotations.PdfAnnotationType.FreeText:
					annotationControl = new StreamDictionary((PdfVisualFreeTextAnnotation)(activeMessage as PdfVisualFreeTextAnnotation), nextReason);
					break;
				case MivaFen.Annotations.PdfAnnotationType.Text:
					annotationControl = new AssemblyQueue((PdfVisualTextAnnotation)(activeMessage as PdfVisualTextAnnotation), nextReason);
					break;
				case MivaFen.Annotations.PdfAnnotationType.RubberStamp:
					annotationControl = new XmlFileLoader((PdfVisualRubberStampAnnotation)(activeMessage as PdfVisualRubberStampAnnotation), nextReason);
					break;
				case MivaFen.Annotations.PdfAnnotationType.FileAttachment:
					annotationControl = new BuilderStream((PdfVisualFileAttachmentAnnotation)(activeMessage as PdfVisualFileAttachmentAnnotation), nextReason);
					break;
				case MivaFen.Annotations.PdfAnnotationType.Square:
				case MivaFen.Annotations.PdfAnnotationType.CloudSquare:
					annotationControl = new MemoryEditor((PdfVisualSquareAnnotation)(activeMessage as PdfVisualSquareAnnotation), nextReason);
					break;
				case MivaFen.Annotations.PdfAnnotationType.Circle:
					annotationControl = new ResourceDictionary((PdfVisualCircleAnnotation)(activeMessage as PdfVisualCircleAnnotation), nextReason);
					break;
				case MivaFen.Annotations.PdfAnnotationType.Line:
					annotationControl = new MethodToken((PdfVisualLineAnnotation)(activeMessage as PdfVisualLineAnnotation), nextReason);
					break;
				case MivaFen.Annotations.PdfAnnotationType.Ink:
					annotationControl = new ServerSettings((PdfVisualInkAnnotation)(activeMessage as PdfVisualInkAnnotation), nextReason);
					break;
				case MivaFen.Annotations.PdfAnnotationType.Link:
					annotationControl = new TemplateTable((PdfVisualLinkAnnotation)(activeMessage as PdfVisualLinkAnnotation), nextReason);
					break;
				case MivaFen.Annotations.PdfAnnotationType.Polygon:
				case MivaFen.Annotations.PdfAnnotationType.Polyline:
				case MivaFen.Annotations.PdfAnnotationType.CloudPolygon:
					annotationControl = new FormResolver((PdfVisualPolylineAnnotation)(activeMessage as PdfVisualPolylineAnnotation), nextReason);
					break;
				case MivaFen.Annotations.PdfAnnotationType.TextMarkup:
					annotationControl = new MemorySerializer((PdfVisualTextMarkupAnnotation)(activeMessage as PdfVisualTextMarkupAnnotation), nextReason);
					break;
				case MivaFen.Annotations.PdfAnnotationType.Widget:
					PdfVisualFieldWidget widget = activeMessage as PdfVisualFieldWidget;

					// A widget annotation that is not a PdfVisualFieldWidget falls back to the
					// base control.
					if (widget != null)
                    {
						var pdfType = widget.Widget.Field.Type;
						switch (pdfType)
						{
							// Check boxes and radio buttons get their own control, and every other
							// field type gets MethoselneNoer.
							case MivaFen.Forms.PdfFieldType.CheckBox:
							case MivaFen.Forms.PdfFieldType.RadioButton:
								annotationControl = new ToolboxToken((PdfVisualCheckWidget)(widget as PdfVisualCheckWidget), nextReason);

								break;
							default:
								annotationControl = new MethoselneNoer(widget, nextReason);
								break;

						}
					}
					else
					{
						annotationControl = new ComponentLayout(activeMessage, nextReason);
					}
					break;
				default:
					annotationControl = new ComponentLayout(activeMessage, nextReason);
					break;
			}

			return annotationControl;
		}
	}

	/// <summary>
	/// Menu item that paints a number-formatted label itself. DisplayStyle None stops the base from
	/// drawing text or an image.
	/// </summary>
	internal class TemplateEditor : ToolStripMenuItem
	{
		private int activeMessage;

		internal TemplateEditor(int activeMessage) : base()
		{
			this.activeMessage = activeMessage;
			base.DisplayStyle = ToolStripItemDisplayStyle.None;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// The background is cleared only when the item is not selected, so the highlight from
			// the base paint stays.
			if (!base.Selected)
			{
				e.Graphics.Clear(base.BackColor);
			}

			System.Drawing.Rectangle clipRectangle = e.ClipRectangle;
			// Moves the text 3 pixels to the right of the clip rectangle.
			clipRectangle.X += 3;

			using (SolidBrush solidBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
			{
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = StringAlignment.Near;
				stringFormat.LineAlignment = StringAlignment.Center;
				// The stored number is inserted into the format string from
				// TeltanexContext.HideConnection.
				e.Graphics.DrawString(string.Format(TeltanexContext.HideConnection(4086), activeMessage), SystemFonts.MenuFont, solidBrush, clipRectangle, stringFormat);
			}
		}
	}

	/// <summary>
	/// Menu text box bound to an annotation's Contents: the text is loaded when it is created and
	/// written back when focus is lost. Annotations that are not markup annotations are neither
	/// loaded nor saved.
	/// </summary>
	internal class NodeScope : ToolStripTextBox
	{
		private MivaFen.Annotations.PdfAnnotation activeMessage;

		internal NodeScope(MivaFen.Annotations.PdfAnnotation activeMessage) : base()
		{
			this.activeMessage = activeMessage;
			MivaFen.Annotations.PdfMarkupAnnotation pdfMarkupAnnotation = activeMessage as MivaFen.Annotations.PdfMarkupAnnotation;

			if (!(pdfMarkupAnnotation == null))
			{
				base.TextBox.Text = pdfMarkupAnnotation.Contents;
			}
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (!base.Selected)
			{
				e.Graphics.Clear(base.BackColor);
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			MivaFen.Annotations.PdfMarkupAnnotation pdfMarkupAnnotation = activeMessage as MivaFen.Annotations.PdfMarkupAnnotation;

			if (!(pdfMarkupAnnotation == null))
			{
				pdfMarkupAnnotation.Contents = base.TextBox.Text;
			}
		}
	}

	internal class DeviceHelper : ToolStripMenuItem
	{
		internal DeviceHelper() : base()
		{
		}

		/// <summary>
		/// Paints a centered label from HideConnection(5839); as in the other items, a selected
		/// item keeps the base highlight.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (!base.Selected)
			{
				e.Graphics.Clear(base.BackColor);
			}

			using (SolidBrush solidBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
			{
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = StringAlignment.Center;
				stringFormat.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(TeltanexContext.HideConnection(5839), SystemFonts.MenuFont, solidBrush, e.ClipRectangle, stringFormat);
			}
		}
	}

	/// <summary>
	/// Image-only menu item with its own highlight, and a submenu arrow when it has drop-down
	/// items.
	/// </summary>
	internal class FileContext : ToolStripMenuItem
	{
		private bool activeMessage;

		internal FileContext() : base()
		{
			DisplayStyle = ToolStripItemDisplayStyle.Image;
			ImageScaling = ToolStripItemImageScaling.None;
		}

		internal FileContext(bool activeMessage) : this()
		{
			this.activeMessage = activeMessage;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);

			if (Selected)
			{
				// The highlight is inset 2 pixels on each side and 1 pixel at the bottom, filled
				// with a twice-lightened menu highlight and outlined in the menu highlight color.
				Rectangle rect = new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top, e.ClipRectangle.Width - 4, e.ClipRectangle.Height - 1);

				using (SolidBrush solidBrush = new SolidBrush(ControlPaint.LightLight(ControlPaint.LightLight(SystemColors.MenuHighlight))))
				{
					e.Graphics.FillRectangle(solidBrush, rect);
				}

				e.Graphics.DrawRectangle(SystemPens.MenuHighlight, rect);
			}

			// When the flag is false, the image area takes 3/4 of the width and the arrow gets the
			// remaining quarter, e.g. 40 gives 30 and 10. When it is true, the arrow width is 0.
			int width = activeMessage ? e.ClipRectangle.Width : 3 * e.ClipRectangle.Width / 4;

			int arrowWidth = e.ClipRectangle.Width - width;
			if (HasDropDownItems)
			{
				Rectangle rectangle = new Rectangle(e.ClipRectangle.X + width, e.ClipRectangle.Top, arrowWidth, e.ClipRectangle.Height);
				Owner.Renderer.DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics, this, rectangle, SystemColors.MenuText, ArrowDirection.Right));
			}

			int imageTop = (e.ClipRectangle.Height - Image.Height) / 2;
			// Centers the image in the width plus a third of the arrow area, using integer
			// division. Example: width 30, arrow 10 and image 16 give (30+3-16)/2 = 8.
			int imageLeft = (width + arrowWidth / 3 - Image.Width) / 2;
			e.Graphics.DrawImageUnscaled(Image, imageLeft, imageTop);
		}
	}
}
