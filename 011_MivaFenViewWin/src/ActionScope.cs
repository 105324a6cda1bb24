/*
 * Lets the user drag a rectangle with the left mouse button and turns it into a rubber stamp
 * annotation. AddCondition starts the drag: it records the start point and keeps the event info in
 * uriCount. Each FormatDeployment call then repaints a rubber-band preview through Redraw and
 * QuoteDeployment. HideStream ends the drag with a last repaint and no preview. It then converts
 * the final rectangle through the stored uriCount and hands a PdfRubberStampAnnotation to
 * CloneBookmark. _isActive ties these steps together, so moves and releases without a prior left
 * press do nothing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using MivaFen.Annotations;
using MivaFen.Actions;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Represents the pdf document visual editing scope for specific pane.
	/// </summary>
	internal class ActionScope : AddinStack
	{
		#region fields

		/// <summary>
		/// Set by a left press in AddCondition and cleared at the start of HideStream; while false,
		/// FormatDeployment, HideStream and QuoteDeployment do nothing.
		/// </summary>
		private bool _isActive;
		private Point _start;
		private Point _currentLocation;
		/// <summary>
		/// Area painted by the previous Redraw; the next Redraw unions it with the new rectangle so
		/// one repaint erases the old preview and draws the new one.
		/// </summary>
		private Rectangle _drawingRect;
		private PathVisualAppearance _activeComponent;

		#endregion
		#region constructors

		internal ActionScope(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView)
		{
			_drawingRect = new Rectangle();
			_activeComponent = pdfDocumentView.DefaultRubberStampAnnotationAppearance;
		}

		#endregion
		#region methods

		/// <summary>
		/// Gives true for any non-left button, and for the left button only when the pointer is
		/// still at the press point (no drag yet).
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
					// HideStream converts the final rectangle with this stored value, not with the
					// event info it receives itself.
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
			_isActive = false;

			if (idCache.RestrictAnnotationsToVisiblePageArea)
			{
				point = FormatEditor(point);
			}
			// Passing false skips the preview overlay, so this repaint removes the rubber band
			// before the annotation is added.
			Redraw(uriCount, point, false);

			PdfRubberStampAnnotation stampAnnotation = new PdfRubberStampAnnotation();
			// Redraw has just reset _drawingRect to the normalized start-to-release rectangle, so
			// this is the dragged area in view coordinates.
			stampAnnotation.VisualRectangle = uriCount.QuoteConfig(_drawingRect);
			stampAnnotation.StampName = stampAnnotation.StampName;

			SolidBrush brush = _activeComponent.Fill;
			if (brush != null)
			{
				// Maps the fill alpha 0–255 onto 0–1; for example, A = 128 gives an opacity of
				// about 0.502.
				stampAnnotation.Opacity = brush.Color.A / 255d;
			}

			CloneBookmark(stampAnnotation);
		}

		/// <summary>
		/// Redraws _drawingRect on the document view and the annotation designer.
		/// </summary>
		///	<param name="firstPoint">The first point.</param>
		/// <param name="secondPoint">The second point.</param>
		/// <param name="useAnnotationAppearance">They true to update the designer by using _activeComponent otherwise false.</param>
		private void Redraw(PartitionSerializer firstPoint, Point secondPoint, bool useAnnotationAppearance)
		{
			_currentLocation = secondPoint;

			int x, y, width, height;
			x = _start.X;
			// Normalizes the drag so width and height are never negative; start (50,40) and
			// pointer (20,60) give x = 20, width 30, y = 40, height 20.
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
			// An empty rectangle means nothing has been painted yet, so the current rectangle is
			// used alone.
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
			if (_activeComponent.Outline != null)
			{
				// Extra margin so a thick outline and its antialiasing are not clipped; a 1-pixel
				// pen gives (int)6.5 = 6 pixels on each side.
				outlineWidth = (int)(_activeComponent.Outline.Width + 5.5);
			}

			// Math.Max(1, …) keeps the bitmap at least 1×1 when the rectangle is empty and there
			// is no outline.
			using (Bitmap bitmap = new Bitmap(Math.Max(1, _drawingRect.Width + 2 * outlineWidth), Math.Max(1, _drawingRect.Height + 2 * outlineWidth), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bitmap))
				{
					// Shifts drawing so that the padded region's top-left corner in view
					// coordinates lands at bitmap pixel (0,0).
					gr.TranslateTransform(-_drawingRect.X + outlineWidth, -_drawingRect.Y + outlineWidth);
					idCache.ExtractNetwork(gr, new Rectangle(_drawingRect.X - outlineWidth, _drawingRect.Y - outlineWidth, _drawingRect.Width + 2 * outlineWidth, _drawingRect.Height + 2 * outlineWidth), false, null);

					if (useAnnotationAppearance)
					{
						QuoteDeployment(gr);
					}
				}

				using (System.Drawing.Graphics gr = idCache.CreateGraphics())
				{
					// Copies the composed bitmap back at the same padded offset, so the view is
					// updated in one blit.
					gr.DrawImageUnscaled(bitmap, _drawingRect.X - outlineWidth, _drawingRect.Y - outlineWidth);
				}
			}

			// Keeps only the current rectangle, so the next union covers just this preview and not
			// every earlier one.
			_drawingRect.X = x;
			_drawingRect.Y = y;
			_drawingRect.Width = width;
			_drawingRect.Height = height;
		}

		/// <summary>
		/// Paints the preview only during a drag. It recomputes the normalized rectangle from
		/// _start and _currentLocation and passes it, with the stamp appearance, to the first
		/// resize adorner.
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

				((MemoryOptions)idCache.GetAnnotationResizeAdorner(0)).DisableEditor(g, new Rectangle(x, y, width, height), _activeComponent);
			}
		}

		#endregion
	}
}
