/*
 * Line annotations get their view behaviour here: a test of whether the line crosses a rectangle,
 * a hit test on a point, detection of the two endpoint handles, a FileOptions editor seeded with
 * both endpoints, and drawing of endpoint markers. Each part reads StartPoint, EndPoint and Line
 * from syncObjectInitialized cast to PdfVisualLineAnnotation. Each converts page coordinates to
 * screen coordinates through lastUrl, adding ReplaceDomain and InsertStream as offsets.
 */
using System;
using System.Drawing;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class StubEditor : BookmarkCollection
	{
		internal StubEditor(PdfVisualLineAnnotation annotation, ConditionHelper owner)
			: base(annotation, owner)
		{

		}

		/// <summary>
		/// An unlocked annotation reports 0xff and a locked one reports 0.
		/// </summary>
		protected override int OrderDomain()
		{
			if (!syncObjectInitialized.Annotation.Locked)
				return 0xff;
			return 0x0;
		}

		internal override bool CleanSymbol(Rectangle aRect)
		{
			PdfVisualRectangle rect = lastUrl.ViewDirectory(aRect);

			double lightLeft = rect.Left;
			double lightTop = rect.Top;
			double lightRight = rect.Left + rect.Width;
			double lightBottom = rect.Top + rect.Height;

			PdfPoint startPoint = ((PdfVisualLineAnnotation)syncObjectInitialized).StartPoint;
			PdfPoint endPoint = ((PdfVisualLineAnnotation)syncObjectInitialized).EndPoint;

			// Each of these four checks rejects a line lying wholly on one side of the rectangle;
			// an endpoint exactly on an edge counts as outside.
			if (startPoint.X <= lightLeft && endPoint.X <= lightLeft)
				return false;
			if (startPoint.Y <= lightTop && endPoint.Y <= lightTop)
				return false;
			if (startPoint.X >= lightRight && endPoint.X >= lightRight)
				return false;
			if (startPoint.Y >= lightBottom && endPoint.Y >= lightBottom)
				return false;

			// A line with an X span of at most 1e-5 passed the side checks, so it already lies
			// between left and right and spans the rectangle's Y range. It is reported as crossing
			// without slope math.
			if (Math.Abs(endPoint.X - startPoint.X) > 0.00001)
			{
				double ratio = (endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X);

				// The tolerance is half the stroke width times 1.41. A width of 4 gives 2 * 1.41 =
				// 2.82 units beyond each edge.
				double width = ((PdfVisualLineAnnotation)syncObjectInitialized).Line.Width / 2 * 1.41;

				// The line is extended and met with each of the four edges in turn, and the first
				// edge hit within the widened range returns true. For a line from (0,0) to (10,10)
				// against left 5, top 0, bottom 20, this gives yPoint = 1 * (5 - 0) + 0 = 5, which
				// is inside the range.
				double yPoint = ratio * (lightLeft - startPoint.X) + startPoint.Y;
				if (yPoint > lightTop - width && yPoint < lightBottom + width)
					return true;

				yPoint = ratio * (lightRight - startPoint.X) + startPoint.Y;
				if (yPoint > lightTop - width && yPoint < lightBottom + width)
					return true;

				double xPoint = (lightTop - startPoint.Y) / ratio + startPoint.X;
				if (xPoint > lightLeft - width && xPoint < lightRight + width)
					return true;

				xPoint = (lightBottom - startPoint.Y) / ratio + startPoint.X;
				if (xPoint > lightLeft - width && xPoint < lightRight + width)
					return true;
				return false;
			}
			else
			{
				return true;
			}
		}

		internal override bool RebuildTemplate(int x, int y)
		{
			// The base test must pass first; the code below can only narrow it to false.
			bool result = base.RebuildTemplate(x, y);
			if (result)
			{
				PdfPoint current = lastUrl.FindDatabase(x, y);

				PdfPoint firstInfo = ((PdfVisualLineAnnotation)syncObjectInitialized).StartPoint;
				PdfPoint endInfo = ((PdfVisualLineAnnotation)syncObjectInitialized).EndPoint;
				double w = ((PdfVisualLineAnnotation)syncObjectInitialized).Line.Width;
				// The swap orders the endpoints so that firstInfo.X <= endInfo.X, which the X
				// range checks below rely on.
				if (firstInfo.X > endInfo.X)
				{
					double temp = firstInfo.X;
					firstInfo.X = endInfo.X;
					endInfo.X = temp;

					temp = firstInfo.Y;
					firstInfo.Y = endInfo.Y;
					endInfo.Y = temp;
				}

				// Within one unit of horizontal or vertical, the bounding box is too thin to
				// contain a click. For those lines only the span along the line's own axis is
				// checked.
				bool horizontal = Math.Abs(firstInfo.Y - endInfo.Y) < 1;
				bool vertical = Math.Abs(firstInfo.X - endInfo.X) < 1;
				if (horizontal && current.X >= firstInfo.X && current.X <= endInfo.X ||
					vertical && current.Y >= Math.Min(firstInfo.Y, endInfo.Y) && current.Y <= Math.Max(firstInfo.Y, endInfo.Y) ||
					current.X >= firstInfo.X && current.X <= endInfo.X && current.Y >= Math.Min(firstInfo.Y, endInfo.Y) && current.Y <= Math.Max(firstInfo.Y, endInfo.Y))
				{
					if (Math.Abs(endInfo.X - firstInfo.X) > 0.00001)
					{
						double slope = (firstInfo.Y - endInfo.Y) / (firstInfo.X - endInfo.X);

						double b = firstInfo.Y - slope * firstInfo.X;

						// This is the distance from the point to the line y = slope * x + b. For
						// slope 1, b 0 and point (3,5), it is |3 - 5| / √2 ≈ 1.41, a hit when w is
						// 1, since the limit is w + 2 = 3.
						double distance = Math.Abs(slope * current.X - current.Y + b) / Math.Sqrt(slope * slope + 1);

						result = distance <= w + 2;
					}
					else
					{
						// For a near-vertical line, only the horizontal distance to its X matters.
						result = Math.Abs(current.X - firstInfo.X) <= w + 2;
					}
				}
				else
				{
					result = false;
				}
			}
			return result;
		}

		private bool IsOverHandle(int x, int y, PdfPoint point)
		{
			Point aPoint = lastUrl.GenerateView(point.X, point.Y);
			// The handle is a 12 by 12 square centred on the endpoint's screen position.
			Rectangle rect = new Rectangle(lastUrl.ReplaceDomain + aPoint.X - 6, lastUrl.InsertStream + aPoint.Y - 6, 12, 12);
			return rect.Contains(x, y);
		}

		internal override ActionSettings RebuildMenuItem(int x, int y, Rectangle bounds)
		{
			if (this.IsOverHandle(x, y, ((PdfVisualLineAnnotation)syncObjectInitialized).StartPoint) || this.IsOverHandle(x, y, ((PdfVisualLineAnnotation)syncObjectInitialized).EndPoint))
				return ActionSettings.reasonSet;
			return ActionSettings.previousFont;
		}

		internal override ResourceLayout ResolveImage(object action)
		{
			Point currentPoint = (Point)action;
			// Index 0 means the start handle; any point not over it is treated as the end handle.
			int handleIndex = !this.IsOverHandle(currentPoint.X, currentPoint.Y, ((PdfVisualLineAnnotation)syncObjectInitialized).StartPoint) ? 1 : 0;
			FileOptions handleEditor = new FileOptions(sessionSet, this);

			PdfPoint firstPoint = ((PdfVisualLineAnnotation)syncObjectInitialized).StartPoint;
			PdfPoint lastPoint = ((PdfVisualLineAnnotation)syncObjectInitialized).EndPoint;

			// ProcessCondition gives fractional positions; the offsets put them in the same frame
			// as the handle squares.
			PointF firstPointCurrent = lastUrl.ProcessCondition(firstPoint.X, firstPoint.Y);
			firstPointCurrent.X += lastUrl.ReplaceDomain;
			firstPointCurrent.Y += lastUrl.InsertStream;
			PointF lastPointCurrent = lastUrl.ProcessCondition(lastPoint.X, lastPoint.Y);
			lastPointCurrent.X += lastUrl.ReplaceDomain;
			lastPointCurrent.Y += lastUrl.InsertStream;

			handleEditor.ToggleDialog(new object[] { handleIndex, new PointF[] { firstPointCurrent, lastPointCurrent } });
			return handleEditor;
		}

		protected override void JoinEditor(Graphics graphics, bool hidden)
		{
			ClientSettings factory = this.sessionSet.ExtractServer(0);

			// Markers are drawn only when hidden is true. The brush is set on ClearAction for both
			// calls and cleared before the using block disposes it.
			if (hidden)
			{
				using (SolidBrush brush = factory.ClearClient(this.sessionSet.AnnotationSelectionRectangleAppearance))
				{
					sessionSet.AnnotationSelectionRectangleAppearance.ClearAction = brush;
					PdfPoint start = ((PdfVisualLineAnnotation)this.syncObjectInitialized).StartPoint;
					Point startPoint = lastUrl.GenerateView(start.X, start.Y);
					factory.BatchBuildAssembly(graphics, lastUrl.ReplaceDomain + startPoint.X, lastUrl.InsertStream + startPoint.Y, this.sessionSet.AnnotationSelectionRectangleAppearance);

					PdfPoint end = ((PdfVisualLineAnnotation)this.syncObjectInitialized).EndPoint;
					Point endPoint = lastUrl.GenerateView(end.X, end.Y);
					factory.BatchBuildAssembly(graphics, lastUrl.ReplaceDomain + endPoint.X, lastUrl.InsertStream + endPoint.Y, this.sessionSet.AnnotationSelectionRectangleAppearance);
					sessionSet.AnnotationSelectionRectangleAppearance.ClearAction = null;
				}
			}
		}
	}
}
