/*
 * Draws PDF annotations as bitmap overlays on a viewer control and handles dragging in a
 * thumbnails view. EmulatorStream records a left-button press and passes each mouse movement, as a
 * delta, to the thumbnails view. ContextScope places one annotation's image at the viewer's offset
 * plus the annotation's own offset, splits it into 512-pixel tiles and keeps the tiles per scale
 * key in the inherited colorDisposed cache. OrderTemplate decides which tiles are needed,
 * ResolveStub draws tiles as they arrive, and the other paint methods redraw from the cache.
 * ReduceAction picks the ContextScope subclass to build from the annotation type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Turns a left-button drag into a series of small moves. The base class is built with null,
	/// and the thumbnails view does the actual moving.
	/// </summary>
	internal class EmulatorStream : OutlineProvider
	{
		private PdfThumbnailsView _thumbnailsView;

		private bool _down;

		private Point _start;

		internal EmulatorStream(PdfThumbnailsView view)
			: base(null)
		{
			_thumbnailsView = view;
			_down = false;
		}

		/// <summary>
		/// Accepts every point and button.
		/// </summary>
		internal override bool SortSymbol(Point point, MouseButtons emptyPane)
		{
			return true;
		}

		/// <summary>
		/// Only the left button starts a drag; any other button leaves the current drag state
		/// unchanged.
		/// </summary>
		internal override void JoinCommand(ProcessService processType, Point point, MouseButtons welcomeScreen)
		{
			if (welcomeScreen == MouseButtons.Left)
			{
				_down = true;
				_start = point;
			}
		}

		/// <summary>
		/// Passes the delta since the last point, not since the press. For example, a start of
		/// (10,20) and a move to (15,18) passes (5,-2). Resetting _start afterwards keeps the next
		/// delta incremental.
		/// </summary>
		internal override void SelectNode(ProcessService processType, Point point, MouseButtons welcomeScreen)
		{
			if (_down)
			{
				int num = point.X - _start.X;
				int num2 = point.Y - _start.Y;
				_thumbnailsView.PublishQueue(num, num2);
				_start = point;
			}
		}

		/// <summary>
		/// Releasing any button ends the drag.
		/// </summary>
		internal override void DisableStub(ProcessService processType, Point point, MouseButtons welcomeScreen)
		{
			_down = false;
		}
	}
	/// <summary>
	/// Holds one annotation and its viewer, and renders the annotation's tiles in control
	/// coordinates. firstAddress and urlPosition hold the annotation's offset, while nameCollection
	/// and pathPosition hold its pixel width and height.
	/// </summary>
	internal class ContextScope : ProjectSet
	{
		/// <summary>
		/// Set by RemoveResource and DeleteReference; ResolveStub reads it and clears it, so one
		/// full repaint of the annotation region happens instead of tile-by-tile drawing.
		/// </summary>
		private bool _regenerateReferenceImage;

		protected ProcessService _processType;

		protected MivaFen.View.Annotations.PdfVisualAnnotation _targetAnnotation;

		/// <summary>
		/// Width divided by height of the visual rectangle, taken once at construction; a zero
		/// height gives infinity or NaN, not an exception.
		/// </summary>
		private double _initiaiAspect;

		/// <summary>
		/// Baseline size that the resize factors are measured against; set by SelectBuilder and by
		/// AttachGroup(true).
		/// </summary>
		private int _initialWidth;

		private int _initialHeight;

		/// <summary>
		/// Stretch ratios that ExtractProcess applies when replaceImage is true; 1.0 means the
		/// tiles are drawn at their rendered size.
		/// </summary>
		private double _widthFactor;

		private double _heightFactor;

		private bool _isRecording;

		private bool _mouseDown;

		private object _userData;

		internal ProcessService OpenProcess
		{
			get
			{
				return _processType;
			}
			set
			{
				_processType = value;
			}
		}

		internal MivaFen.View.Annotations.PdfVisualAnnotation CheckMemory
		{
			get
			{
				return _targetAnnotation;
			}
			set
			{
				_targetAnnotation = value;
			}
		}

		internal double QuoteTreeNode => _initiaiAspect;

		/// <summary>
		/// The annotation's left edge in control coordinates, found by adding the viewer's offset
		/// to the annotation offset; DetachWindow is the matching top edge.
		/// </summary>
		internal int ViewMenuItem => firstAddress + _processType.TestTreeNode;

		internal int DetachWindow => urlPosition + _processType.BuildMenuItem;

		internal override PdfStandardRectangle UnregisterConnection
		{
			get
			{
				// Gets the annotation's size in page units. The next line moves that rectangle to
				// the origin; for example, LLX 100, LLY 200, URX 150, URY 260 becomes (0,0,50,60).
				PdfStandardRectangle pdfStandardRectangle = _targetAnnotation.Annotation.Page.ConvertVisualRectangleToStandardRectangle(_targetAnnotation.Annotation.VisualRectangle);
				pdfStandardRectangle = new PdfStandardRectangle(0.0, 0.0, pdfStandardRectangle.URX - pdfStandardRectangle.LLX, pdfStandardRectangle.URY - pdfStandardRectangle.LLY);
				return pdfStandardRectangle;
			}
		}

		internal override int ViewMethod => _targetAnnotation.Annotation.Page.Rotation;

		internal bool CloseActivity
		{
			get
			{
				return _mouseDown;
			}
			set
			{
				_mouseDown = value;
			}
		}

		internal bool UncheckMemory
		{
			get
			{
				return _isRecording;
			}
			set
			{
				_isRecording = value;
			}
		}

		internal object OpenDirectory
		{
			get
			{
				return _userData;
			}
			set
			{
				_userData = value;
			}
		}

		/// <summary>
		/// When the viewer's ShowAnnotations is false, every paint path here returns early;
		/// subclasses may override this.
		/// </summary>
		protected virtual bool ListStub => urlInitialized.ShowAnnotations;

		protected ContextScope(MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation, ProcessService viewer)
		{
			_processType = viewer;
			_targetAnnotation = visualAnnotation;
			// Both resize factors start at 1.0, so the tiles draw unstretched until AttachGroup
			// changes them.
			_widthFactor = (_heightFactor = 1.0);
			_regenerateReferenceImage = false;
			_initiaiAspect = visualAnnotation.VisualRectangle.Width / visualAnnotation.VisualRectangle.Height;
		}

		internal void AttachGroup(bool newDocument)
		{
			// Ratio of the current size to the baseline; for example, a baseline of 200 and a
			// current width of 300 gives 1.5. The factors are computed before the baseline is
			// reset, so with newDocument true they still reflect the change from the old baseline.
			_widthFactor = (double)nameCollection / (double)_initialWidth;
			_heightFactor = (double)pathPosition / (double)_initialHeight;
			if (newDocument)
			{
				_initialWidth = nameCollection;
				_initialHeight = pathPosition;
			}
		}

		internal void RemoveResource()
		{
			_regenerateReferenceImage = true;
		}

		internal override bool HideIcon(int width, int height)
		{
			// Checks the annotation rectangle, at the viewer offset, against the client area
			// (0,0,width,height). ResolveStub uses this as a gate before it draws anything.
			return ProjectSet.HideIcon(_processType.TestTreeNode + firstAddress, _processType.BuildMenuItem + urlPosition, nameCollection, pathPosition, 0, 0, width, height);
		}

		internal override void QuoteStore(System.Drawing.Graphics graphics)
		{
			if (!handlerEnabled || !ListStub)
			{
				return;
			}
			// SelectView gives the current scale key; only the tiles cached under that key are
			// painted.
			int key = SelectView();
			foreach (KeyValuePair<long, DriveList> keyValuePair in colorDisposed[key])
			{
				DriveList value = keyValuePair.Value;
				if (keyValuePair.Value.ResolveStub != null)
				{
					// Unscaled drawing places each tile at the viewer offset plus the inherited
					// TestTreeNode/BuildMenuItem position plus the tile's own offset.
					graphics.DrawImageUnscaled(keyValuePair.Value.ResolveStub.OrderStub, _processType.TestTreeNode + TestTreeNode + value.DeleteDrive, _processType.BuildMenuItem + BuildMenuItem + value.CleanBuilder);
				}
			}
			if (_mouseDown)
			{
				SortSymbol(graphics, UncheckMemory);
			}
		}

		internal void FindOutline(System.Drawing.Graphics graphics)
		{
			float num = 0f;
			int key = SelectView();
			foreach (KeyValuePair<long, DriveList> keyValuePair in colorDisposed[key])
			{
				if (keyValuePair.Value.ResolveStub != null)
				{
					DriveList value = keyValuePair.Value;
					// Scales each tile by parentCaption divided by the tile's SearchXmlFile, and
					// the +0.5 rounds to the nearest pixel. For example, a ratio of 1.5 draws a
					// tile at offset 40 and width 512 at TestTreeNode+60 with width 768. Unlike
					// QuoteStore, this does not add the viewer offset.
					num = (float)parentCaption / (float)value.SearchXmlFile;
					int num2 = (int)((double)TestTreeNode + (double)(num * value.DeleteDrive) + 0.5);
					int num3 = (int)((double)BuildMenuItem + (double)(num * value.CleanBuilder) + 0.5);
					int num4 = (int)((double)(num * value.PrintPage) + 0.5);
					int num5 = (int)((double)(num * value.ResolveProject) + 0.5);
					graphics.DrawImage(keyValuePair.Value.ResolveStub.OrderStub, num2, num3, num4, num5);
				}
			}
			if (_mouseDown)
			{
				SortSymbol(graphics, UncheckMemory);
			}
		}

		internal override void ResolveStub(IEnumerable<DriveList> bitmapInfos, bool isFinal, int scaleKey, object sender)
		{
			Size size;
			IEnumerator<DriveList> enumerator;
			if (isFinal)
			{
				// Final batches go through ExtractSymbol first, even when they will not be drawn
				// here.
				ExtractSymbol(bitmapInfos, true, scaleKey);
			}
			// Tiles for a scale key that is no longer current are not drawn.
			if (!handlerEnabled || SelectView() != scaleKey || !ListStub)
			{
				return;
			}
			// Subclass hook runs before any drawing.
			JoinCommand(bitmapInfos);
			if (_processType != null)
			{
				OutlineEditor displayControl = _processType.SplitStore;
				if (displayControl != null && !displayControl.IsControlDisposed)
				{
					size = displayControl.AvailableClientSize;
					// Draws on the control only if the annotation overlaps the visible client
					// area.
					if (HideIcon(size.Width, size.Height))
					{
						using (System.Drawing.Graphics graphics = displayControl.CreateControlGraphics())
						{
							if (_regenerateReferenceImage)
							{
								// Repaints the whole annotation rectangle through the viewer, then
								// clears the flag so the next callback goes back to drawing tiles.
								_processType.ExtractProcess(graphics, new Rectangle(_processType.TestTreeNode + firstAddress, _processType.BuildMenuItem + urlPosition, nameCollection, pathPosition), false, null);
								_regenerateReferenceImage = false;
							}
							else
							{
								graphics.SetClip(new Rectangle(0, 0, size.Width, size.Height));
								enumerator = bitmapInfos.GetEnumerator();
								try
								{
									while (enumerator.MoveNext())
									{
										DriveList current = enumerator.Current;
										// Draws only tiles still in the cache for this scale and
										// whose SaveMenu matches UpdateXmlFile. Tiles that
										// OrderTemplate has dropped, or that belong to a different
										// generation, are skipped.
										if (colorDisposed[scaleKey].ContainsKey(current.CheckTeltanex) && current.SaveMenu == UpdateXmlFile)
										{
											graphics.DrawImageUnscaled(current.ResolveStub.OrderStub, _processType.TestTreeNode + TestTreeNode + current.DeleteDrive, _processType.BuildMenuItem + BuildMenuItem + current.CleanBuilder);
										}
									}
								}
								finally
								{
									if (enumerator != null)
									{
										((IDisposable)enumerator).Dispose();
									}
								}
							}
							if (ConnectPath && _mouseDown)
							{
								// The adorner's final flag is true only when AddAction returns a
								// nonzero key and recording is on.
								bool flag = AddAction() != 0;
								SortSymbol(graphics, flag && _isRecording);
							}
						}
					}
				}
				return;
			}
			// With no viewer, nothing can be shown: the incoming tiles and every cached tile for
			// this scale are disposed, and the cache entry is emptied.
			enumerator = bitmapInfos.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					enumerator.Current.Dispose();
				}
			}
			finally
			{
				if (enumerator != null)
				{
					((IDisposable)enumerator).Dispose();
				}
			}
			using (Dictionary<long, DriveList>.ValueCollection.Enumerator enumerator2 = colorDisposed[scaleKey].Values.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					enumerator2.Current.Dispose();
				}
			}
			colorDisposed[scaleKey].Clear();
		}

		internal void ExtractProcess(System.Drawing.Graphics graphics, Rectangle rect, bool replaceImage)
		{
			if (!handlerEnabled || !ListStub)
			{
				return;
			}
			// Redraws only the cached tiles that intersect rect, so partial invalidations stay
			// cheap.
			int key = SelectView();
			if (replaceImage)
			{
				foreach (KeyValuePair<long, DriveList> keyValuePair in colorDisposed[key])
				{
					// On the resize path, the tile offsets and sizes are multiplied by the width
					// and height factors and rounded. For example, with a factor of 1.5, a tile at
					// offset 100 with width 512 becomes offset 150 with width 768.
					int num = _processType.TestTreeNode + firstAddress + (int)((double)_widthFactor * (double)keyValuePair.Value.DeleteDrive + 0.5);
					int num2 = _processType.BuildMenuItem + urlPosition + (int)((double)_heightFactor * (double)keyValuePair.Value.CleanBuilder + 0.5);
					int num3 = (int)((double)_widthFactor * (double)keyValuePair.Value.PrintPage + 0.5);
					int num4 = (int)((double)_heightFactor * (double)keyValuePair.Value.ResolveProject + 0.5);
					if (!rect.IntersectsWith(new Rectangle(num, num2, num3, num4)) || keyValuePair.Value.ResolveStub == null)
					{
						continue;
					}
					graphics.DrawImage(keyValuePair.Value.ResolveStub.OrderStub, num, num2, num3, num4);
				}
			}
			else
			{
				foreach (KeyValuePair<long, DriveList> keyValuePair2 in colorDisposed[key])
				{
					// On the non-resize path, tiles are tested and drawn at their rendered size.
					if (rect.IntersectsWith(new Rectangle(_processType.TestTreeNode + firstAddress + keyValuePair2.Value.DeleteDrive, _processType.BuildMenuItem + urlPosition + keyValuePair2.Value.CleanBuilder, keyValuePair2.Value.PrintPage, keyValuePair2.Value.ResolveProject)) && keyValuePair2.Value.ResolveStub != null)
					{
						graphics.DrawImageUnscaled(keyValuePair2.Value.ResolveStub.OrderStub, _processType.TestTreeNode + firstAddress + keyValuePair2.Value.DeleteDrive, _processType.BuildMenuItem + urlPosition + keyValuePair2.Value.CleanBuilder);
					}
				}
			}
			if (_mouseDown)
			{
				SortSymbol(graphics, UncheckMemory);
			}
		}

		protected virtual void SortSymbol(System.Drawing.Graphics graphics, bool isFinal)
		{
			if (handlerEnabled)
			{
				// Chooses the adorner by AddAction's key while recording, and by key 0 otherwise.
				// The adorner is drawn over the annotation's full rectangle using the viewer's
				// selection-rectangle appearance.
				int prograssDisplayImageActionKey = (_isRecording ? AddAction() : 0);
				ContextOptions annotationResizeAdorner = (ContextOptions)urlInitialized.GetAnnotationResizeAdorner(prograssDisplayImageActionKey);
				if (annotationResizeAdorner != null)
				{
					annotationResizeAdorner.QuoteNode(graphics, new Rectangle(_processType.TestTreeNode + TestTreeNode, _processType.BuildMenuItem + BuildMenuItem, nameCollection, pathPosition), ((PdfDocumentView)(object)urlInitialized).AnnotationSelectionRectangleAppearance);
				}
			}
		}

		/// <summary>
		/// Extension point for subclasses before tiles are drawn; the base does nothing.
		/// </summary>
		protected virtual void JoinCommand(IEnumerable<DriveList> bitmapInfos)
		{
		}

		internal override void SelectBuilder(int scaleKey, double panelZoom)
		{
			// Bumps lastHandler and records the scale key in parentCaption before recomputing the
			// geometry.
			lastHandler++;
			parentCaption = scaleKey;
			PdfPage page = _targetAnnotation.Annotation.Page;
			PdfVisualRectangle visualRectangle = _targetAnnotation.Annotation.VisualRectangle;
			// Pixel box of the annotation at this zoom, taking page rotation and UserUnit into
			// account. Its width is box[2]-box[0] and its height is box[3]-box[1].
			int[] imageBoxForVisual = PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(visualRectangle), page.Rotation, page.UserUnit * panelZoom, page.UserUnit * panelZoom);
			nameCollection = imageBoxForVisual[2] - imageBoxForVisual[0];
			_initialWidth = nameCollection;
			pathPosition = imageBoxForVisual[3] - imageBoxForVisual[1];
			_initialHeight = pathPosition;
			urlToken = imageBoxForVisual[0];
			childId = imageBoxForVisual[1];
			// The annotation offset comes from the viewer mapping the visual rectangle's top-left
			// corner.
			Point point = _processType.OpenPane(visualRectangle.Left, visualRectangle.Top);
			firstAddress = point.X;
			urlPosition = point.Y;
			// A fresh layout sets a new baseline and resets the stretch factors to 1.0.
			_widthFactor = (_heightFactor = 1.0);
		}

		internal override bool CheckForm(int displayImageX, int displayImageY)
		{
			// Hit test with the left and top edges included and the right and bottom edges
			// excluded. For example, with a zero viewer offset, firstAddress 10 and width 20, x
			// from 10 to 29 hits and x 30 misses.
			if (displayImageX >= _processType.TestTreeNode + firstAddress && displayImageX < _processType.TestTreeNode + firstAddress + nameCollection && displayImageY >= _processType.BuildMenuItem + urlPosition)
			{
				return displayImageY < _processType.BuildMenuItem + urlPosition + pathPosition;
			}
			return false;
		}

		internal virtual bool FreeSelection(Rectangle rect)
		{
			// Same rectangle helper as HideIcon, with the given rect first and the annotation
			// rectangle second.
			return ProjectSet.HideIcon(rect.Left, rect.Top, rect.Width, rect.Height, _processType.TestTreeNode + firstAddress, _processType.BuildMenuItem + urlPosition, nameCollection, pathPosition);
		}

		internal override void OrderTemplate(int scaleKey, int zoom, int controlWidth, int controlHeight)
		{
			OutlineEditor splitStore = _processType.SplitStore;
			Dictionary<long, DriveList> dictionary = new Dictionary<long, DriveList>();
			// Ceiling division into 512-pixel tiles; for example, a height of 1100 gives 3 rows,
			// the last of them 76 pixels high.
			int num = (pathPosition + 512 - 1) / 512;
			int num2 = (nameCollection + 512 - 1) / 512;
			int num3;
			int num4;
			int num5;
			int num6;
			for (int i = 0; i < num; i++)
			{
				for (int j = 0; j < num2; j++)
				{
					num3 = j * 512;
					num4 = i * 512;
					num5 = Math.Min(nameCollection - num3, 512);
					num6 = Math.Min(pathPosition - num4, 512);
					// Only tiles that overlap the control's client area are created.
					if (ProjectSet.HideIcon(_processType.TestTreeNode + firstAddress + num3, _processType.BuildMenuItem + urlPosition + num4, num5, num6, 0, 0, controlWidth, controlHeight))
					{
						DriveList driveList = new DriveList(this, scaleKey, zoom, i, j, num5, num6);
						dictionary.Add(driveList.CheckTeltanex, driveList);
					}
				}
			}
			int num7 = Math.Max(colorDisposed[scaleKey].Count, dictionary.Count);
			if (num7 > 0)
			{
				// The array is sized to the larger of the two key sets so it can hold either of
				// them in turn.
				long[] array = new long[num7];
				colorDisposed[scaleKey].Keys.CopyTo(array, 0);
				// Cached tiles missing from the new set are handed to the tile manager's
				// HideBuilder and removed from the cache.
				for (int num8 = colorDisposed[scaleKey].Count - 1; num8 >= 0; num8--)
				{
					if (!dictionary.ContainsKey(array[num8]))
					{
						((ProjectStream)splitStore.TileManager).OrderStub.HideBuilder(colorDisposed[scaleKey][array[num8]]);
						colorDisposed[scaleKey].Remove(array[num8]);
					}
				}
				dictionary.Keys.CopyTo(array, 0);
				// Tiles already cached are removed from the request, so FormatBookmark is asked
				// only for the missing ones.
				for (int num9 = dictionary.Count - 1; num9 >= 0; num9--)
				{
					if (colorDisposed[scaleKey].ContainsKey(array[num9]))
					{
						dictionary.Remove(array[num9]);
					}
				}
			}
			// Zoom percentage times ActiveDpi divided by 72 points; for example, 150% at 96 dpi
			// gives 2.0. The X and Y values are the same.
			double dpiX = (double)splitStore.ScaledZoom / 100.0 * (double)splitStore.ActiveDpi / 72.0;
			double dpiY = (double)splitStore.ScaledZoom / 100.0 * (double)splitStore.ActiveDpi / 72.0;
			foreach (KeyValuePair<long, DriveList> item in ((ProjectStream)splitStore.TileManager).FormatBookmark(this, dictionary, dataInitialized, scaleKey, dpiX, dpiY))
			{
				// Requested tiles are added to the cache as FormatBookmark returns them.
				colorDisposed[scaleKey][item.Key] = item.Value;
			}
		}

		internal override void FindWindow(int scaleKey)
		{
			// Releases every cached tile for the scale through the tile manager, empties the cache
			// entry and tells dataInitialized to drop that scale.
			OutlineEditor splitStore = _processType.SplitStore;
			foreach (KeyValuePair<long, DriveList> item in colorDisposed[scaleKey])
			{
				((ProjectStream)splitStore.TileManager).OrderStub.HideBuilder(item.Value);
			}
			colorDisposed[scaleKey].Clear();
			dataInitialized.GenerateTreeNode(scaleKey);
		}

		internal override bool ToggleTemplate(DriveList bitmapInfo, int dataX, int dataY)
		{
			// Tests a tile's control-space rectangle against the area (0,0,dataX,dataY).
			return ProjectSet.HideIcon(bitmapInfo.DeleteDrive + firstAddress + _processType.TestTreeNode, bitmapInfo.CleanBuilder + urlPosition + _processType.BuildMenuItem, bitmapInfo.PrintPage, bitmapInfo.ResolveProject, 0, 0, dataX, dataY);
		}

		protected override void ExtractSymbol(IEnumerable<DriveList> bitmapInfos, bool isFinal, int scaleKey)
		{
			// When DeployAspect is positive, each tile that NavigateSelection does not accept is
			// disposed; when it is zero or less, nothing is disposed here.
			if (dataInitialized.DeployAspect > 0)
			{
				using IEnumerator<DriveList> enumerator = bitmapInfos.GetEnumerator();
				while (enumerator.MoveNext())
				{
					DriveList current = enumerator.Current;
					if (!dataInitialized.NavigateSelection(current))
					{
						current.Dispose();
					}
				}
			}
		}

		internal void FormatDevice()
		{
		}

		internal void OpenNode()
		{
		}

		internal void DeleteReference(int scaleKey)
		{
			// Only scale key 0 increments lastHandler.
			if (scaleKey == 0)
			{
				lastHandler++;
			}
			// The order matters. Resize factors and the baseline are captured first, then the old
			// tiles are released, then the tile manager's editor for this annotation is cleared.
			// The flag then forces one full repaint, and OrderTemplate requests new tiles for the
			// viewer's current zoom and client size.
			AttachGroup(newDocument: true);
			FindWindow(scaleKey);
			((ProjectStream)urlInitialized.TileManager).ClearEditor(_targetAnnotation.CheckTeltanex);
			_regenerateReferenceImage = true;
			OrderTemplate(scaleKey, urlInitialized.ScaledZoom, urlInitialized.AvailableClientSize.Width, urlInitialized.AvailableClientSize.Height);
		}

		/// <summary>
		/// Base adorner key is 0; subclasses return their own key to pick a different resize
		/// adorner.
		/// </summary>
		protected virtual int AddAction()
		{
			return 0;
		}

		internal virtual OutlineHelper ProcessDevice(int dataX, int dataY, Rectangle clientRect)
		{
			// Hands the hit test at (dataX,dataY) to the resize adorner chosen by AddAction.
			return ((ContextOptions)urlInitialized.GetAnnotationResizeAdorner(AddAction())).JoinSelection(dataX, dataY, clientRect);
		}

		internal virtual OutlineProvider AllocateSelection(object sender)
		{
			// The base provides no selection handler.
			return null;
		}

		/// <summary>
		/// Picks a handler by annotation type. Square and CloudSquare share one handler, as do
		/// Polyline, Polygon and CloudPolygon.
		/// </summary>
		internal static ContextScope ReduceAction(MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation, ProcessService viewer)
		{
			// For Widget annotations, check boxes and radio buttons get ActionScope and other
			// field widgets get Activity. Non-field widgets and any unlisted type fall back to a
			// plain ContextScope. Each "as" cast yields null when the visual annotation is not of
			// the expected class.
			switch (visualAnnotation.Annotation.Type)
			{
			case PdfAnnotationType.Text:
				return new ReferenceScope(visualAnnotation as PdfVisualTextAnnotation, viewer);
			case PdfAnnotationType.FileAttachment:
				return new FileType(visualAnnotation as PdfVisualFileAttachmentAnnotation, viewer);
			case PdfAnnotationType.Circle:
				return new PageOptions(visualAnnotation as PdfVisualCircleAnnotation, viewer);
			case PdfAnnotationType.Square:
			case PdfAnnotationType.CloudSquare:
				return new AspectQueue(visualAnnotation as PdfVisualSquareAnnotation, viewer);
			case PdfAnnotationType.Link:
				return new ControlOptions(visualAnnotation as PdfVisualLinkAnnotation, viewer);
			case PdfAnnotationType.Stamp:
				return new PackageTree(visualAnnotation as PdfVisualRubberStampAnnotation, viewer);
			case PdfAnnotationType.Line:
				return new ActionList(visualAnnotation as PdfVisualLineAnnotation, viewer);
			case PdfAnnotationType.Ink:
				return new MenuItemType(visualAnnotation as PdfVisualInkAnnotation, viewer);
			case PdfAnnotationType.Polyline:
			case PdfAnnotationType.Polygon:
			case PdfAnnotationType.CloudPolygon:
				return new GroupScope(visualAnnotation as PdfVisualPolylineAnnotation, viewer);
			case PdfAnnotationType.TextMarkup:
				return new ConfigQueue(visualAnnotation as PdfVisualTextMarkupAnnotation, viewer);
			case PdfAnnotationType.FreeText:
				return new ProcessTable(visualAnnotation as PdfVisualFreeTextAnnotation, viewer);
			case PdfAnnotationType.Widget:
			{
				if (visualAnnotation is PdfVisualFieldWidget)
				{
					PdfFieldType type = ((PdfVisualFieldWidget)visualAnnotation).Widget.Field.Type;
					if (type == PdfFieldType.CheckBox || type == PdfFieldType.RadioButton)
					{
						return new ActionScope(visualAnnotation as PdfVisualCheckWidget, viewer);
					}
					return new Activity((PdfVisualFieldWidget)visualAnnotation, viewer);
				}
				return new ContextScope(visualAnnotation, viewer);
			}
			default:
				return new ContextScope(visualAnnotation, viewer);
			}
		}
	}
}
