/*
 * Presents one PDF annotation as a tiled item on a page and carries two small WPF value
 * converters. SetZoom must run first: it derives the annotation's pixel box, tile image offsets
 * and base size from its rectangle at the given scale. RequestTiles then cuts that box into a grid
 * of tiles and asks the rendering engine for them. It shows the tiles that are already available,
 * and OnTilesRendered and CompleteTiles handle the rest as they arrive, releasing old tiles once
 * none are pending. UpdateBounds writes a moved or resized view back into the annotation, and
 * Refresh invalidates the annotation's tiles and requests them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using System.Windows;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Windows.Controls;
using System.Windows.Media;
using MivaFen.Rendering;
using System.Windows.Ink;
using System.Windows.Shapes;
using System.Globalization;
namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Presents one annotation on a page. It holds the annotation and its view, and keeps the
	/// annotation's pixel box, its tile origin and its scale against the last refreshed size.
	/// Create picks the subclass that matches the annotation type.
	/// </summary>
	class AnnotationElement : TiledItem
	{
		#region Fields
		protected PageContainer page;
		protected PdfVisualAnnotation visualAnnotation;

		private double aspectRatio;

		private int baseWidth;
		private int baseHeight;

		private double scaleX;
		private double scaleY;
		
		private object allowedDirections;
		#endregion
		#region Constructors
		protected AnnotationElement(PdfVisualAnnotation visualAnnotation, PageContainer page)
		{
			this.page = page;
			this.visualAnnotation = visualAnnotation;
			this.scaleX = this.scaleY = 1.0;
			// Fixed at construction from the annotation's visual rectangle; later resizes through
			// UpdateBounds or SetZoom do not change it.
			this.aspectRatio = visualAnnotation.VisualRectangle.Width / visualAnnotation.VisualRectangle.Height;
		}
		#endregion
	
		#region Helper
		internal bool IsShown
		{
			get
			{
				// NoView hides the annotation unless ToggleNoView flips it back. For example,
				// NoView and ToggleNoView both set gives true, and Hidden is then checked last.
				// Hidden can only turn a shown result off, never a hidden one on.
				bool result = !this.visualAnnotation.Annotation.NoView;
				if (this.visualAnnotation.Annotation.ToggleNoView)
				{
					result = !result;
				}
				if (result)
				{
					result = !this.visualAnnotation.Annotation.Hidden;
				}

				return result;
			}
		}

		internal bool IsReply
		{
			get
			{
				// Only markup annotations can be replies; any other annotation type counts as a
				// non-reply, and such elements are skipped when rendered tiles are shown.
				var replyAnnotation = this.visualAnnotation as PdfVisualMarkupAnnotation;
				return replyAnnotation != null && replyAnnotation.InReplyTo != null;
			}
		}
		#endregion
		#region Properties
		internal PageContainer Page
		{
			get
			{
				return this.page;
			}
			set 
			{
				this.page = value; 
			}
		}
		internal PdfVisualAnnotation VisualAnnotation
		{
			get
			{
				return this.visualAnnotation;
			}
			set
			{
				this.visualAnnotation = value;
			}
		}
		internal double AspectRatio
		{
			get
			{
				return this.aspectRatio;
			}
		}

		internal int AbsoluteLeft
		{
			get
			{
                // left and top are relative to the page container, so the page offset is added to
                // get viewer coordinates.
                return this.left + this.page.Left;
			}
		}

		internal override PdfStandardRectangle PageBox
		{
			get
			{
				// The standard rectangle is shifted to the origin, keeping only its size: LLX 100
				// and URX 250 give a box from 0 to 150 wide.
				PdfStandardRectangle text = this.visualAnnotation.Annotation.Page.ConvertVisualRectangleToStandardRectangle(this.visualAnnotation.Annotation.VisualRectangle);
				text = new PdfStandardRectangle(0.0, 0.0, text.URX - text.LLX, text.URY - text.LLY);
				return text;
			}
		}

		internal int AbsoluteTop
		{
            get
            {
				return this.top + this.page.Top;
            }
		}

		internal override int PageRotation
		{
			get
			{
				return this.visualAnnotation.Annotation.Page.Rotation;
			}
		}

		internal object AllowedDirections
		{
			get
			{
				return this.allowedDirections;
			}
			set
			{
				this.allowedDirections = value;
			}
		}
		#endregion
		#region Methods
		internal void UpdateScale(bool resetBase)
		{
			// Scale is the current pixel size over the base size taken at the last SetZoom or
			// reset. For example, base 100 and width 150 give scaleX 1.5. These are double
			// divisions, so a zero base gives infinity or NaN rather than an exception.
			this.scaleX = (double)this.width / (double)this.baseWidth;
			this.scaleY = (double)this.height / (double)this.baseHeight;
			// Resetting makes the current size the new base, so the next call measures growth from
			// here; Refresh relies on this.
			if (resetBase)
			{
				this.baseWidth = this.width;
				this.baseHeight = this.height;
			}
		}
		
		internal virtual AnnotationView CreateView()
		{
			return new AnnotationView(this);
		}

		internal override bool IsVisible(int clipWidth, int clipHeight)
		{
			return this.Intersects(this.page.Left + this.left, this.page.Top + this.top, this.width, this.height, 0, 0, clipWidth, clipHeight);
		}

		internal override void OnTilesRendered(IEnumerable<Tile> tiles, bool isFinalPass, int layer, object source)
		{
			// Final-pass tiles are first taken off the pending set, which may release the
			// previously shown tiles.
			if (isFinalPass)
			{
				this.CompleteTiles(tiles, true, layer);
			}
			// Without a view the layer counts as 0, so only layer-0 tiles pass the check below.
			int s = this.view != null ? this.view.GetLayer() : 0;
			if (this.IsShown && !this.IsReply && s == layer)
			{
				// With a page, each tile's image is freed before PrepareTiles and ShowTiles get
				// the tiles; without a page the tiles are disposed instead of shown.
				if(this.page != null)
				{
					foreach (Tile text in tiles)
					{
						text.FreeImage();
                    }
                    this.PrepareTiles(tiles);
                    if (this.view != null)
                    {
                        this.view.ShowTiles(tiles);
                    }
                }
				else
				{
					foreach (Tile item in tiles)
					{
                        item.Dispose();
                    }
                }
			}
		}

		/// <summary>
		/// Base hook does nothing; subclasses can adjust tiles before the view shows them.
		/// </summary>
		protected virtual void PrepareTiles(IEnumerable<Tile> tiles)
		{
		}

		internal override void SetZoom(int zoom, double scale)
		{
			// Bumping the pass counter marks the tiles of the previous zoom as belonging to an
			// older pass.
			this.pass++;
            this.zoom = zoom;
            var page = this.visualAnnotation.Annotation.Page;
            var visualRect = this.visualAnnotation.Annotation.VisualRectangle;
			#region Set Tile Parameters
			// The returned box is read as left, top, right, bottom pixels at the page's user unit
			// times the scale; width and height are the differences.
			var cropOffsetsLeftTop = PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(visualRect), page.Rotation, page.UserUnit * scale, page.UserUnit * scale);
			this.width = cropOffsetsLeftTop[2] - cropOffsetsLeftTop[0];
			// The base size is reset along with the size, so UpdateScale measures from this zoom
			// and the scale below starts at 1.
			this.baseWidth = this.width;
			this.height = cropOffsetsLeftTop[3] - cropOffsetsLeftTop[1];
			this.baseHeight = this.height;
			this.imageLeft = cropOffsetsLeftTop[0];
            this.imageTop = cropOffsetsLeftTop[1];
            #endregion
            #region Set Box Parameters
            // The element's position comes from the page's pixel mapping of the rectangle's
            // top-left corner, truncated to whole pixels.
            Point leftTop = this.page.ToPixelPoint(visualRect.Left, visualRect.Top);
			this.left = (int)leftTop.X;
			this.top = (int)leftTop.Y;
			#endregion
			this.scaleX = this.scaleY = 1.0;
		}

		internal override bool Contains(int offsetX, int offsetY)
		{
			// Half-open box test: the right and bottom edges are outside. With page.Left 0, left
			// 10 and width 20, x from 10 to 29 hits and 30 misses.
			if (offsetX >= this.page.Left + this.left)
			{
				if (offsetX < this.page.Left + this.left + this.width)
				{
					if (offsetY >= this.page.Top + this.top)
					{
						return offsetY < this.page.Top + this.top + this.height;
					}
				}
			}
			return false;
		}

		internal virtual bool Intersects(Rect bounds)
		{
			// The rectangle's double coordinates are truncated to int before testing against the
			// element's box in viewer coordinates.
			return this.Intersects((int)bounds.Left, (int)bounds.Top, (int)bounds.Width, (int)bounds.Height, this.page.Left + this.left, this.page.Top + this.top, this.width, this.height);
		}
		
		internal override void RequestTiles(int layer, int zoom, int clipWidth, int clipHeight)
		{
			IPdfView showOptions = this.page.Viewer;
			var tiles = new Dictionary<long, Tile>();
			// Ceiling division gives the tile grid. For example, height 300 with a tile size of
			// 256 gives 2 rows, and the last row is 300 − 256 = 44 pixels high.
			int tilesY = (this.height + Tile.TileSize - 1) / Tile.TileSize;
			int tilesX = (this.width + Tile.TileSize - 1) / Tile.TileSize;
			for (int y = 0; y < tilesY; y++)
			{
				for (int x = 0; x < tilesX; x++)
				{
					int sizeX = x * Tile.TileSize;
					int sizeY = y * Tile.TileSize;
					int tileWidth = Math.Min(this.width - sizeX, Tile.TileSize);
					int tileHeight = Math.Min(this.height - sizeY, Tile.TileSize);
					// Only tiles overlapping the client area from 0,0 to clipWidth by clipHeight
					// are requested; offscreen tiles are never built.
					if (this.Intersects(this.page.Left + this.left + sizeX, this.page.Top + this.top + sizeY, tileWidth, tileHeight, 0, 0, clipWidth, clipHeight))
					{
						var tile = new Tile(this, layer, zoom, y, x, tileWidth, tileHeight);
						tiles.Add(tile.Key, tile);
					}
				}
			}
			if (this.view != null)
			{
				// The view prunes its tiles against the new request only when it shows the same
				// layer.
				if (this.view.GetLayer() == layer)
				{
					this.view.RemoveStaleTiles(tiles);
                    this.view.RemoveShownTiles(tiles);
				}
			}
			// Zoom percent and screen DPI turned into pixels per PDF point, times the page user
			// unit as in the tile box. For example, 150% at 96 DPI gives 1.5 × 96 / 72 = 2.0.
			double scaleX = this.visualAnnotation.Annotation.Page.UserUnit * showOptions.ScaledZoom / (double)100 * showOptions.ActiveDpi / 72;
			double scaleY = this.visualAnnotation.Annotation.Page.UserUnit * showOptions.ScaledZoom / (double)100 * showOptions.ActiveDpi / 72;
			// The engine gets the requested tiles together with the pending set and returns tiles
			// keyed by tile key.
			var resolvedTiles = ((PdfVisualDocumentRenderingEngine)showOptions.TileManager).RequestTiles(this, tiles, this.pendingTiles, layer, scaleX, scaleY);
			List<Tile> unresolvedTiles = new List<Tile>();
			foreach (KeyValuePair<long, Tile> r in resolvedTiles)
			{
				// Tiles that need no rendering can be shown at once; the rest arrive later through
				// OnTilesRendered.
				if (!r.Value.NeedsRendering)
				{
					unresolvedTiles.Add(r.Value);
				}
			}
			if (this.view != null)
			{
				this.view.ShowTiles(unresolvedTiles);
				// When every requested tile was ready, nothing is pending for this request, so the
				// old tiles can go now.
				if (unresolvedTiles.Count == tiles.Count)
				{
					this.view.ReleaseOldTiles();
				}
			}
		}

		internal override void ClearPendingTiles(int layer)
		{
			this.pendingTiles.RemoveLayer(layer);
		}

		internal override bool IsTileVisible(Tile tile, int clipWidth, int clipHeight)
		{
			return this.Intersects(tile.Left + this.left + this.page.Left, tile.Top + this.top + this.page.Top, tile.ImageWidth, tile.ImageHeight, 0, 0, clipWidth, clipHeight);
		}

		protected override void CompleteTiles(IEnumerable<Tile> tiles, bool isFinalPass, int layer)
		{
			// Once the last pending tile completes, the view drops the tiles kept from before;
			// while any are pending, the old ones stay on screen.
			if (this.pendingTiles.Count > 0)
			{
				this.pendingTiles.Remove(tiles);
            }
            if (this.pendingTiles.Count == 0 && this.view != null)
            {
                this.view.ReleaseOldTiles();
            }
        }

        internal void GeneratePlugin()
        {
        }

        internal void ViewContext()
        {
        }
		#region Mouse
		internal void Refresh(int layer)
		{
			if (layer == 0)
			{
				// Only a layer-0 refresh starts a new pass.
				this.Pass++;
			}
			// The current size becomes the base before tiles are invalidated and re-requested at
			// the viewer's current zoom and client size.
			this.UpdateScale(true);
			((PdfVisualDocumentRenderingEngine)this.viewer.TileManager).InvalidateTiles(this.visualAnnotation.SequenceNumber);
			this.RequestTiles(layer, this.viewer.ScaledZoom, (int)this.viewer.AvailableClientSize.Width, (int)this.viewer.AvailableClientSize.Height);
		}

		internal virtual void UpdateBounds(double x, double y)
		{
			// x and y are view coordinates. Both the position and the view's actual size are
			// converted to page units to form the new rectangle.
			var point = this.page.View.ToPageUnits(x, y);
            var size = this.page.View.ToPageUnits(this.view.ActualWidth, this.view.ActualHeight);
            PdfVisualRectangle rect = new PdfVisualRectangle(point.X, point.Y, size.X, size.Y);
            #region Set Render Parameters

            this.visualAnnotation.Marked = true;
			// The pixel box is taken from the view after screen DPI adjustment, so later tile
			// requests use the new position and size.
			this.left = this.viewer.AdjustSizeWithScreenDpi(x);
			this.top = this.viewer.AdjustSizeWithScreenDpi(y);
			this.width = this.viewer.AdjustSizeWithScreenDpi(this.view.ActualWidth);
            this.height = this.viewer.AdjustSizeWithScreenDpi(this.view.ActualHeight);
            #endregion
            PdfVisualRectangle vr = this.visualAnnotation.Annotation.VisualRectangle;
			// Annotations that rebuild their appearance on resize get the whole rectangle set
			// through the annotation. All others have only the raw Rect entry rewritten, in
			// standard page coordinates as LLX, LLY, URX, URY.
			if (this.visualAnnotation.Annotation.HasStandardAppearance && this.visualAnnotation.RequiresUpdatedAppearanceOnSizeChange)
			{
				this.visualAnnotation.Annotation.VisualRectangle = rect;
				return;
			}
			var pageResource = this.visualAnnotation.Annotation.Page.ConvertVisualRectangleToStandardRectangle(rect);
			this.visualAnnotation.Annotation.CosDictionary[PdfNames.Rect] = 
                new PdfCosArray(new double[4] { pageResource.LLX, pageResource.LLY, pageResource.URX, pageResource.URY });
		}

		/// <summary>
		/// Base elements report an empty mask; subclasses return their own.
		/// </summary>
		internal virtual int GetResizableMask()
		{
			return 0;
		}
		#endregion
		#region Rendering

		/// <summary>
		/// Base elements have no resize handles, so every hit test misses.
		/// </summary>
		internal virtual ResizeHandle HitTestHandle(int x, int y, Rect bounds)
		{
			return ResizeHandle.None;
		}
		#endregion
		#region Mouse
		internal virtual InteractionAssistant FindNetwork(object point) 
		{
			return null;
		}

		internal virtual SelectionAdorner CreateSelectionAdorner(int resizableMask, bool skipFirstMouseUp)
		{
			// Stays null when the viewer is not a PdfDocumentView or the handle style is none of
			// the three below.
			SelectionAdorner result = null;
			var pdfView = this.viewer as PdfDocumentView;
			if (pdfView != null)
			{
				switch (pdfView.ResizeHandleStyle)
				{
					case ResizeHandleStyle.Round:
						result = new RoundHandlesSelectionAdorner(this.view as AnnotationView, resizableMask, skipFirstMouseUp);
						break;
					case ResizeHandleStyle.Square:
						result = new SquareHandlesSelectionAdorner(this.view as AnnotationView, resizableMask, skipFirstMouseUp);
						break;
					case ResizeHandleStyle.Diamond:
						result = new DiamondHandlesSelectionAdorner(this.view as AnnotationView, resizableMask, skipFirstMouseUp);
						break;
				}
			}

			return result;
		}

		internal static AnnotationElement Create(PdfVisualAnnotation visualAnnotation, PageContainer page)
		{
			AnnotationElement modifyComparer = null;
			// Square and CloudSquare share one presenter, as do Polygon, Polyline and CloudPolygon.
			// Check boxes and radio buttons share another. Every other field type uses the general
			// widget presenter, and unknown annotation types use this base class.
			switch (visualAnnotation.Annotation.Type)
			{
				case PdfAnnotationType.Text:
					modifyComparer = new TextAnnotationElement(visualAnnotation as PdfVisualTextAnnotation, page);
					break;
				case PdfAnnotationType.FileAttachment:
					modifyComparer = new FileAttachmentAnnotationElement(visualAnnotation as PdfVisualFileAttachmentAnnotation, page);
					break;
				case PdfAnnotationType.Circle:
					modifyComparer = new CircleAnnotationElement(visualAnnotation as PdfVisualCircleAnnotation, page);
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.CloudSquare:
					modifyComparer = new SquareAnnotationElement(visualAnnotation as PdfVisualSquareAnnotation, page);
					break;
				case PdfAnnotationType.Link:
					modifyComparer = new LinkAnnotationElement(visualAnnotation as PdfVisualLinkAnnotation, page);
					break;
				case PdfAnnotationType.RubberStamp:
					modifyComparer = new RubberStampAnnotationElement(visualAnnotation as PdfVisualRubberStampAnnotation, page);
					break;
				case PdfAnnotationType.Line:
					modifyComparer = new LineAnnotationElement(visualAnnotation as PdfVisualLineAnnotation, page);
					break;
				case PdfAnnotationType.Ink:
					modifyComparer = new InkAnnotationElement(visualAnnotation as PdfVisualInkAnnotation, page);
					break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.CloudPolygon:
					modifyComparer = new PolylineAnnotationElement(visualAnnotation as PdfVisualPolylineAnnotation, page);
					break;
				case PdfAnnotationType.TextMarkup:
					modifyComparer = new TextMarkupAnnotationElement(visualAnnotation as PdfVisualTextMarkupAnnotation, page);
					break;
				case PdfAnnotationType.FreeText:
					modifyComparer = new FreeTextAnnotationElement(visualAnnotation as PdfVisualFreeTextAnnotation, page);
					break;

				case PdfAnnotationType.Widget:
					#region Widget Type
					// A widget without field data falls back to the base presenter, so the result
					// is never null.
					PdfVisualFieldWidget widgetAnnotation = visualAnnotation as PdfVisualFieldWidget;
					if (widgetAnnotation != null)
					{
						switch (widgetAnnotation.Widget.Field.Type)
						{
							case PdfFieldType.CheckBox:
							case PdfFieldType.RadioButton:
								modifyComparer = new CheckWidgetAnnotationElement(widgetAnnotation as PdfVisualCheckWidget, page);
								break;
							default:
								modifyComparer = new WidgetAnnotationElement(widgetAnnotation, page);
								break;
						}
					}
					else
					{
						modifyComparer = new AnnotationElement(visualAnnotation, page);
					}
					#endregion
					break;

				default:
					modifyComparer = new AnnotationElement(visualAnnotation, page);
					break;
			}

			return modifyComparer;
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// Converts a bool to a Visibility. The case-insensitive parameter names the result for false:
	/// "visible" maps false to Visible and true to Collapsed, and "collapsed" does the reverse. Any
	/// other string throws ArgumentException, the parameter must be a string, and ConvertBack
	/// throws, so bindings must be one-way.
	/// </summary>
	class LineSettings : System.Windows.Data.IValueConverter
	{
		public LineSettings() { }
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Visibility result;
			bool boolValue = (bool)value;
			string param = (parameter as string).ToLower();
			switch (param)
			{
				case "visible":
					result = boolValue ? Visibility.Collapsed : Visibility.Visible;
					break;
				case "collapsed":
					result = boolValue ? Visibility.Visible : Visibility.Collapsed;
					break;
				default:
					throw new ArgumentException("unknown parameter");
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Maps a dash style name to a DoubleCollection of alternating dash and gap lengths. Names
	/// match case-sensitively, and unknown or null names give an empty collection, which means a
	/// solid line. ConvertBack throws.
	/// </summary>
	class ConnectionConverter : System.Windows.Data.IValueConverter
	{
		public ConnectionConverter() { }
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double[] dashPattern = new double[0];
			string strStyle = parameter as string;
			switch (strStyle)
			{
				case "very-dashed":
					dashPattern = new double[2] { 3, 3 };
					break;
				case "diash-dot":
					dashPattern = new double[4] { 3, 1, 1, 1 };
					break;
				case "dash-dot-dot":
					dashPattern = new double[6] { 3, 1, 1, 1, 1, 1 };
					break;
				case "dot":
					dashPattern = new double[2] { 1, 1 };
					break;
				default:
					break;
			}
			return new DoubleCollection(dashPattern);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
