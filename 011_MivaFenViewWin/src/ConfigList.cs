/*
 * Lets the user drag out a rectangle on a page and turns it into a square or cloud-square
 * annotation. A left-button press (Delete) starts the drag and records the page. Each move
 * (RemoveSymbol) updates the end point and repaints the affected area with a shape preview. On
 * release (UnregisterClient), the area is repainted without the preview, the rectangle is
 * converted to page space, and the annotation is built from the default appearance chosen in the
 * constructor before going to AllocateNode. When the view restricts annotations to the visible
 * page area, points are first clamped to the page.
 */
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win;

internal class ConfigList : WindowLayout
{
	private bool isCloud;

	private bool isDragging;

	private Point startPoint;

	private Point endPoint;

	/// <summary>
	/// Holds the rectangle of the previous drag step in view coordinates. After the release it is
	/// the rectangle that becomes the annotation.
	/// </summary>
	private Rectangle lastRectangle = default(Rectangle);

	private PathVisualAppearance appearance;

	internal ConfigList(PdfDocumentView view, bool cloud)
		: base(view)
	{
		appearance = ((!cloud) ? view.DefaultSquareAnnotationAppearance : view.DefaultCloudSquareAnnotationAppearance);
		isCloud = cloud;
	}

	/// <summary>
	/// For the left button it returns true only while the start and end points are equal, meaning
	/// the drag has not moved. Any other button returns true.
	/// </summary>
	internal override bool CloneOutline(Point point, MouseButtons buttons)
	{
		if (buttons == MouseButtons.Left)
		{
			if (startPoint.X == endPoint.X)
			{
				return startPoint.Y == endPoint.Y;
			}
			return false;
		}
		return true;
	}

	internal override void Delete(PathTable page, Point point, MouseButtons buttons)
	{
		if (buttons == MouseButtons.Left && page != null)
		{
			// Start and end both begin at the press point, so the rectangle has zero size until
			// the first move.
			isDragging = true;
			startPoint = point;
			endPoint = point;
			pathPosition = page;
		}
	}

	internal override void RemoveSymbol(PathTable page, Point point, MouseButtons buttons)
	{
		if (isDragging)
		{
			if (syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
			{
				point = CopyActivity(point);
			}
			UpdateRectangle(page, point, drawShape: true);
		}
	}

	internal override void UnregisterClient(PathTable page, Point point, MouseButtons buttons)
	{
		if (!isDragging)
		{
			return;
		}
		// Clearing isDragging first ends the preview. ReplaceDockingPane now draws nothing, and
		// the final update repaints the area without the shape.
		isDragging = false;
		if (syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
		{
			point = CopyActivity(point);
		}
		// The annotation lands on pathPosition, the page where the press happened, not on the page
		// under the release point.
		UpdateRectangle(pathPosition, point, drawShape: false);
		// A cloud square is created as PdfCloudSquareAnnotation and then handled as the base
		// square type for the shared setup.
		PdfSquareAnnotation pdfSquareAnnotation = ((!isCloud) ? new PdfSquareAnnotation() : ((PdfSquareAnnotation)new PdfCloudSquareAnnotation()));
		((PdfAnnotation)pdfSquareAnnotation).VisualRectangle = pathPosition.NavigatePath(lastRectangle);
		SolidBrush fill = appearance.Fill;
		if (fill != null)
		{
			pdfSquareAnnotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
			// The fill alpha sets Opacity only when the fill is not opaque. For example, alpha 128
			// gives 128 / 255 ≈ 0.502.
			if (fill.Color.A < byte.MaxValue)
			{
				((PdfMarkupAnnotation)pdfSquareAnnotation).Opacity = (double)(int)fill.Color.A / 255.0;
			}
		}
		Pen outline = appearance.Outline;
		if (outline != null)
		{
			// When an outline exists, its alpha sets Opacity unconditionally, replacing any value
			// taken from the fill.
			pdfSquareAnnotation.Border = new PdfAnnotationBorder();
			pdfSquareAnnotation.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
			pdfSquareAnnotation.Border.Width = outline.Width;
			// Any dash style other than solid maps to the Dashed border style.
			if (outline.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
			{
				pdfSquareAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
			}
			pdfSquareAnnotation.Border.DashPattern = PathVisualAppearance.EditResource(outline);
			((PdfMarkupAnnotation)pdfSquareAnnotation).Opacity = (double)(int)outline.Color.A / 255.0;
		}
		AllocateNode(pdfSquareAnnotation);
	}

	/// <summary>
	/// Normalises start and end into a rectangle with non-negative size. For example, start (50,
	/// 40) and end (20, 60) give left 20, top 40, width 30 and height 20. It then renders the view
	/// into an offscreen bitmap covering lastRectangle plus a margin, optionally adds the preview,
	/// and copies the bitmap to the view in one draw.
	/// </summary>
	private void UpdateRectangle(PathTable page, Point point, bool drawShape)
	{
		endPoint = point;
		int left = startPoint.X;
		int width = endPoint.X - startPoint.X;
		if (width < 0)
		{
			left = endPoint.X;
			width = -width;
		}
		int top = startPoint.Y;
		int height = endPoint.Y - startPoint.Y;
		if (height < 0)
		{
			top = endPoint.Y;
			height = -height;
		}
		Rectangle rect = new Rectangle(left, top, width, height);
		// Growing the previous rectangle to cover the new one lets the repaint erase the old
		// outline when the drag shrinks. On the first move lastRectangle is still empty, so the
		// new rectangle is taken as it is.
		if (lastRectangle.IsEmpty)
		{
			lastRectangle = rect;
		}
		else if (!lastRectangle.Contains(rect))
		{
			lastRectangle = Rectangle.Union(lastRectangle, rect);
		}
		int margin = 0;
		if (appearance.Outline != null)
		{
			// The margin is the outline width plus 5.5, truncated, so a width of 2 leaves 7 pixels
			// on each side to cover the stroke.
			margin = (int)(appearance.Outline.Width + 5.5);
		}
		// Math.Max keeps the bitmap at least 1x1 when the rectangle has zero size and there is no
		// margin.
		using (Bitmap bitmap = new Bitmap(System.Math.Max(1, lastRectangle.Width + 2 * margin), System.Math.Max(1, lastRectangle.Height + 2 * margin), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
		{
			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
			{
				// This translation maps view coordinates onto the bitmap, so the corner of the
				// area at (X - margin, Y - margin) lands at the bitmap origin.
				graphics.TranslateTransform(-lastRectangle.X + margin, -lastRectangle.Y + margin);
				syncObjectInstance.QuoteIcon(graphics, new Rectangle(lastRectangle.X - margin, lastRectangle.Y - margin, lastRectangle.Width + 2 * margin, lastRectangle.Height + 2 * margin), extractElement: false, null);
				if (drawShape)
				{
					ReplaceDockingPane(graphics);
				}
			}
			using (System.Drawing.Graphics graphics2 = syncObjectInstance.CreateGraphics())
			{
				graphics2.DrawImageUnscaled(bitmap, lastRectangle.X - margin, lastRectangle.Y - margin);
			}
		}
		// Narrowing lastRectangle to the current rectangle means the next step unions only from
		// here.
		lastRectangle.X = left;
		lastRectangle.Y = top;
		lastRectangle.Width = width;
		lastRectangle.Height = height;
	}

	/// <summary>
	/// Draws the preview only while dragging. It uses the same normalisation as UpdateRectangle and
	/// passes the appearance to the adorner at index 0, cast to FileProvider.
	/// </summary>
	internal override void ReplaceDockingPane(System.Drawing.Graphics graphics)
	{
		if (isDragging)
		{
			int left = startPoint.X;
			int width = endPoint.X - startPoint.X;
			if (width < 0)
			{
				left = endPoint.X;
				width = -width;
			}
			int top = startPoint.Y;
			int height = endPoint.Y - startPoint.Y;
			if (height < 0)
			{
				top = endPoint.Y;
				height = -height;
			}
			((FileProvider)syncObjectInstance.GetAnnotationResizeAdorner(0)).UncheckImage(graphics, new Rectangle(left, top, width, height), appearance);
		}
	}
}
