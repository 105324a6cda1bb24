/*
 * Lets the user drag a rectangle with the left mouse button and turns it into a link annotation
 * with a URI action. A left press in AddCondition records the start and keeps the event info in
 * uriCount. Pointer moves repaint a rubber-band preview through Redraw and QuoteDeployment.
 * HideStream finalizes the rectangle, converts it with the stored uriCount, copies the default
 * link outline pen into the annotation border and passes the annotation to CloneBookmark.
 * _isActive is set only by a left press and cleared on release, and it gates all drag handling.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using MivaFen.Annotations;
using MivaFen.Actions;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Represents the pdf document visual editing scope for specific pane.
	/// </summary>
	internal class DockingPaneScope : AddinStack
	{
		#region fields

		/// <summary>
		/// True from the left press until HideStream runs; moves, releases and preview painting are
		/// ignored while it is false.
		/// </summary>
		private bool _isActive;
		private Point _start;
		private Point _currentLocation;
		/// <summary>
		/// Rectangle painted by the last Redraw; it is merged with the new one so the repaint
		/// clears the previous preview.
		/// </summary>
		private Rectangle _drawingRect;
		private PathVisualAppearance _transformActiveComponent;

		#endregion
		#region constructors

		internal DockingPaneScope(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView)
		{
			_drawingRect = new Rectangle();
			_transformActiveComponent = pdfDocumentView.DefaultLinkAnnotationAppearance;
		}

		#endregion
		#region methods

		/// <summary>
		/// True for any non-left button, or for the left button when the pointer has not moved from
		/// the press point.
		/// </summary>
		internal override bool SortSymbol(System.Drawing.Point point, System.Windows.Forms.MouseButtons mouseButtons)
		{
			if (mouseButtons == MouseButtons.Left)
			{
				return ((_currentLocation.X == _start.X) && (_currentLocation.Y == _start.Y));
			}

			return true;
		}

		internal override void AddCondition(PartitionSerializer mouseEventInfo, Point point, MouseButtons mouseButtons)
		{
			if (mouseButtons == MouseButtons.Left)
			{
				if (mouseEventInfo != null)
				{
					_isActive = true;
					_currentLocation = point;
					_start = point;
					// Later conversion in HideStream uses this stored event info, so it must be
					// set by the press before a release.
					uriCount = mouseEventInfo;
				}
			}
		}

		internal override void FormatDeployment(PartitionSerializer mouseEventInfo, System.Drawing.Point point, System.Windows.Forms.MouseButtons mouseButtons)
		{
			if (_isActive)
			{
				if (idCache.RestrictAnnotationsToVisiblePageArea)
				{
					point = FormatEditor(point);
				}

				Redraw(mouseEventInfo, point, true);
			}
		}

		internal override void HideStream(PartitionSerializer mouseEventInfo, System.Drawing.Point point, System.Windows.Forms.MouseButtons mouseButtons)
		{
			if (!_isActive)
			{
				return;
			}
			// Cleared before Redraw, so QuoteDeployment paints no preview during the final
			// repaint.
			_isActive = false;

			if (idCache.RestrictAnnotationsToVisiblePageArea)
			{
				point = FormatEditor(point);
			}
			Redraw(uriCount, point, false);

			PdfLinkAnnotation linkAnnotation = new PdfLinkAnnotation();
			// After Redraw, _drawingRect is exactly the normalized press-to-release rectangle in
			// view coordinates.
			linkAnnotation.VisualRectangle = uriCount.QuoteConfig(_drawingRect);
			PdfUriAction pdfUriAction = new PdfUriAction(TeltanexContext.HideConnection(4253));
			linkAnnotation.Action = pdfUriAction;

			Pen pen = _transformActiveComponent.Outline;
			if (pen != null)
			{
				linkAnnotation.Border = new PdfAnnotationBorder();
				linkAnnotation.Border.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
				// The border takes the pen color and width; the pen alpha is not copied to the
				// link.
				linkAnnotation.Border.Width = pen.Width;

				// Any non-solid pen dash style becomes a dashed border;
				// PathVisualAppearance.RemoveFunction supplies the pattern.
				if (pen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
				{
					linkAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
				}

				linkAnnotation.Border.DashPattern = PathVisualAppearance.RemoveFunction(pen);
			}

			CloneBookmark(linkAnnotation);
		}

		/// <summary>
		/// Redraws _drawingRect on the document view and the annotation designer.
		/// </summary>
		///	<param name="firstPoint">The first point.</param>
		/// <param name="secondPoint">The second point.</param>
		/// <param name="useAnnotationAppearance">They true to update the designer by using _transformActiveComponent otherwise false.</param>
		private void Redraw(PartitionSerializer firstPoint, Point secondPoint, bool useAnnotationAppearance)
		{
			_currentLocation = secondPoint;

			int x, y, width, height;
			x = _start.X;
			// Normalizes direction; dragging from (100,100) to (60,130) gives x = 60, width 40, y
			// = 100, height 30.
			width = (_currentLocation.X - _start.X);
			if (width < 0)
			{
				x = _currentLocation.X;
				width = -width;
			}

			y = _start.Y;
			height = (_currentLocation.Y - _start.Y);
			if (height < 0)
			{
				y = _currentLocation.Y;
				height = -height;
			}

			Rectangle currentRect = new Rectangle(x, y, width, height);
			// Union only when the new rectangle is not already inside the old one; an empty
			// rectangle means this is the first repaint.
			if (!_drawingRect.IsEmpty)
			{
				if (!_drawingRect.Contains(currentRect))
				{
					_drawingRect = Rectangle.Union(_drawingRect, currentRect);
				}
			}
			else
			{
				_drawingRect = currentRect;
			}

			//refresh pdfdocumentview.
			int outlineWidth = 0;
			if (_transformActiveComponent.Outline != null)
			{
				// Padding around the rectangle so a wide outline is repainted too; a 2-pixel pen
				// gives (int)7.5 = 7 pixels.
				outlineWidth = (int)(_transformActiveComponent.Outline.Width + 5.5);
			}

			// The 1-pixel minimum avoids a zero-sized bitmap for an unmoved press with no outline.
			using (Bitmap bitmap = new Bitmap(Math.Max(1, _drawingRect.Width + 2 * outlineWidth), Math.Max(1, _drawingRect.Height + 2 * outlineWidth), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bitmap))
				{
					// Translation maps view coordinates into the padded bitmap, which starts
					// outlineWidth pixels to the left of and above the rectangle.
					gr.TranslateTransform(-_drawingRect.X + outlineWidth, -_drawingRect.Y + outlineWidth);
					idCache.ExtractNetwork(gr, new Rectangle(_drawingRect.X - outlineWidth, _drawingRect.Y - outlineWidth, _drawingRect.Width + 2 * outlineWidth, _drawingRect.Height + 2 * outlineWidth), false, null);
					if (useAnnotationAppearance)
					{
						QuoteDeployment(gr);
					}
				}

				using (System.Drawing.Graphics gr = idCache.CreateGraphics())
				{
					// One blit at the padded origin replaces the whole affected region on screen.
					gr.DrawImageUnscaled(bitmap, _drawingRect.X - outlineWidth, _drawingRect.Y - outlineWidth);
				}
			}

			// Narrows the stored rectangle back to the current drag, so later unions stay small.
			_drawingRect.X = x;
			_drawingRect.Y = y;
			_drawingRect.Width = width;
			_drawingRect.Height = height;
		}

		/// <summary>
		/// Paints the link preview only while dragging, from the normalized _start/_currentLocation
		/// rectangle, using the first resize adorner and the link appearance.
		/// </summary>
		internal override void QuoteDeployment(System.Drawing.Graphics g)
		{
			if (_isActive)
			{
				//refresh designer.
				int x, y, width, height;
				x = _start.X;
				width = (_currentLocation.X - _start.X);
				if (width < 0)
				{
					x = _currentLocation.X;
					width = -width;
				}

				y = _start.Y;
				height = (_currentLocation.Y - _start.Y);
				if (height < 0)
				{
					y = _currentLocation.Y;
					height = -height;
				}

				((MemoryOptions)idCache.GetAnnotationResizeAdorner(0)).DisableEditor(g, new Rectangle(x, y, width, height), _transformActiveComponent);
			}
		}

		#endregion
	}
}
