/*
 * Turns drawing calls into commands appended to one COS content stream owned by a page or other
 * content-stream container. It covers shapes, clouds, images, stencil masks, plain and formatted
 * text, shading, clipping, transforms, barcodes, form objects and marked content. Most shape
 * methods follow one pattern: publish the pen and brush against the graphics state on top of the
 * stack, write the geometry through FileManager, then pick a painting call by which of pen and
 * brush is present. The state stack, the marked-content counter and two scratch byte buffers are
 * shared across calls. ResolveServer empties the stream and resets the stack, while
 * CompressAndClose sets the FlateDecode filter and swaps in a new stream, so it belongs after
 * drawing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Svg;
using MivaFen.Annotations;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	///	A class to work with content stream containers.
	///	Provides methods to draw text, shapes and images.
	/// </summary>
	public class PdfGraphics
	{
		#region private parts

		/// <summary>
		/// One circle of a cloud border. X and Y hold its centre, and DrawCloud later fills
		/// StartAngle and SweepAngle, in degrees, so that its arc runs between the points where it
		/// meets its two neighbours.
		/// </summary>
		private class CloudCircle
		{
			public CloudCircle(double x, double y)
			{
				this.X = x;
				this.Y = y;
			}

			public double X;
			public double Y;
			/// <summary>
			/// During DrawCloud this first holds the end angle, less the extension, and a later
			/// pass turns it into the real sweep.
			/// </summary>
			public double SweepAngle;
			public double StartAngle;
		}

		#endregion

		#region internal parts

		/// <summary>
		/// Internal access to the 1024-byte text scratch buffer that the text drawing calls pass to
		/// the line and block writers.
		/// </summary>
		internal byte[] EditAspect { get { return textBuffer; } }
		/// <summary>
		/// Internal access to the 128-byte scratch buffer that goes alongside the text buffer in
		/// every text write.
		/// </summary>
		internal byte[] DeleteAddin { get { return charBuffer; } }

		/// <summary>
		/// Exposes the next marked-content identifier, so other code can read or carry the count
		/// across graphics objects; BeginStructureElement hands out this value and then increments
		/// it.
		/// </summary>
		internal int BuildPage 
		{ 
			get { return mcidCount; } 
			set { mcidCount = value; } 
		}

		/// <summary>
		/// The container whose resources receive fonts, images, shadings and extended states, and
		/// which maps marked-content ids to structure elements.
		/// </summary>
		internal PdfContentStreamContainer SplitBookmark { get { return graphicsContainer; } }

		/// <summary>
		/// The stream every drawing call writes into; CompressAndClose replaces its InternalStream,
		/// and ResolveServer empties it.
		/// </summary>
		internal PdfCosStream ReplaceFile 
		{
			get { return cosContentStream; } 
			set { cosContentStream = value; }
		}

		/// <summary>
		/// The current graphics state is always the top of the stack, and RestoreGraphicsState
		/// refuses to pop the last entry, so Peek here has a value after construction.
		/// </summary>
		internal PdfGraphicsState BatchBuildTreeNode { get { return graphicsState.Peek(); } }

		/// <summary>
		/// Makes the graphics object reusable: it drops any filter set by CompressAndClose, empties
		/// or recreates the raw stream, and resets the state stack to one fresh state. mcidCount is
		/// left as it was.
		/// </summary>
		internal virtual void ResolveServer()
		{
			// Clearing the filter entry matters because the stream's bytes are about to be
			// rewritten uncompressed.
			cosContentStream[PdfNames.Filter] = null;

			// An existing stream is truncated in place rather than replaced, so other holders of
			// that stream object see it empty.
			if (cosContentStream.InternalStream != null)
			{
				cosContentStream.InternalStream.SetLength(0);
			}
			else
			{
				cosContentStream.InternalStream = new PdfBlockStream();
			}

			// Clearing and pushing one new state restores the invariant that the stack is never
			// empty.
			graphicsState.Clear();
			graphicsState.Push(new PdfGraphicsState());
		}

		/// <summary>
		/// Binds the graphics object to its container and starts with an empty, uncompressed block
		/// stream and a single state on the stack.
		/// </summary>
		internal PdfGraphics(PdfContentStreamContainer container)
		{
			graphicsContainer = container;
			graphicsState = new Stack<PdfGraphicsState>();

			// The first state gets the dash phase, line cap and line join set to the literal
			// values below and a null dash pattern, instead of the values a plain PdfGraphicsState
			// starts with. ResolveServer later replaces this state with a plain one.
			PdfGraphicsState state = new PdfGraphicsState();
			state.DashPhase = 99999999.0;
			state.DashPattern = null;
			state.LineCap = (PdfLineCap)99999;
			state.LineJoin = (PdfLineJoin)99999;

			// Marked-content ids start at zero for each new graphics object unless BuildPage is
			// set afterwards.
			mcidCount = 0;
			graphicsState.Push(state);

			cosContentStream = new PdfCosStream();
			cosContentStream.InternalStream = new PdfBlockStream();
			// FormatPlugin is set on the new stream before any content is written.
			cosContentStream.FormatPlugin = true;

			// Scratch buffers are allocated once here and reused by every text call instead of
			// being created per string.
			this.textBuffer = new byte[1024];
			this.charBuffer = new byte[128];
		}
		#endregion

		#region public methods

		/// <summary>
		/// Strokes a single segment. A null pen writes nothing at all, not even the state change.
		/// </summary>
		public void DrawLine(PdfPen pen, double x1, double y1, double x2, double y2)
		{
			if (pen != null)
			{
				// The pen is published against the current state before the segment, so the stroke
				// picks up its width and colour.
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);

				// ExtractDockingPane writes the segment geometry, and ReplaceStub then paints it;
				// this same stroke-only call ends every pen-only branch in the class.
				FileManager.ExtractDockingPane(cosContentStream.InternalStream, x1, y1, x2, y2);
				FileManager.ReplaceStub(cosContentStream.InternalStream);
			}
		}

		/// <summary>
		/// Convenience overload that unpacks the two points into the coordinate overload.
		/// </summary>
		public void DrawLine(PdfPen pen, PdfPoint pt1, PdfPoint pt2)
		{
			DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
		}

		/// <summary>
		/// The pen-only and brush-only overloads all pass null for the missing tool and zero
		/// rotation to the seven-argument version.
		/// </summary>
		public void DrawRectangle(PdfPen pen, double x, double y, double width, double height)
		{
			DrawRectangle(pen, null, x, y, width, height, 0);
		}

		public void DrawRectangle(PdfPen pen, double x, double y, double width, double height, double rotation)
		{
			DrawRectangle(pen, null, x, y, width, height, rotation);
		}

		public void DrawRectangle(PdfBrush brush, double x, double y, double width, double height)
		{
			DrawRectangle(null, brush, x, y, width, height, 0);
		}

		public void DrawRectangle(PdfBrush brush, double x, double y, double width, double height, double rotation)
		{
			DrawRectangle(null, brush, x, y, width, height, rotation);
		}

		public void DrawRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height)
		{
			DrawRectangle(pen, brush, x, y, width, height, 0);
		}

		/// <summary>
		/// Writes a rectangle, optionally rotated, and paints it according to which tools are
		/// given. With both null, nothing is written.
		/// </summary>
		public void DrawRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double rotation)
		{
			if (pen != null || brush != null)
			{
				// PublishLine runs for both the pen and the brush even when one of them is null.
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, brush, graphicsContainer);

				// DeployEmulator writes the rectangle path from corner, size and rotation;
				// DrawParagraphBackgrounds and DrawBlockBackgrounds reuse it with zero rotation.
				FileManager.DeployEmulator(cosContentStream.InternalStream, x, y, width, height, rotation);

				// The painting call is chosen by the tools: EnableForm when both are present,
				// ReplaceStub for pen alone, DetachActivator for brush alone. DrawPath shows that
				// EnableForm and DetachActivator are the non-zero winding variants.
				if (pen != null && brush != null)
				{
					FileManager.EnableForm(cosContentStream.InternalStream);
				}
				else if (pen != null)
				{
					FileManager.ReplaceStub(cosContentStream.InternalStream);
				}
				else
				{
					FileManager.DetachActivator(cosContentStream.InternalStream);
				}
			}
		}

		public void DrawRoundRectangle(PdfPen pen, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
		{
			DrawRoundRectangle(pen, null, x, y, width, height, ellipseWidth, ellipseHeight, 0);
		}

		public void DrawRoundRectangle(PdfPen pen, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
		{
			DrawRoundRectangle(pen, null, x, y, width, height, ellipseWidth, ellipseHeight, rotation);
		}

		public void DrawRoundRectangle(PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
		{
			DrawRoundRectangle(null, brush, x, y, width, height, ellipseWidth, ellipseHeight, 0);
		}

		public void DrawRoundRectangle(PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
		{
			DrawRoundRectangle(null, brush, x, y, width, height, ellipseWidth, ellipseHeight, rotation);
		}

		public void DrawRoundRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
		{
			DrawRoundRectangle(pen, brush, x, y, width, height, ellipseWidth, ellipseHeight, 0);
		}

		/// <summary>
		/// Same flow as DrawRectangle, but the path gets corners shaped by ellipseWidth and
		/// ellipseHeight through Deploy.
		/// </summary>
		public void DrawRoundRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
		{
			if (pen != null || brush != null)
			{
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, brush, graphicsContainer);

                FileManager.Deploy(cosContentStream.InternalStream, x, y, width, height, ellipseWidth, ellipseHeight, rotation);

				if (pen != null && brush != null)
				{
                    FileManager.EnableForm(cosContentStream.InternalStream);
				}
				else if (pen != null)
				{
					FileManager.ReplaceStub(cosContentStream.InternalStream);
				}
				else
				{
                    FileManager.DetachActivator(cosContentStream.InternalStream);
				}
			}
		}

		/// <summary>
		/// The path overloads funnel into the five-argument version; omitting the fill mode means
		/// NonZeroWinding.
		/// </summary>
		public void DrawPath(PdfPen pen, PdfPath path)
		{
			DrawPath(pen, null, path);
		}

		public void DrawPath(PdfBrush brush, PdfPath path)
		{
			DrawPath(null, brush, path);
		}

		public void DrawPath(PdfBrush brush, PdfPath path, PdfFillMode fillMode)
		{
			DrawPath(null, brush, path, fillMode);
		}

		public void DrawPath(PdfPen pen, PdfBrush brush, PdfPath path)
		{
			DrawPath(pen, brush, path, PdfFillMode.NonZeroWinding);
		}

		/// <summary>
		/// Paints an existing PdfPath. The path is checked before the pen and brush, so a null path
		/// throws even when nothing would be drawn.
		/// </summary>
		public void DrawPath(PdfPen pen, PdfBrush brush, PdfPath path, PdfFillMode fillMode)
		{
			if (path == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(74456), SelectionResolver.NavigateProcess(74465));
			}

			if (pen != null || brush != null)
			{
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, brush, graphicsContainer);

				// The path writes its own construction commands straight into this stream, so the
				// painting call that follows applies to exactly that geometry.
				path.BatchBuildTreeNode.WriteTo(cosContentStream.InternalStream);

				// With both tools, the fill mode picks EnableForm for non-zero winding and
				// ProcessNetwork for the other rule.
				if (pen != null && brush != null)
				{
					if (fillMode == PdfFillMode.NonZeroWinding)
					{
						FileManager.EnableForm(cosContentStream.InternalStream);
					}
					else
					{
						FileManager.ProcessNetwork(cosContentStream.InternalStream);
					}
				}
				else if (pen != null)
				{
					FileManager.ReplaceStub(cosContentStream.InternalStream);
				}
				else
				{
					// Brush-only painting likewise splits into DetachActivator for non-zero
					// winding and AttachIcon otherwise; a pen-only path ignores the fill mode.
					if (fillMode == PdfFillMode.NonZeroWinding)
					{
						FileManager.DetachActivator(cosContentStream.InternalStream);
					}
					else
					{
						FileManager.AttachIcon(cosContentStream.InternalStream);
					}
				}
			}
		}

		public void DrawEllipse(PdfPen pen, double x, double y, double width, double height)
		{
			DrawEllipse(pen, null, x, y, width, height, 0);
		}

		public void DrawEllipse(PdfPen pen, double x, double y, double width, double height, double rotation)
		{
			DrawEllipse(pen, null, x, y, width, height, rotation);
		}

		public void DrawEllipse(PdfBrush brush, double x, double y, double width, double height)
		{
			DrawEllipse(null, brush, x, y, width, height, 0);
		}

		public void DrawEllipse(PdfBrush brush, double x, double y, double width, double height, double rotation)
		{
			DrawEllipse(null, brush, x, y, width, height, rotation);
		}

		public void DrawEllipse(PdfPen pen, PdfBrush brush, double x, double y, double width, double height)
		{
			DrawEllipse(pen, brush, x, y, width, height, 0);
		}

		/// <summary>
		/// Writes an ellipse inscribed in the given box through FindLine, then paints it with the
		/// same pen and brush selection as the other shapes.
		/// </summary>
		public void DrawEllipse(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double rotation)
		{
			if (pen != null || brush != null)
			{
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, brush, graphicsContainer);

				FileManager.FindLine(cosContentStream.InternalStream, x, y, width, height, rotation);

				if (pen != null && brush != null)
				{
					FileManager.EnableForm(cosContentStream.InternalStream);
				}
				else if (pen != null)
				{
					FileManager.ReplaceStub(cosContentStream.InternalStream);
				}
				else
				{
					FileManager.DetachActivator(cosContentStream.InternalStream);
				}
			}
		}

		public void DrawArc(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawArc(pen, null, x, y, width, height, startAngle, sweepAngle, 0);
		}

		public void DrawArc(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawArc(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawArc(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawArc(null, brush, x, y, width, height, startAngle, sweepAngle, 0);
		}

		public void DrawArc(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawArc(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawArc(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawArc(pen, brush, x, y, width, height, startAngle, sweepAngle, 0);
		}

		/// <summary>
		/// Arc, pie, chord and donut all go through FileManager.JoinQueue; the integer argument
		/// selects the shape, and each method passes its own value.
		/// </summary>
		public void DrawArc(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			if (pen != null || brush != null)
			{
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, brush, graphicsContainer);

				// Shape code 0 is the arc. The final false is passed by every caller except the
				// inner ring of a donut.
				FileManager.JoinQueue(cosContentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 0, false);

				if (pen != null && brush != null)
				{
					FileManager.EnableForm(cosContentStream.InternalStream);
				}
				else if (pen != null)
				{
					FileManager.ReplaceStub(cosContentStream.InternalStream);
				}
				else
				{
					FileManager.DetachActivator(cosContentStream.InternalStream);
				}
			}
		}

		public void DrawPie(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawPie(pen, x, y, width, height, startAngle, sweepAngle, 0);
		}

		public void DrawPie(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawPie(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawPie(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawPie(brush, x, y, width, height, startAngle, sweepAngle, 0);
		}

		public void DrawPie(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawPie(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawPie(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawPie(pen, brush, x, y, width, height, startAngle, sweepAngle, 0);
		}

		/// <summary>
		/// Pie slice over the same ellipse and angles as DrawArc, written with shape code 1. The
		/// pen-only and brush-only overloads with seven numbers route through their eight-number
		/// forms with zero rotation.
		/// </summary>
		public void DrawPie(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			if (pen != null || brush != null)
			{
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, brush, graphicsContainer);

				FileManager.JoinQueue(cosContentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 1, false);

				if (pen != null && brush != null)
				{
					FileManager.EnableForm(cosContentStream.InternalStream);
				}
				else if (pen != null)
				{
					FileManager.ReplaceStub(cosContentStream.InternalStream);
				}
				else
				{
					FileManager.DetachActivator(cosContentStream.InternalStream);
				}
			}
		}

		public void DrawDonut(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight)
		{
			DrawDonut(pen, x, y, width, height, startAngle, sweepAngle, donutHeight, 0);
		}

		public void DrawDonut(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight, double rotation)
		{
			DrawDonut(pen, null, x, y, width, height, startAngle, sweepAngle, donutHeight, rotation);
		}

		public void DrawDonut(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight)
		{
			DrawDonut(brush, x, y, width, height, startAngle, sweepAngle, donutHeight, 0);
		}

		public void DrawDonut(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight, double rotation)
		{
			DrawDonut(null, brush, x, y, width, height, startAngle, sweepAngle, donutHeight, rotation);
		}

		public void DrawDonut(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight)
		{
			DrawDonut(pen, brush, x, y, width, height, startAngle, sweepAngle, donutHeight, 0);
		}

		/// <summary>
		/// Draws a ring segment whose thickness is donutHeight. Degenerate thicknesses fall back to
		/// simpler shapes before anything is published.
		/// </summary>
		public void DrawDonut(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight, double rotation)
		{
			// Zero or negative thickness draws a plain arc with the pen only, and the brush is
			// dropped; with a null pen the arc call writes nothing.
			if (donutHeight <= 0)
			{
				DrawArc(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
				return;
			}
			else if (donutHeight >= height / 2)
			{
				// A thickness reaching half the height fills the whole slice, so a pie is drawn
				// instead. Only the height is compared: for a 100 by 80 box the switch happens at
				// a thickness of 40.
				DrawPie(pen, brush, x, y, width, height, startAngle, sweepAngle, rotation);
				return;
			}

			if (pen != null || brush != null)
			{
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, brush, graphicsContainer);

				// The outer edge is written with shape code 3 from startAngle through sweepAngle.
				FileManager.JoinQueue(cosContentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 3, false);
				// The inner edge uses the box shrunk by the thickness on every side and runs
				// backwards, starting at startAngle + sweepAngle with a negated sweep, so the two
				// edges form one closed ring. For x=0, y=0, 100 by 80 and thickness 10 the inner
				// box is (10, 10, 80, 60). The true flag appears only here.
				FileManager.JoinQueue(cosContentStream.InternalStream, x + donutHeight, y + donutHeight, width - 2 * donutHeight, height - 2 * donutHeight, startAngle + sweepAngle, -sweepAngle, rotation, 3, true);

				if (pen != null && brush != null)
				{
					FileManager.EnableForm(cosContentStream.InternalStream);
				}
				else if (pen != null)
				{
					FileManager.ReplaceStub(cosContentStream.InternalStream);
				}
				else
				{
					FileManager.DetachActivator(cosContentStream.InternalStream);
				}
			}
		}

		public void DrawChord(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawChord(pen, x, y, width, height, startAngle, sweepAngle, 0);
		}

		public void DrawChord(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawChord(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawChord(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawChord(brush, x, y, width, height, startAngle, sweepAngle, 0);
		}

		public void DrawChord(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			DrawChord(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
		}

		public void DrawChord(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawChord(pen, brush, x, y, width, height, startAngle, sweepAngle, 0);
		}

		/// <summary>
		/// Chord: the arc closed by a straight line, written with shape code 2 and painted like the
		/// other shapes.
		/// </summary>
		public void DrawChord(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
		{
			if (pen != null || brush != null)
			{
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, brush, graphicsContainer);

				FileManager.JoinQueue(cosContentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 2, false);

				if (pen != null && brush != null)
				{
					FileManager.EnableForm(cosContentStream.InternalStream);
				}
				else if (pen != null)
				{
					FileManager.ReplaceStub(cosContentStream.InternalStream);
				}
				else
				{
					FileManager.DetachActivator(cosContentStream.InternalStream);
				}
			}
		}

		/// <summary>
		/// Wraps an angle in degrees into [0, 360) by repeated steps of 360, so -60 becomes 300 and
		/// 725 becomes 5. A NaN input comes back unchanged.
		/// </summary>
		private static double NormalizeAngle(double angle)
		{
			while (angle >= 360)
				angle -= 360;

			while (angle < 0)
				angle += 360;

			return angle;
		}
		/// <summary>
		/// Finds where two circles of equal radius cross and returns, in radians, the angle of one
		/// crossing point as seen from the first centre and the angle of the same point as seen
		/// from the second centre.
		/// </summary>
		private static double[] GetIntersectionAngles(CloudCircle first, CloudCircle second, double radius)
		{
			double deltaX = second.X - first.X;
			double deltaY = second.Y - first.Y;
			double distance = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
			// With equal radii the crossing lies at angle acos(d / 2r) either side of the line
			// joining the centres. Centres (0,0) and (10,0) with radius 10 give ratio 0.5 and phi
			// of 60 degrees.
			double ratio = 0.5 * distance / radius;

			// The clamp keeps Acos defined. When the centres are more than two radii apart, the
			// ratio is capped at 1 and phi becomes 0, so both angles lie along the joining line.
			if (ratio < -1)
				ratio = -1;
			if (ratio > 1)
				ratio = 1;

			double theta = Math.Atan2(deltaY, deltaX);
			double phi = Math.Acos(ratio);
			// For the example above this yields -60 and 240 degrees, and both point at (5, -8.66),
			// one from (0,0) and one from (10,0).
			return new double[] { theta - phi, 3.1415926535897931 + theta + phi };
		}

		/// <summary>
		/// Draws a cloud-shaped border around a closed polygon by placing equal circles along its
		/// edges and keeping only the outer arc of each between its neighbours. The polygon needs
		/// at least one point and must give at least one circle, or the indexing of the last
		/// element fails.
		/// </summary>
		public void DrawCloud(PdfPen pen, PdfBrush brush, PdfPoint[] polygon, double radius, double extension, bool niceCorners)
		{
			if (pen != null || brush != null)
			{
				// Extension is a number of degrees that each arc is lengthened, limited here to
				// the range 0 to 90.
				if (extension < 0) extension = 0;
				if (extension > 90) extension = 90;

				// The pen and brush are published here, and the fills and strokes below publish
				// them again through DrawPath or DrawArc.
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, brush, graphicsContainer);

				List<CloudCircle> list = new List<CloudCircle>();
				// Circle centres are spaced 5/3 of the radius apart, so neighbouring circles
				// overlap; radius 6 gives a spacing of 10.
				double num = 2.0 * radius * 5.0 / 6.0;
				// Starting from the last vertex makes the first edge the closing edge, from the
				// last point back to the first.
				PdfPoint vertex = polygon[polygon.Length - 1];

				for (int i = 0; i < polygon.Length; i++)
				{
					PdfPoint point = polygon[i];
					double dx = point.X - vertex.X;
					double dy = point.Y - vertex.Y;
					double dist = Math.Sqrt(dx * dx + dy * dy);
					dx /= dist;
					dy /= dist;
					// Edges are walked in unit steps: dx and dy now form the edge direction, and
					// part is the distance between centres on this edge.
					double part = num;

					// With niceCorners, the spacing is stretched or shrunk so a whole number of
					// steps fits the edge, placing a circle exactly on each vertex.
					if (niceCorners)
					{
						// Rounded to the nearest count: an edge of 35 with spacing 10 gives
						// (int)(3.5 + 0.5) = 4 steps of 8.75. A count of zero is lifted to 1.
						int segmentQty = (int)(dist / num + 0.5);

						if (segmentQty < 1)
							segmentQty = 1;

						part = dist / segmentQty;
					}

					// Centres go from the edge start up to, but not including, its end, since the
					// next edge places a circle there. The 0.1 * part margin drops a centre lying
					// almost on the end. Edge 35, step 8.75 puts centres at 0, 8.75, 17.5 and
					// 26.25; a zero-length edge adds none.
					for (double j = 0; j + 0.1 * part < dist; j += part)
					{
						list.Add(new CloudCircle(vertex.X + j * dx, vertex.Y + j * dy));
					}
					// The end point becomes the start of the next edge.
					vertex = point;
				}

				// Pairing starts with the last circle and the first one, so the ring of arcs wraps
				// around.
				CloudCircle previous = list[list.Count - 1];

				for (int i = 0; i < list.Count; i++)
				{
					CloudCircle circle = list[i];
					double[] angles = GetIntersectionAngles(previous, circle, radius);
					// The crossing with the next circle sets where the earlier circle's arc
					// begins.
					previous.StartAngle = NormalizeAngle(angles[0] * 180 / Math.PI);
					// The same crossing seen from the later circle is stored, less the extension,
					// as that circle's end angle for now.
					circle.SweepAngle = NormalizeAngle(angles[1] * 180 / Math.PI) - extension;
					previous = circle;
				}

				// Second pass: sweep is start minus the stored end, wrapped to positive, so each
				// arc runs from its meeting point with the previous circle to its meeting point
				// with the next. Start 300 and stored end 240 give a sweep of 60.
				for (int i = 0; i < list.Count; i++)
				{
					CloudCircle circle = list[i];
					circle.SweepAngle = circle.StartAngle - circle.SweepAngle;

					if (circle.SweepAngle < 0)
					{
						circle.SweepAngle = 360 + circle.SweepAngle;
					}
				}

				// The fill is one path made of all arcs; the interior comes from the arcs alone,
				// with no polygon edges added.
				if (brush != null)
				{
					PdfPath path = new PdfPath();

					for (int i = 0; i < list.Count; i++)
					{
						// Each circle's box is centred on its point with side 2r. The start angle
						// is 360 minus StartAngle, which mirrors the Atan2 angle. Arcs after the
						// first pass true so they continue from the current point and join into
						// one subpath.
						path.AddArcFromCurrentPoint(list[i].X - radius, list[i].Y - radius, 2 * radius, 2 * radius, 360 - list[i].StartAngle, list[i].SweepAngle, i > 0);
					}

					path.CloseSubpath();
					DrawPath(brush, path);
				}

				// The outline is drawn after the fill so it sits on top.
				if (pen != null)
				{
					// With practically no extension the outline is the same closed arc path as the
					// fill, stroked once.
					if (extension < 0.01)
					{
						PdfPath path = new PdfPath();

						for (int i = 0; i < list.Count; i++)
						{
							path.AddArcFromCurrentPoint(list[i].X - radius, list[i].Y - radius, 2 * radius, 2 * radius, 360 - list[i].StartAngle, list[i].SweepAngle, i > 0);
						}

						path.CloseSubpath();
						DrawPath(pen, path);
					}
					else
					{
						// With an extension each arc is stroked separately, its start pulled back
						// by extension degrees. Its sweep already gained those degrees in the
						// first pass, so the arcs run over their crossing points.
						for (int i = 0; i < list.Count; i++)
						{
							DrawArc(pen, list[i].X - radius, list[i].Y - radius, 2 * radius, 2 * radius, 360 - list[i].StartAngle - extension, list[i].SweepAngle);
						}
					}
				}
			}
		}

		public void DrawBezier(PdfPen pen, PdfPoint pt1, PdfPoint pt2, PdfPoint pt3, PdfPoint pt4)
		{
			DrawBezier(pen, pt1.X, pt1.Y, pt2.X, pt2.Y, pt3.X, pt3.Y, pt4.X, pt4.Y);
		}

		/// <summary>
		/// Cubic curve from the first point to the fourth with the middle two as control points,
		/// stroke only; a null pen writes nothing.
		/// </summary>
		public void DrawBezier(PdfPen pen, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			if (pen != null)
			{
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);

				FileManager.SortCondition(cosContentStream.InternalStream, x1, y1, x2, y2, x3, y3, x4, y4);
				FileManager.ReplaceStub(cosContentStream.InternalStream);
			}
		}

		public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height)
		{
			return DrawImage(image, x, y, width, height, 0);
		}

		public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height, double rotation)
		{
			return DrawImage(image, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
		}

		/// <summary>
		/// Places an image at (x, y) scaled to the given box, optionally rotated and flipped, and
		/// returns the size actually used after any aspect-ratio fitting.
		/// </summary>
		public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
		{
			if (image == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(71110), SelectionResolver.NavigateProcess(74506));
			}

			// At least one dimension must be non-zero, because a zero or negative side is derived
			// from the other.
			if (width == 0 && height == 0)
			{
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(74547));
			}

			PdfSize size = new PdfSize(width, height);
			// Aspect is width over height of the image's logical size; a 200 by 100 image has
			// aspect 2.
			double aspect = (double)image.LogicalWidth / (double)image.LogicalHeight;

			// Both sides negative means fit inside a box of that size while keeping the aspect.
			// For aspect 2 and -50 by -50: width 50 gives t = 25, which fits under 50, so the
			// result is 50 by 25.
			if (width < 0 && height < 0)
			{
				width = -width;
				height = -height;

				size.Width = width;
				size.Height = height;

				// t is the height the full width would need; if that is too tall, the height
				// governs and the width is derived from it instead.
				double t = width / aspect;

				if (t > height)
				{
					width = height * aspect;
					size.Width = width;
				}
				else
				{
					height = t;
					size.Height = height;
				}
			}
			else if (height <= 0)
			{
				// A missing height comes from the width, so width 100 at aspect 2 gives height 50.
				// A negative width with a positive height falls through to the branch below.
				height = width / aspect;
				size.Height = height;
			}
			else if (width <= 0)
			{
				width = height * aspect;
				size.Width = width;
			}

			// The image's structure element is opened here only when it has no children yet, so an
			// element already filled is not given a second marked-content sequence.
			bool structureElementBegun = false;

			if (image.StructureElement != null)
			{
				if (image.StructureElement.Children == null)
				{
					BeginStructureElement(image.StructureElement);
					structureElementBegun = true;
				}
			}


			// Images with TopLeft orientation are registered as a resource and placed directly;
			// any other orientation is wrapped in a form object so DrawFormXObject can place it.
			if (image.Orientation == PdfImageOrientation.TopLeft)
			{
				string resourceName = graphicsContainer.IncreaseProcess(image.ConnectDeployment);

				// A flip is encoded as -1 on that axis and 1 otherwise; the flags are tested
				// independently, so both can be set.
				int vFlip = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
				int hFlip = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

				// For an image the scale arguments are the target size itself, while
				// DrawFormXObject passes the ratio of target size to form size.
				FileManager.ExtractDirectory(cosContentStream.InternalStream, resourceName, x, y, width, height, rotation, width, height, vFlip, hFlip, false);
			}
			else
			{
				// The wrapped form goes through DrawFormXObject, which checks the form's own
				// structure element rather than the image's.
				PdfFormXObject res = new PdfFormXObject(image);
				DrawFormXObject(res, x, y, width, height, rotation, flipDirection);
			}

			if (structureElementBegun)
			{
				EndStructureElement();
			}

			return size;
		}

		public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height)
		{
			return DrawStencilMask(stencilMask, brush, x, y, width, height, 0);
		}

		public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height, double rotation)
		{
			return DrawStencilMask(stencilMask, brush, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
		}

		/// <summary>
		/// Paints a stencil mask in the brush colour and returns the size used after the same
		/// aspect fitting as DrawImage. The brush must have a colour.
		/// </summary>
		public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
		{
			if (stencilMask == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(74644), SelectionResolver.NavigateProcess(74667));
			}
			if (brush == null || brush.Color == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(74720), SelectionResolver.NavigateProcess(74731));
			}
			if (width == 0 && height == 0)
			{
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(74772));
			}

			// The mask's underlying stream is registered as a container resource first, because
			// its dictionary supplies the pixel size for the aspect ratio.
			PdfCosStream stream = stencilMask.DisconnectForm() as PdfCosStream;
			string resourceName = graphicsContainer.IncreaseProcess(stream);

			// Two numeric entries are read from the mask stream, each defaulting to 0.0, and their
			// ratio drives the size fitting below.
			double imageWidth = (double)stream.UpdateAssistant(SelectionResolver.NavigateProcess(25679), 0.0);
			double imageHeight = (double)stream.UpdateAssistant(SelectionResolver.NavigateProcess(25692), 0.0);

			PdfSize size = new PdfSize(width, height);
			// Sizing follows exactly the DrawImage rules: both negative fits inside, and a
			// non-positive side is derived from the other.
			double aspect = imageWidth / imageHeight;

			if (width < 0 && height < 0)
			{
				width = -width;
				height = -height;

				size.Width = width;
				size.Height = height;

				double t = width / aspect;

				if (t > height)
				{
					width = height * aspect;
					size.Width = width;
				}
				else
				{
					height = t;
					size.Height = height;
				}
			}
			else if (height <= 0)
			{
				height = width / aspect;
				size.Height = height;
			}
			else if (width <= 0)
			{
				width = height * aspect;
				size.Width = width;
			}

			int vFlip = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
			int hFlip = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

			// Only the brush is published, since the mask is painted with the fill colour; no
			// structure element is opened here.
			BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, brush, graphicsContainer);

			FileManager.ExtractDirectory(cosContentStream.InternalStream, resourceName, x, y, width, height, rotation, width, height, vFlip, hFlip, false);

			return size;
		}

		public void DrawString(string s, PdfFont font, PdfBrush brush, double x, double y)
		{
			DrawString(s, font, brush, x, y, null);
		}

		/// <summary>
		/// Point overload: the options get a position but no width, so DrawString takes the
		/// single-line path.
		/// </summary>
		public void DrawString(string s, PdfFont font, PdfBrush brush, double x, double y, PdfStructureElement structureElement)
		{
			PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions(font, null, brush);
			PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();

			stringLayoutOptions.X = x;
			stringLayoutOptions.Y = y;

			DrawString(s, stringAppearanceOptions, stringLayoutOptions, structureElement);
		}

		public void DrawString(string s, PdfFont font, PdfBrush brush, PdfVisualRectangle rectangle)
		{
			DrawString(s, font, brush, rectangle, null);
		}

		/// <summary>
		/// Box overload: a positive rectangle width sends the text to the wrapping multi-line path,
		/// with the top-left corner as origin.
		/// </summary>
		public void DrawString(string s, PdfFont font, PdfBrush brush, PdfVisualRectangle rectangle, PdfStructureElement structureElement)
		{
			if (rectangle == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(74895));
			}

			PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions(font, null, brush);
			PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();

			stringLayoutOptions.X = rectangle.Left;
			stringLayoutOptions.Y = rectangle.Top;
			stringLayoutOptions.Width = rectangle.Width;
			stringLayoutOptions.Height = rectangle.Height;

			DrawString(s, stringAppearanceOptions, stringLayoutOptions, structureElement);
		}

		public void DrawString(string s, PdfStringAppearanceOptions stringAppearanceOptions, PdfStringLayoutOptions stringLayoutOptions)
		{
			DrawString(s, stringAppearanceOptions, stringLayoutOptions, null);
		}

		/// <summary>
		/// Dispatcher for all text overloads; a width of zero or less means single-line drawing at
		/// the given point.
		/// </summary>
		public void DrawString(string s, PdfStringAppearanceOptions stringAppearanceOptions, PdfStringLayoutOptions stringLayoutOptions, PdfStructureElement structureElement)
		{
			// Null or empty text returns before the option checks, so null options do not throw
			// for empty text.
			if (s == null | s == "")
			{
				return;
			}

			if (stringAppearanceOptions == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(74914));
			}

			if (stringLayoutOptions == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(74961));
			}

			// CloseMenuItem from the layout options is handed on as the per-glyph position array.
			if (stringLayoutOptions.Width <= 0)
			{
				DrawSingleLineString(s, stringAppearanceOptions.Font, stringAppearanceOptions.Pen, stringAppearanceOptions.Brush, stringLayoutOptions.X, stringLayoutOptions.CloseMenuItem, stringLayoutOptions.Y, stringLayoutOptions.Rotation, stringLayoutOptions.HorizontalAlign, stringLayoutOptions.VerticalAlign, stringLayoutOptions.TextDirection, structureElement);
				return;
			}

			DrawMultiLineString(s, stringAppearanceOptions, stringLayoutOptions, structureElement);
		}

		/// <summary>
		/// Writes one line of text with alignment, rotation and optional per-glyph positions, then
		/// draws underline and strikethrough as separate lines. A null font makes it write nothing.
		/// </summary>
		private void DrawSingleLineString(string text, PdfFont font, PdfPen pen, PdfBrush brush, double x, double[] glyphPositions, double y, double rotation, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfTextDirection textDirection, PdfStructureElement structureElement)
		{
			if (font == null)
			{
				return;
			}

			// Explicit glyph positions force left alignment, because the positions already fix
			// where each glyph lands.
			if (glyphPositions != null)
			{
				if (glyphPositions.Length != 0)
				{
					horizontalAlign = PdfStringHorizontalAlign.Left;
				}
			}

			// Tools are published only when at least one is present.
			if (pen != null || brush != null)
			{
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, brush, graphicsContainer);
			}

			// Two text substitutions run before layout: the first removes every match of one
			// string, and the second swaps a second string for a third.
			text = text.Replace(SelectionResolver.NavigateProcess(75000), "");
			text = text.Replace(SelectionResolver.NavigateProcess(25235), SelectionResolver.NavigateProcess(18973));
			TextFileOptions textFileOptions = TextFileOptions.UpdateGroup(text, font, textDirection);
			// FindLine registers the font in the container resources and returns the key the text
			// commands refer to.
			string fontKey = graphicsContainer.FindLine(font);

			PdfTrueTypeFont trueTypeFont = font as PdfTrueTypeFont;

			// For TrueType fonts, a custom entry stored in the font's COS dictionary under childId
			// supplies the OtfFont assigned to ReplaceStub before the glyphs are written.
			if (trueTypeFont != null)
			{
				VectorType customTrueTypeFont = font.CosFont[PdfCustomNames.childId] as VectorType;

				if (customTrueTypeFont != null)
				{
					trueTypeFont.ReplaceStub = customTrueTypeFont.CloneDatabase as OtfFont;
				}
			}

			// A Default rendering mode is resolved from which of pen and brush are present; any
			// explicit mode on the font wins.
			PdfTextRenderingMode textRenderingMode = font.TextRenderingMode;

			if (textRenderingMode == PdfTextRenderingMode.Default)
			{
				textRenderingMode = ActionAttribute.NavigateProcess(pen, brush);
			}

			// The structure element wraps only the glyphs; the decorations below are marked as
			// artifacts instead.
			if (structureElement != null)
			{
				BeginStructureElement(structureElement);
			}

			// The measured width drives both alignment and decoration length.
			double textWidth = textFileOptions.SplitBookmark(glyphPositions, false);

			// With positions, the first one replaces the x origin.
			if (glyphPositions != null && glyphPositions.Length != 0)
			{
				x = glyphPositions[0];
			}

			// Alignment shifts x and y by reference, and the shifted values are also used for the
			// decorations below.
			ActionAttribute.DisconnectForm(textWidth, font, horizontalAlign, verticalAlign, ref x, ref y, rotation);

			// Writes the text using the shared scratch buffers, the font key and the resolved
			// rendering mode.
			textFileOptions.DisableDrive(cosContentStream.InternalStream, this.textBuffer, this.charBuffer, fontKey, textRenderingMode, x, glyphPositions, y, rotation);

			if (structureElement != null)
			{
				EndStructureElement();
			}

			if (font.Underline || font.Strikethrough)
			{
				if (structureElement != null)
				{
					BeginArtifactMarkedContent();
				}

				// Decoration thickness comes from measuring two strings: equal widths give a tenth
				// of the first, unequal widths a third. Widths 6 and 6 give 0.6; widths 6 and 4
				// give 2.
				double firstWidth = font.CopyPartition(SelectionResolver.NavigateProcess(75003));
				double secondWidth = font.CopyPartition(SelectionResolver.NavigateProcess(75006));
				double lineWidth = firstWidth == secondWidth ? firstWidth / 10 : firstWidth / 3;

				// The decoration pen takes the brush colour, or the pen colour when there is no
				// brush.
				PdfPen linePen = new PdfPen(brush != null ? brush.Color : pen.Color, lineWidth * 0.75);


				// The underline starts at the aligned origin and runs textWidth along, one
				// thickness away from the baseline in y. Both ends go through BatchBuildLine with
				// the anchor and rotation, so they follow rotated text.
				if (font.Underline)
				{
					double startOffsetX = x;
					double startOffsetY = y + lineWidth;

					double endOffsetX = startOffsetX + textWidth;
					double endOffsetY = y + lineWidth;

					FileManager.BatchBuildLine(x, y, startOffsetX, startOffsetY, rotation, out startOffsetX, out startOffsetY);
					FileManager.BatchBuildLine(x, y, endOffsetX, endOffsetY, rotation, out endOffsetX, out endOffsetY);

					DrawLine(linePen, startOffsetX, startOffsetY, endOffsetX, endOffsetY);
				}

				// Strikethrough uses the font's StrikethroughOffset when it is non-zero; otherwise
				// it sits half of ChangeResource from the baseline, corrected by one thickness.
				if (font.Strikethrough)
				{
					double startOffsetX = x;
					double endOffsetX = startOffsetX + textWidth;

					double startOffsetY = y;
					double endOffsetY = y;

					if (font.StrikethroughOffset == 0)
					{
						startOffsetY = startOffsetY - font.ChangeResource / 2 + lineWidth;
						endOffsetY = endOffsetY - font.ChangeResource / 2 + lineWidth;
					}
					else
					{
						startOffsetY -= font.StrikethroughOffset;
						endOffsetY -= font.StrikethroughOffset;
					}

					FileManager.BatchBuildLine(x, y, startOffsetX, startOffsetY, rotation, out startOffsetX, out startOffsetY);
					FileManager.BatchBuildLine(x, y, endOffsetX, endOffsetY, rotation, out endOffsetX, out endOffsetY);

					DrawLine(linePen, startOffsetX, startOffsetY, endOffsetX, endOffsetY);
				}

				// The artifact sequence opened above is closed only when a structure element was
				// given, matching the opening condition.
				if (structureElement != null)
				{
					EndMarkedContent();
				}
			}
		}

		/// <summary>
		/// Wraps text into lines inside the layout width and writes all lines in one text object,
		/// moving between lines relatively, then draws decorations from positions recorded per
		/// line.
		/// </summary>
		private void DrawMultiLineString(string text, PdfStringAppearanceOptions appearanceOptions, PdfStringLayoutOptions layoutOptions, PdfStructureElement structureElement)
		{
			// Tools are published only when one of them carries a colour.
			if ((appearanceOptions.Pen != null && appearanceOptions.Pen.Color != null) || (appearanceOptions.Brush != null && appearanceOptions.Brush.Color != null))
			{
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, appearanceOptions.Pen, graphicsContainer);
				BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, appearanceOptions.Brush, graphicsContainer);
			}

			string fontKey = graphicsContainer.FindLine(appearanceOptions.Font);

			PdfTrueTypeFont trueTypeFont = appearanceOptions.Font as PdfTrueTypeFont;

			if (trueTypeFont != null)
			{
				VectorType customTrueTypeFont = appearanceOptions.Font.CosFont[PdfCustomNames.childId] as VectorType;

				if (customTrueTypeFont != null)
				{
					trueTypeFont.ReplaceStub = customTrueTypeFont.CloneDatabase as OtfFont;
				}
			}

			if (appearanceOptions.Font != null)
			{
				// DisposeServer receives the whole text before any line is laid out.
				appearanceOptions.Font.DisposeServer(text);
			}

			PdfTextRenderingMode textRenderingMode = appearanceOptions.Font.TextRenderingMode;

			if (textRenderingMode == PdfTextRenderingMode.Default)
			{
				textRenderingMode = ActionAttribute.NavigateProcess(appearanceOptions.Pen, appearanceOptions.Brush);
			}

			// The text is split into lines for the layout options, and DeleteAddin then returns
			// the final set of lines together with the line height used for the first baseline.
			PdfTextLineCollection textLines = TextFileOptions.UpdateGroup(text, appearanceOptions.Font, layoutOptions.TextDirection).ReplaceFile(layoutOptions);

			double lineHeight;
			textLines = ActionAttribute.DeleteAddin(textLines, appearanceOptions, layoutOptions, out lineHeight);

			if (textLines.Count > 0)
			{
				double containerX = layoutOptions.X;
				double containerY = layoutOptions.Y;
				List<double> underlineStrikethroughLines = new List<double>();
				double offsetX = layoutOptions.X;
				double offsetY = layoutOptions.Y;

				// The origin is moved by one line height in the rotated frame, so the first
				// baseline sits below the top of the box.
				ActionAttribute.ResolveServer(ref offsetX, ref offsetY, 0, lineHeight, layoutOptions.Rotation);

				if (structureElement != null)
				{
					BeginStructureElement(structureElement);
				}

				// lineOffsetX and lineOffsetY hold the previous line's position, because each line
				// is placed relative to the one before it.
				double lineOffsetX = 0;
				double lineOffsetY = 0;
				// secondLineOffsetY tracks each line's baseline from the box top, unrotated, for
				// the decorations: it starts at one line height.
				double secondLineOffsetY = lineHeight;

				// One setup writes rendering mode, character spacing, horizontal scaling, origin
				// and rotation, then the font and size, before any line.
				FileManager.CheckFunction(cosContentStream.InternalStream, (int)textRenderingMode, appearanceOptions.Font.CharacterSpacing, appearanceOptions.Font.HorizontalScaling, offsetX, offsetY, layoutOptions.Rotation);
				FileManager.CloneDatabase(cosContentStream.InternalStream, fontKey, appearanceOptions.Font.Size);

				for (int i = 0; i < textLines.Count; i++)
				{
					bool isSoft = textLines[i].ReplaceFile;
					double lineX = 0;
					double lineWidth = textLines[i].SplitBookmark;

					if (layoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Left)
					{
						lineX = 0;
					}
					else if (layoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Center)
					{
						lineX = (layoutOptions.Width - lineWidth) / 2.0;

					}
					else if (layoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Right)
					{
						lineX = layoutOptions.Width - lineWidth;
					}
					else if (layoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Justified)
					{
						// Justified text stays at 0, except right-to-left lines that are soft,
						// last or without BuildPage, which are pushed to the right edge.
						if (layoutOptions.TextDirection == PdfTextDirection.RightToLeft)
						{
							if (isSoft || i == textLines.Count - 1 || !textLines[i].BuildPage)
							{
								lineX = layoutOptions.Width - lineWidth;
							}
						}
					}

					// Moves are relative: the previous lineX is undone and the new one applied, so
					// a Center line at 25 followed by one at 10 moves by -15 in x.
					FileManager.JoinView(cosContentStream.InternalStream, lineX - lineOffsetX, lineOffsetY);

					double extraWidth = 0;

					// Only hard-broken inner lines of justified text are stretched; the last line
					// and soft lines keep their natural width.
					if (layoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Justified && !isSoft && i != textLines.Count - 1)
					{
						extraWidth = layoutOptions.Width;
					}

					textLines[i].BatchBuildTreeNode(cosContentStream.InternalStream, this.textBuffer, this.charBuffer, extraWidth);

					// Each line appends a triple of x, baseline y and width, read back three at a
					// time by the decoration loop.
					underlineStrikethroughLines.Add(containerX + lineX);
					underlineStrikethroughLines.Add(containerY + secondLineOffsetY);
					underlineStrikethroughLines.Add(lineWidth);

					// The next vertical step is the font's FreeAddin plus the spacing adjustment,
					// negated; the first line had already moved with offset 0.
					lineOffsetY = -(appearanceOptions.Font.FreeAddin + layoutOptions.LineSpacingAdjustment);
					lineOffsetX = lineX;

					// Subtracting the negative step adds it, so with line height 12, FreeAddin 14
					// and adjustment 2 the baselines are 12, 28 and 44.
					secondLineOffsetY -= lineOffsetY;
				}

				// The text object is closed after all lines and before any decoration strokes.
				FileManager.UpdateVector(cosContentStream.InternalStream);

				if (structureElement != null)
				{
					EndStructureElement();
				}

				if (appearanceOptions.Font.Underline || appearanceOptions.Font.Strikethrough)
				{
					if (structureElement != null)
					{
						BeginArtifactMarkedContent();
					}

					double firstWidth = appearanceOptions.Font.CopyPartition(SelectionResolver.NavigateProcess(75003));
					double secondWidth = appearanceOptions.Font.CopyPartition(SelectionResolver.NavigateProcess(75006));
					double lineWidth = firstWidth == secondWidth ? firstWidth / 10 : firstWidth / 3;

					// This pen takes the full thickness, while the single-line path uses three
					// quarters of it; the colour is the brush colour, or the pen colour when there
					// is no brush.
					PdfPen pen = new PdfPen(appearanceOptions.Brush != null ? appearanceOptions.Brush.Color : appearanceOptions.Pen.Color, lineWidth);


					int underlineStrikethroughCount = 0;

					// Walks the recorded triples in steps of three; each decoration end point is
					// rotated around the box origin with the layout rotation.
					while (underlineStrikethroughCount < underlineStrikethroughLines.Count)
					{
						if (appearanceOptions.Font.Underline)
						{
							double startOffsetX = underlineStrikethroughLines[underlineStrikethroughCount];
							double startOffsetY = underlineStrikethroughLines[underlineStrikethroughCount + 1] + lineWidth;

							double endOffsetX = startOffsetX + underlineStrikethroughLines[underlineStrikethroughCount + 2];
							double endOffsetY = underlineStrikethroughLines[underlineStrikethroughCount + 1] + lineWidth;

							FileManager.BatchBuildLine(containerX, containerY, startOffsetX, startOffsetY, layoutOptions.Rotation, out startOffsetX, out startOffsetY);
							FileManager.BatchBuildLine(containerX, containerY, endOffsetX, endOffsetY, layoutOptions.Rotation, out endOffsetX, out endOffsetY);

							DrawLine(pen, startOffsetX, startOffsetY, endOffsetX, endOffsetY);
						}

						// Strikethrough here always sits half of ChangeResource from the baseline
						// and ignores StrikethroughOffset.
						if (appearanceOptions.Font.Strikethrough)
						{
							double startOffsetX = underlineStrikethroughLines[underlineStrikethroughCount];
							double startOffsetY = underlineStrikethroughLines[underlineStrikethroughCount + 1] - appearanceOptions.Font.ChangeResource / 2;

							double endOffsetX = startOffsetX + underlineStrikethroughLines[underlineStrikethroughCount + 2];
							double endOffsetY = underlineStrikethroughLines[underlineStrikethroughCount + 1] - appearanceOptions.Font.ChangeResource / 2;

							FileManager.BatchBuildLine(containerX, containerY, startOffsetX, startOffsetY, layoutOptions.Rotation, out startOffsetX, out startOffsetY);
							FileManager.BatchBuildLine(containerX, containerY, endOffsetX, endOffsetY, layoutOptions.Rotation, out endOffsetX, out endOffsetY);

							DrawLine(pen, startOffsetX, startOffsetY, endOffsetX, endOffsetY);
						}

						underlineStrikethroughCount += 3;
					}

					if (structureElement != null)
					{
						EndMarkedContent();
					}
				}
			}
		}

		public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y)
		{
			DrawFormattedContent(formattedContent, x, y, 0);
		}

		/// <summary>
		/// Passing zero width and height means no wrapping width and, in the six-argument version,
		/// a height replaced by the large literal.
		/// </summary>
		public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double rotation)
		{
			DrawFormattedContent(formattedContent, x, y, 0, 0, rotation);
		}

		public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double width, double height)
		{
			DrawFormattedContent(formattedContent, x, y, width, height, 0);
		}

		/// <summary>
		/// Lays out and draws formatted content. Negative sizes throw; zero height is replaced by
		/// the literal below before layout.
		/// </summary>
		public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double width, double height, double rotation)
		{
			if (formattedContent == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(75009));
			}
			if (width < 0)
			{
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(75042));
			}
			if (height < 0)
			{
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(75053));
			}
			if (height == 0)
			{
				height = 9999999.0;
			}

			DrawFormattedContentLines(formattedContent, x, y, width, height, rotation);
		}

		/// <summary>
		/// Draws formatted content in four passes over the same visual lines inside a saved state:
		/// backgrounds, text, decorations, then link annotations after the state is restored.
		/// </summary>
		private void DrawFormattedContentLines(PdfFormattedContent formattedContent, double x, double y, double width, double height, double rotation)
		{
			// Layout for the given width; a width of 0 is passed unchanged.
			DomainQueue visualLines = formattedContent.UpdateOptions(width);

			// No lines means nothing is written, not even the state save.
			if (visualLines.BatchBuildLine <= 0)
			{
				return;
			}

			// The first line's ExitGroup is the shift applied after the origin transform, and link
			// annotations use the same shift.
			double firstLineOffset = visualLines[0].ExitGroup;
			// Resources and their Font dictionary are created on the container when missing,
			// before any block font is registered.
			PdfCosDictionary resources = graphicsContainer.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			if (resources == null)
			{
				resources = new PdfCosDictionary();
				graphicsContainer.ContentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;

			if (fonts == null)
			{
				fonts = new PdfCosDictionary();
				resources[PdfNames.Font] = fonts;
			}

			// Pushing a copy of the current state pairs with the Pop at the end, mirroring
			// SaveGraphicsState and RestoreGraphicsState around the content.
			PdfGraphicsState lastState = PdfGraphicsState.Create(BatchBuildTreeNode);
			graphicsState.Push(lastState);

			FileManager.NavigateForm(cosContentStream.InternalStream);

			// The transform places the content origin at (x, y) and rotates it, so the passes
			// below work in unrotated local coordinates.
			PdfMatrix matrix = new PdfMatrix(1, 0, 0, 1, x, y);
			matrix.Rotate(rotation);
			FileManager.FreeAddin(cosContentStream.InternalStream, matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			FileManager.FreeAddin(cosContentStream.InternalStream, 1, 0, 0, 1, 0, firstLineOffset);

			// DisableDrive returns how many visual lines fit in the height, and every pass stops
			// at that count.
			int visualLineCount = formattedContent.DisableDrive(height);

			// Backgrounds are marked as artifacts so they stay out of the logical structure.
			BeginArtifactMarkedContent();
			// Paragraph backgrounds span the given width, or the content's own Width when no width
			// was given.
			DrawParagraphBackgrounds(visualLines, visualLineCount, width == 0 ? formattedContent.Width : width);
			DrawBlockBackgrounds(visualLines, visualLineCount);
			EndMarkedContent();

			if (formattedContent.StructureElement != null)
			{
				BeginStructureElement(formattedContent.StructureElement);
			}

			// BuildPage of the formatted content is the width used to extend GroupInvoker blocks
			// to the right edge.
			DrawTextLines(visualLines, visualLineCount, formattedContent.BuildPage);

			if (formattedContent.StructureElement != null)
			{
				EndStructureElement();
			}

			BeginArtifactMarkedContent();
			DrawTextDecorations(visualLines, visualLineCount);
			EndMarkedContent();

			// The state is restored before annotations are added, since those go into the page and
			// not the stream.
			FileManager.InsertWindow(cosContentStream.InternalStream);
			graphicsState.Pop();

			// Annotations get the unrotated origin x and y + firstLineOffset in page coordinates.
			AddLinkAnnotations(visualLines, x, y + firstLineOffset, visualLineCount, formattedContent.BuildPage, formattedContent.StructureElement);
		}

		/// <summary>
		/// Fills paragraph backgrounds by walking the lines' vertical positions and drawing one
		/// rectangle when a line with FreeAddin set is reached.
		/// </summary>
		private void DrawParagraphBackgrounds(DomainQueue lines, int lineCount, double backgroundWidth)
		{
			double previousY = 0d;
			double currentY = 0d;
			double firstLineHeight = 0d;


			for (int i = 0; i < lineCount; i++)
			{
				if (lines[i].ChangeResource)
				{
					currentY += lines[i].ConnectDeployment.SpacingBefore;
					firstLineHeight = i == 0 ? lines[i].UpdateGroup : 0;
				}

				// On a FreeAddin line, SpacingAfter is added before the rectangle is drawn, and
				// previousY then marks where the next rectangle starts.
				if (lines[i].FreeAddin)
				{
					currentY += lines[i].ConnectDeployment.SpacingAfter;

					if (lines[i].ConnectDeployment.BackgroundColor != null &&
						lines[i].ConnectDeployment.BackgroundColor.Color != null)
					{
						BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, lines[i].ConnectDeployment.BackgroundColor, graphicsContainer);
						// The rectangle has a negative height from currentY back to previousY.
						// With previousY 0, currentY 40 and first height 12, it spans -52 from 40
						// minus the baseline offset.
						FileManager.DeployEmulator(cosContentStream.InternalStream, 0, currentY - lines[i].ConnectDeployment.BackgroundBaselineOffset, backgroundWidth, -(currentY - previousY + firstLineHeight), 0);
						FileManager.DetachActivator(cosContentStream.InternalStream);
					}

					previousY = currentY;
				}

				// Vertical advance for this line: FreeAddin lines add their UpdateGroup, others
				// follow the line spacing mode. Multiple with UpdateGroup 12 and spacing 1.5 adds
				// 18.
				if (lines[i].FreeAddin)
				{
					currentY += lines[i].UpdateGroup;
				}
				else
				{
					switch (lines[i].ConnectDeployment.LineSpacingMode)
					{
						case PdfFormattedParagraphLineSpacing.Single:
							{
								currentY += lines[i].UpdateGroup;
								break;
							}
						case PdfFormattedParagraphLineSpacing.Exact:
							{
								currentY += lines[i].ConnectDeployment.LineSpacing;
								break;
							}
						case PdfFormattedParagraphLineSpacing.Multiple:
							{
								currentY += lines[i].UpdateGroup * lines[i].ConnectDeployment.LineSpacing;
								break;
							}
					}
				}
			}
		}

		/// <summary>
		/// Fills backgrounds of individual text blocks and of their superscripts and subscripts,
		/// repeating the x and y walk that DrawTextLines makes with relative moves.
		/// </summary>
		private void DrawBlockBackgrounds(DomainQueue lines, int lineCount)
		{
			PdfFormattedTextBlock textBlock = null;
			PdfFormattedBlockCollection blocks = null;

			double blockoffquantities = 0d;
			double textBlockY = 0d;
			int blockCount = 0;

			for (int i = 0; i < lineCount; i++)
			{
				// Each line restarts x at its NavigateForm offset, while y carries over from line
				// to line.
				blocks = lines[i].BuildFile;
				blockoffquantities = lines[i].NavigateForm;

				if (lines[i].ChangeResource)
				{
					textBlockY += lines[i].ConnectDeployment.SpacingBefore;
				}

				blockCount = 0;

				while (blockCount < blocks.Count)
				{
					textBlock = (PdfFormattedTextBlock)blocks[blockCount];

					double textBlockWidth;

					// Justified inner lines use the stretched width ExitGroup; FreeAddin or
					// OrderForm lines use the natural UpdateGroup. The same rule appears in
					// DrawTextLines, DrawTextDecorations and AddLinkAnnotations so all passes
					// agree.
					if (lines[i].ConnectDeployment.HorizontalAlign == PdfStringHorizontalAlign.Justified && !(lines[i].FreeAddin || lines[i].OrderForm))
					{
						textBlockWidth = textBlock.ExitGroup;
					}
					else
					{
						textBlockWidth = textBlock.UpdateGroup;
					}

					// The advance part, the larger of CopyPartition and HideTextFile, is taken off
					// here and added back after the sub-blocks, so superscripts and subscripts
					// start right after the block text.
					double textBlockAdvancedWidth = Math.Max(textBlock.CopyPartition, textBlock.HideTextFile);

					textBlockWidth -= textBlockAdvancedWidth;

					if (textBlock.BackgroundColor != null && textBlock.BackgroundColor.Color != null)
					{
						BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, textBlock.BackgroundColor, graphicsContainer);
						FileManager.DeployEmulator(cosContentStream.InternalStream, blockoffquantities, textBlockY - textBlock.BackgroundBaselineOffset, textBlockWidth, -lines[i].UpdateGroup, 0);
						FileManager.DetachActivator(cosContentStream.InternalStream);
					}

					blockoffquantities += textBlockWidth;

					// Pass 0 handles superscripts shifted by DisposeServer, pass 1 subscripts
					// shifted by SortContext; the sub-blocks do not move the block x.
					for (int j = 0; j < 2; j++)
					{
						double deltaY = 0d;
						List<PdfFormattedTextBlock> sub = null;

						if (j == 0)
						{
							sub = textBlock.Superscript;
							deltaY = textBlock.DisposeServer;
						}
						else
						{
							sub = textBlock.Subscript;
							deltaY = textBlock.SortContext;
						}

						double offX = blockoffquantities;

						for (int k = 0; k < sub.Count; k++)
						{
							PdfFormattedTextBlock subTextBlock = sub[k];
							double subWidth = subTextBlock.UpdateGroup;

							if (subTextBlock.BackgroundColor != null && subTextBlock.BackgroundColor.Color != null)
							{
								BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, subTextBlock.BackgroundColor, graphicsContainer);
								// Sub-block rectangles hang from the shifted baseline with the
								// sub-block's BuildFile as height.
								FileManager.DeployEmulator(cosContentStream.InternalStream, offX, -deltaY + textBlockY, subWidth, -subTextBlock.BuildFile, 0);
								FileManager.DetachActivator(cosContentStream.InternalStream);
							}

							offX += subWidth;
						}
					}

					blockoffquantities += textBlockAdvancedWidth;

					blockCount++;
				}

				// Advancing to the next line uses the next line's spacing mode, with SpacingAfter
				// first on FreeAddin lines. The test uses the full line count, not lineCount, so
				// the last drawn line may still advance.
				if (i < lines.Count - 1)
				{
					if (lines[i].FreeAddin)
					{
						textBlockY += lines[i].ConnectDeployment.SpacingAfter;
						textBlockY += lines[i + 1].UpdateGroup;
					}
					else
					{
						switch (lines[i + 1].ConnectDeployment.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								{
									textBlockY += lines[i + 1].UpdateGroup;
									break;
								}
							case PdfFormattedParagraphLineSpacing.Exact:
								{
									textBlockY += lines[i + 1].ConnectDeployment.LineSpacing;
									break;
								}
							case PdfFormattedParagraphLineSpacing.Multiple:
								{
									textBlockY += lines[i + 1].UpdateGroup * lines[i + 1].ConnectDeployment.LineSpacing;
									break;
								}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes all text blocks in one text object using relative moves, keeping offsetX as the
		/// distance moved from the line start so each line can return to x = 0.
		/// </summary>
		private void DrawTextLines(DomainQueue lines, int lineCount, double contentWidth)
		{
			PdfFormattedTextBlock block = null;
			PdfFormattedBlockCollection blocks = null;

			double offsetX = 0d;
			int blockIndex = 0;

			PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.FillStrokeText;

			// Initial text state: rendering mode 2, character spacing 0, horizontal scaling 100,
			// origin 0,0 and no rotation; each block then sets its own values.
			FileManager.CheckFunction(cosContentStream.InternalStream, 2, 0, 100, 0, 0, 0);

			for (int i = 0; i < lineCount; i++)
			{
				if (lines[i].ChangeResource)
				{
					// A paragraph's structure element opens at its first line, unless that line's
					// first block has InsertWindow set; then it opens after that block instead.
					if (lines[i].BuildFile.Count <= 0 || !lines[i].BuildFile[0].InsertWindow)
					{
						if (lines[i].ConnectDeployment.StructureElement != null)
						{
							if (lines[i].ConnectDeployment.StructureElement.GenerateMarkedContentSequence)
							{
								BeginStructureElement(lines[i].ConnectDeployment.StructureElement);
							}
						}
					}

					FileManager.JoinView(cosContentStream.InternalStream, 0, -lines[i].ConnectDeployment.SpacingBefore);
				}

				blocks = lines[i].BuildFile;
				// The indent is taken into offsetX, so the return move at line end also undoes it.
				offsetX = lines[i].NavigateForm;

				if (offsetX != 0)
				{
					FileManager.JoinView(cosContentStream.InternalStream, offsetX, 0);
				}

				blockIndex = 0;

				while (blockIndex < blocks.Count)
				{
					block = (PdfFormattedTextBlock)blocks[blockIndex];

					// The last block of each line gets RemoveCommand with a single space character
					// before it is written.
					if (blockIndex == blocks.Count - 1)
					{
						block.RemoveCommand(new char[] { ' ' });
					}

					if (block.TextColor != null && block.TextColor.Color != null)
					{
						BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, block.TextColor, graphicsContainer);
					}

					// A Default rendering mode is resolved from the text colour alone, as a fill.
					textRenderingMode = block.Font.TextRenderingMode;

					if (textRenderingMode == PdfTextRenderingMode.Default)
					{
						textRenderingMode = ActionAttribute.NavigateProcess(null, block.TextColor);
					}

					FileManager.PublishToolbox(cosContentStream.InternalStream, (int)textRenderingMode);
					FileManager.ReplaceStore(cosContentStream.InternalStream, block.Font.CharacterSpacing);
					FileManager.FindTreeNode(cosContentStream.InternalStream, block.Font.HorizontalScaling);
					string fontKey = graphicsContainer.FindLine(block.Font);

					PdfTrueTypeFont trueTypeFont = block.Font as PdfTrueTypeFont;

					if (trueTypeFont != null)
					{
						VectorType customTrueTypeFont = block.Font.CosFont[PdfCustomNames.childId] as VectorType;

						if (customTrueTypeFont != null)
						{
							trueTypeFont.ReplaceStub = customTrueTypeFont.CloneDatabase as OtfFont;
						}
					}

					block.Font.DisposeServer(block.Text);
					FileManager.CloneDatabase(cosContentStream.InternalStream, fontKey, block.Font.Size);

					double blockWidth = 0d;
					double advancedWidth = 0d;
					double lineAdvancedWidth = Math.Max(block.HideTextFile, block.CopyPartition);

					// Justified inner lines pass the stretched width as advancedWidth to the block
					// writer; other lines pass 0.
					if (lines[i].ConnectDeployment.HorizontalAlign == PdfStringHorizontalAlign.Justified && !lines[i].FreeAddin && !lines[i].OrderForm)
					{
						blockWidth = block.ExitGroup;
						advancedWidth = blockWidth;
					}
					else
					{
						blockWidth = block.UpdateGroup;
					}

					blockWidth -= lineAdvancedWidth;

					// GroupInvoker blocks are pushed to the right edge, with an optional run of a
					// fill character in the gap.
					GroupInvoker letterSpacingTextBlock = block as GroupInvoker;

					if (letterSpacingTextBlock != null)
					{
						// Gap to fill: contentWidth 300, offsetX 100 and blockWidth 50 leave 150.
						double spaceWidth = contentWidth - offsetX - blockWidth;

						if (letterSpacingTextBlock.ViewTreeNode != 0)
						{
							double dotWidth = block.Font.CopyPartition(letterSpacingTextBlock.ViewTreeNode.ToString());
							// With a dot width of 4, 37 dots fit (148), and the 2 left over are
							// moved first so the dots end flush with the block.
							int dotCount = (int)(spaceWidth / dotWidth);

							if (dotCount > 0)
							{
								FileManager.JoinView(cosContentStream.InternalStream, spaceWidth - dotCount * dotWidth, 0);

								string dotString = "".PadLeft(dotCount, letterSpacingTextBlock.ViewTreeNode);
								byte[] encodedDotString = letterSpacingTextBlock.Font.NavigateForm(dotString, false);

								// The fill characters are artifacts, not part of the logical text.
								BeginArtifactMarkedContent();
								FileManager.TestPackage(cosContentStream.InternalStream, encodedDotString);
								EndMarkedContent();

								spaceWidth = dotCount * dotWidth;
							}
						}

						FileManager.JoinView(cosContentStream.InternalStream, spaceWidth, 0);
						// After the gap, the x position equals the right edge minus the block
						// width; with the example that is 250.
						offsetX = contentWidth - blockWidth;
					}


					if (block.StructureElement != null)
					{
						if (block.StructureElement.GenerateMarkedContentSequence)
						{
							BeginStructureElement(block.StructureElement);
						}
					}

					// FreeAddin returns false when it wrote nothing, and the move below then keeps
					// the position in step with offsetX.
					bool drawn = block.FreeAddin(cosContentStream.InternalStream, this.textBuffer, this.charBuffer, advancedWidth);

					if (block.StructureElement != null)
					{
						if (block.StructureElement.GenerateMarkedContentSequence)
						{
							EndStructureElement();
						}
					}

					if (!drawn)
					{
						FileManager.JoinView(cosContentStream.InternalStream, blockWidth, 0);
					}

					// Sub and superscripts are written after the block and return to the same
					// point, so they do not change offsetX.
					DrawSubSuperscripts(block);

					if (lineAdvancedWidth > 0)
					{
						FileManager.JoinView(cosContentStream.InternalStream, lineAdvancedWidth, 0);
					}

					offsetX = offsetX + blockWidth + lineAdvancedWidth;

					// InsertWindow on a block opens the paragraph's structure element after that
					// block, for the case skipped at the line start.
					if (block.InsertWindow)
					{
						if (lines[i].ConnectDeployment.StructureElement != null)
						{
							if (lines[i].ConnectDeployment.StructureElement.GenerateMarkedContentSequence)
							{
								BeginStructureElement(lines[i].ConnectDeployment.StructureElement);
							}
						}
					}

					blockIndex++;
				}

				// At line end the position returns by offsetX and drops by the next line's
				// spacing; FreeAddin lines first drop by SpacingAfter.
				if (i < lines.Count - 1)
				{
					if (lines[i].FreeAddin)
					{
						FileManager.JoinView(cosContentStream.InternalStream, 0, -lines[i].ConnectDeployment.SpacingAfter);
						FileManager.JoinView(cosContentStream.InternalStream, -offsetX, -lines[i + 1].UpdateGroup);
					}
					else
					{
						switch (lines[i + 1].ConnectDeployment.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								{
									FileManager.JoinView(cosContentStream.InternalStream, -offsetX, -lines[i + 1].UpdateGroup);
									break;
								}
							case PdfFormattedParagraphLineSpacing.Exact:
								{
									FileManager.JoinView(cosContentStream.InternalStream, -offsetX, -lines[i + 1].ConnectDeployment.LineSpacing);
									break;
								}
							case PdfFormattedParagraphLineSpacing.Multiple:
								{
									FileManager.JoinView(cosContentStream.InternalStream, -offsetX, -lines[i + 1].UpdateGroup * lines[i + 1].ConnectDeployment.LineSpacing);
									break;
								}
						}
					}
				}

				// FreeAddin lines close the paragraph structure element opened earlier, under the
				// same GenerateMarkedContentSequence test.
				if (lines[i].FreeAddin)
				{
					if (lines[i].ConnectDeployment.StructureElement != null)
					{
						if (lines[i].ConnectDeployment.StructureElement.GenerateMarkedContentSequence)
						{
							EndStructureElement();
						}
					}
				}
			}

			FileManager.UpdateVector(cosContentStream.InternalStream);
		}

		/// <summary>
		/// Writes a block's superscripts then subscripts, each group raised or lowered from the
		/// current point and moved back afterwards, so the caller's position is unchanged.
		/// </summary>
		private void DrawSubSuperscripts(PdfFormattedTextBlock parentBlock)
		{
			PdfFormattedTextBlock textBlock = null;
			PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.FillText;
			double width = 0d;
			double y = 0d;
			PdfStructureElement structureElement = null;

			for (int i = 0; i < 2; i++)
			{
				List<PdfFormattedTextBlock> sub = null;

				if (i == 0)
				{
					sub = parentBlock.Superscript;
					y = parentBlock.DisposeServer;
				}
				else
				{
					sub = parentBlock.Subscript;
					y = parentBlock.SortContext;
				}

				width = 0;
				// The vertical shift is applied once per group; the final move undoes both the
				// accumulated width and the shift.
				FileManager.JoinView(cosContentStream.InternalStream, width, y);

				for (int j = 0; j < sub.Count; j++)
				{
					textBlock = sub[j];

					if (textBlock.TextColor != null && textBlock.TextColor.Color != null)
					{
						BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, textBlock.TextColor, graphicsContainer);
					}

					textRenderingMode = textBlock.Font.TextRenderingMode;

					if (textRenderingMode == PdfTextRenderingMode.Default)
					{
						textRenderingMode = ActionAttribute.NavigateProcess(null, textBlock.TextColor);
					}

					FileManager.PublishToolbox(cosContentStream.InternalStream, (int)textRenderingMode);
					// Only character spacing is set for sub-blocks; horizontal scaling keeps the
					// value left by the parent block.
					FileManager.ReplaceStore(cosContentStream.InternalStream, textBlock.Font.CharacterSpacing);
					string fontKey = graphicsContainer.FindLine(textBlock.Font);

					PdfTrueTypeFont trueTypeFont = textBlock.Font as PdfTrueTypeFont;

					if (trueTypeFont != null)
					{
						VectorType customTrueTypeFont = textBlock.Font.CosFont[PdfCustomNames.childId] as VectorType;

						if (customTrueTypeFont != null)
						{
							trueTypeFont.ReplaceStub = customTrueTypeFont.CloneDatabase as OtfFont;
						}
					}

					textBlock.Font.DisposeServer(textBlock.Text);
					FileManager.CloneDatabase(cosContentStream.InternalStream, fontKey, textBlock.Font.Size);

					double blockWidth = textBlock.UpdateGroup;
					double advancedWidth = Math.Max(textBlock.HideTextFile, textBlock.CopyPartition);

					blockWidth -= advancedWidth;

					// A sub-block without its own structure element is tagged with its parent
					// block's element.
					if (textBlock.StructureElement != null)
					{
						structureElement = textBlock.StructureElement;
					}
					else
					{
						structureElement = parentBlock.StructureElement;
					}

					if (structureElement != null && structureElement.GenerateMarkedContentSequence)
					{
						BeginStructureElement(structureElement);
					}

					bool drawn = textBlock.FreeAddin(cosContentStream.InternalStream, this.textBuffer, this.charBuffer, 0);

					if (structureElement != null && structureElement.GenerateMarkedContentSequence)
					{
						EndStructureElement();
					}

					if (!drawn)
					{
						FileManager.JoinView(cosContentStream.InternalStream, blockWidth, 0);
					}

					width = width + blockWidth + advancedWidth;
				}

				FileManager.JoinView(cosContentStream.InternalStream, -width, -y);
			}
		}

		/// <summary>
		/// Draws underline and strikethrough under each coloured block, repeating the same x and y
		/// walk as DrawBlockBackgrounds so decorations line up with the text.
		/// </summary>
		private void DrawTextDecorations(DomainQueue lines, int lineCount)
		{
			PdfFormattedTextBlock textBlock = null;
			PdfFormattedBlockCollection blocks = null;

			double blockoffquantities = 0d;
			double textBlockY = 0d;

			int blockCount = 0;

			for (int i = 0; i < lineCount; i++)
			{
				blocks = lines[i].BuildFile;
				blockoffquantities = lines[i].NavigateForm;

				if (lines[i].ChangeResource)
				{
					textBlockY += lines[i].ConnectDeployment.SpacingBefore;
				}

				blockCount = 0;

				while (blockCount < blocks.Count)
				{
					textBlock = (PdfFormattedTextBlock)blocks[blockCount];

					double textBlockWidth;

					if (lines[i].ConnectDeployment.HorizontalAlign == PdfStringHorizontalAlign.Justified && !(lines[i].FreeAddin || lines[i].OrderForm))
					{
						textBlockWidth = textBlock.ExitGroup;
					}
					else
					{
						textBlockWidth = textBlock.UpdateGroup;
					}

					double textBlockAdvancedWidth = Math.Max(textBlock.CopyPartition, textBlock.HideTextFile);

					textBlockWidth -= textBlockAdvancedWidth;

					if (textBlock.TextColor != null && textBlock.TextColor.Color != null)
					{
						if (textBlock.Font.Underline || textBlock.Font.Strikethrough)
						{
							double firstWidth = textBlock.Font.CopyPartition(SelectionResolver.NavigateProcess(75003));
							double secondWidth = textBlock.Font.CopyPartition(SelectionResolver.NavigateProcess(75006));
							// Thickness follows the same two-measurement rule as the string
							// methods, and the pen uses three quarters of it.
							double lineWidth = firstWidth == secondWidth ? firstWidth / 10 : firstWidth / 3;

							PdfPen pen = new PdfPen(textBlock.TextColor.Color, lineWidth * 0.75);

							BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);

							if (textBlock.Font.Underline)
							{
								// The underline sits one and a half thicknesses from the baseline.
								FileManager.SelectVector(cosContentStream.InternalStream, blockoffquantities, textBlockY + lineWidth * 1.5);
								FileManager.GenerateAspect(cosContentStream.InternalStream, blockoffquantities + textBlockWidth, textBlockY + lineWidth * 1.5);
							}

							if (textBlock.Font.Strikethrough)
							{
								// Strikethrough uses StrikethroughOffset when non-zero, else half
								// of ChangeResource.
								double offset = textBlock.Font.StrikethroughOffset == 0 ? textBlock.Font.ChangeResource / 2 : textBlock.Font.StrikethroughOffset;
								FileManager.SelectVector(cosContentStream.InternalStream, blockoffquantities, textBlockY - offset);
								FileManager.GenerateAspect(cosContentStream.InternalStream, blockoffquantities + textBlockWidth, textBlockY - offset);
							}

							// One stroke call paints both segments when a block has underline and
							// strikethrough together.
							FileManager.ReplaceStub(cosContentStream.InternalStream);
						}
					}

					blockoffquantities += textBlockWidth;

					for (int j = 0; j < 2; j++)
					{
						double deltaY = 0d;
						List<PdfFormattedTextBlock> sub = null;

						if (j == 0)
						{
							sub = textBlock.Superscript;
							deltaY = textBlock.DisposeServer;
						}
						else
						{
							sub = textBlock.Subscript;
							deltaY = textBlock.SortContext;
						}

						double offX = blockoffquantities;

						for (int k = 0; k < sub.Count; k++)
						{
							PdfFormattedTextBlock subTextBlock = sub[k];
							double subWidth = subTextBlock.UpdateGroup;

							if (subTextBlock.TextColor != null && subTextBlock.TextColor.Color != null)
							{
								if (subTextBlock.Font.Underline || subTextBlock.Font.Strikethrough)
								{
									double firstWidth = subTextBlock.Font.CopyPartition(SelectionResolver.NavigateProcess(75003));
									double secondWidth = subTextBlock.Font.CopyPartition(SelectionResolver.NavigateProcess(75006));
									double lineWidth = firstWidth == secondWidth ? firstWidth / 10 : firstWidth / 3;

									PdfPen pen = new PdfPen(subTextBlock.TextColor.Color, lineWidth * 0.75);

									BatchBuildTreeNode.PublishLine(cosContentStream.InternalStream, pen, graphicsContainer);

									if (subTextBlock.Font.Underline)
									{
										FileManager.SelectVector(cosContentStream.InternalStream, offX, -deltaY + textBlockY + lineWidth * 1.5);
										FileManager.GenerateAspect(cosContentStream.InternalStream, offX + subWidth, -deltaY + textBlockY + lineWidth * 1.5);
									}

									// Sub-block strikethrough always uses half of ChangeResource
									// and ignores StrikethroughOffset.
									if (subTextBlock.Font.Strikethrough)
									{
										FileManager.SelectVector(cosContentStream.InternalStream, offX, -deltaY + textBlockY - subTextBlock.Font.ChangeResource / 2);
										FileManager.GenerateAspect(cosContentStream.InternalStream, offX + subWidth, -deltaY + textBlockY - subTextBlock.Font.ChangeResource / 2);
									}

									FileManager.ReplaceStub(cosContentStream.InternalStream);
								}
							}

							offX += subWidth;
						}
					}

					blockoffquantities += textBlockAdvancedWidth;

					blockCount++;
				}

				if (i < lines.Count - 1)
				{
					if (lines[i].FreeAddin)
					{
						textBlockY += lines[i].ConnectDeployment.SpacingAfter;
						textBlockY += lines[i + 1].UpdateGroup;
					}
					else
					{
						switch (lines[i + 1].ConnectDeployment.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								{
									textBlockY += lines[i + 1].UpdateGroup;
									break;
								}
							case PdfFormattedParagraphLineSpacing.Exact:
								{
									textBlockY += lines[i + 1].ConnectDeployment.LineSpacing;
									break;
								}
							case PdfFormattedParagraphLineSpacing.Multiple:
								{
									textBlockY += lines[i + 1].UpdateGroup * lines[i + 1].ConnectDeployment.LineSpacing;
									break;
								}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds a link annotation for each block or sub-block that has an Action, using the same
		/// layout walk as the drawing passes. Nothing is added when the container is not a PdfPage.
		/// </summary>
		private void AddLinkAnnotations(DomainQueue lines, double x, double y, int lineCount, double contentWidth, PdfStructureElement defaultStructureElement)
		{
			PdfFormattedTextBlock textBlock = null;
			PdfFormattedBlockCollection blocks = null;
			PdfStructureElement structureElement;

			double blockoffquantities = 0d;
			double textBlockY = 0d;

			int blockCount = 0;

			for (int i = 0; i < lineCount; i++)
			{
				blocks = lines[i].BuildFile;
				blockoffquantities = lines[i].NavigateForm;

				if (lines[i].ChangeResource)
				{
					textBlockY += lines[i].ConnectDeployment.SpacingBefore;
				}

				blockCount = 0;

				while (blockCount < blocks.Count)
				{
					textBlock = (PdfFormattedTextBlock)blocks[blockCount];

					double textBlockWidth;

					if (lines[i].ConnectDeployment.HorizontalAlign == PdfStringHorizontalAlign.Justified && !(lines[i].FreeAddin || lines[i].OrderForm))
					{
						textBlockWidth = textBlock.ExitGroup;
					}
					else
					{
						textBlockWidth = textBlock.UpdateGroup;
					}

					double textBlockAdvancedWidth = Math.Max(textBlock.CopyPartition, textBlock.HideTextFile);

					textBlockWidth -= textBlockAdvancedWidth;

					if (textBlock.Action != null)
					{
						// A GroupInvoker block was pushed to the right edge, so its link spans
						// from its x position to the content width.
						if (textBlock is GroupInvoker)
						{
							textBlockWidth = contentWidth - blockoffquantities;
						}

						PdfPage page = graphicsContainer as PdfPage;

						if (page != null)
						{
							PdfLinkAnnotation linkAnnotation = new PdfLinkAnnotation();
							// The annotation joins the page's list first and is configured
							// afterwards: invisible border, the block's action, no highlight.
							page.Annotations.Add(linkAnnotation);

							linkAnnotation.Border = new PdfAnnotationBorder();
							linkAnnotation.Border.Width = 0;
							linkAnnotation.Border.Color = null;
							linkAnnotation.Action = textBlock.Action;
							linkAnnotation.HighlightStyle = PdfLinkAnnotationHighlightStyle.None;

							// The rectangle covers the full line height above the baseline: x +
							// block x, y + baseline - line height, block width, line height.
							linkAnnotation.VisualRectangle = new PdfVisualRectangle(x + blockoffquantities, y + textBlockY - lines[i].UpdateGroup, textBlockWidth, lines[i].UpdateGroup);
							linkAnnotation.Contents = textBlock.Text;

							// Structure element lookup falls back from the block to its paragraph
							// and then to the content's element.
							structureElement = textBlock.StructureElement;

							if (structureElement == null)
							{
								structureElement = lines[i].ConnectDeployment.StructureElement;

								if (structureElement == null)
								{
									structureElement = defaultStructureElement;
								}
							}

							// The annotation is added to the element as an object reference on
							// this page and, when the document has a structure tree, mapped there
							// as well.
							if (structureElement != null)
							{
								PdfObjectReference reference = new PdfObjectReference();
								reference.Page = page;
								reference.Stream = linkAnnotation.CosDictionary as PdfCosDictionaryContainer;

								structureElement.AppendChild(reference);

								if (page.Document != null)
								{
									if (page.Document.StructureTree != null)
									{
										page.Document.StructureTree.MapObjectReference(linkAnnotation, structureElement);
									}
								}
							}
						}
					}

					blockoffquantities += textBlockWidth;

					for (int j = 0; j < 2; j++)
					{
						double deltaY = 0d;
						List<PdfFormattedTextBlock> sub = null;

						if (j == 0)
						{
							sub = textBlock.Superscript;
							deltaY = textBlock.DisposeServer;
						}
						else
						{
							sub = textBlock.Subscript;
							deltaY = textBlock.SortContext;
						}

						double offX = blockoffquantities;

						for (int k = 0; k < sub.Count; k++)
						{
							PdfFormattedTextBlock subTextBlock = sub[k];
							double subWidth = subTextBlock.UpdateGroup;

							if (subTextBlock.Action != null)
							{
								PdfPage page = graphicsContainer as PdfPage;

								if (page != null)
								{
									PdfLinkAnnotation linkAnnotation = new PdfLinkAnnotation();
									page.Annotations.Add(linkAnnotation);

									linkAnnotation.Border = new PdfAnnotationBorder();
									linkAnnotation.Border.Width = 0;
									linkAnnotation.Border.Color = null;
									linkAnnotation.Action = subTextBlock.Action;
									linkAnnotation.HighlightStyle = PdfLinkAnnotationHighlightStyle.None;

									// Sub-block links use the shifted baseline and the sub-block's
									// BuildFile height; their element lookup starts one level
									// further down, at the sub-block.
									linkAnnotation.VisualRectangle = new PdfVisualRectangle(x + offX, -deltaY + y + textBlockY - subTextBlock.BuildFile, subWidth, subTextBlock.BuildFile);
									linkAnnotation.Contents = subTextBlock.Text;

									structureElement = subTextBlock.StructureElement;

									if (structureElement == null)
									{
										structureElement = textBlock.StructureElement;

										if (structureElement == null)
										{
											structureElement = lines[i].ConnectDeployment.StructureElement;

											if (structureElement == null)
											{
												structureElement = defaultStructureElement;
											}
										}
									}

									if (structureElement != null)
									{
										PdfObjectReference reference = new PdfObjectReference();
										reference.Page = page;
										reference.Stream = linkAnnotation.CosDictionary as PdfCosDictionaryContainer;

										structureElement.AppendChild(reference);

										if (page.Document != null)
										{
											if (page.Document.StructureTree != null)
											{
												page.Document.StructureTree.MapObjectReference(linkAnnotation, structureElement);
											}
										}
									}
								}
							}

							offX += subWidth;
						}
					}

					blockoffquantities += textBlockAdvancedWidth;

					blockCount++;
				}

				if (i < lines.Count - 1)
				{
					if (lines[i].FreeAddin)
					{
						textBlockY += lines[i].ConnectDeployment.SpacingAfter;
						textBlockY += lines[i + 1].UpdateGroup;
					}
					else
					{
						switch (lines[i + 1].ConnectDeployment.LineSpacingMode)
						{
							case PdfFormattedParagraphLineSpacing.Single:
								{
									textBlockY += lines[i + 1].UpdateGroup;
									break;
								}
							case PdfFormattedParagraphLineSpacing.Exact:
								{
									textBlockY += lines[i + 1].ConnectDeployment.LineSpacing;
									break;
								}
							case PdfFormattedParagraphLineSpacing.Multiple:
								{
									textBlockY += lines[i + 1].UpdateGroup * lines[i + 1].ConnectDeployment.LineSpacing;
									break;
								}
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws shading on the page.
		/// </summary>
		/// <param name="shading">Shading objet.</param>
		public void DrawShading(PdfShading shading)
		{
			// A null shading throws before any resource is registered.
			if (shading == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(75066), SelectionResolver.NavigateProcess(75081));
			}

			// The shading is registered as a container resource, and its name is written with
			// DeleteEmulator.
			string resourceName = graphicsContainer.SortCondition(shading);
			FileManager.DeleteEmulator(cosContentStream.InternalStream, resourceName);
		}

		/// <summary>
		/// Sets current clipping path to the intersection of the current clipping path and the specified path
		/// using PdfFillMode.NonZeroWinding rule.
		/// </summary>
		/// <param name="path">Clipping path to intersect with the current clipping path.</param>
		public void SetClip(PdfPath path)
		{
			SetClip(path, PdfFillMode.NonZeroWinding);
		}

		/// <summary>
		/// Sets current clipping path to the intersection of the current clipping path and the specified path.
		/// </summary>
		/// <param name="path">Clipping path to intersect with the current clipping path.</param>
		/// <param name="fillMode">Algorithm to determine what is inside or outside the path.</param>
		public void SetClip(PdfPath path, PdfFillMode fillMode)
		{
			if (path == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(74456), SelectionResolver.NavigateProcess(74465));
			}

			// The path is written and then intersected with the clip; no painting call follows, so
			// the path is not drawn.
			path.BatchBuildTreeNode.WriteTo(cosContentStream.InternalStream);

			// ViewTreeNode is the non-zero winding clip, and CopyPartition is used for any other
			// fill mode.
			if (fillMode == PdfFillMode.NonZeroWinding)
			{
				FileManager.ViewTreeNode(cosContentStream.InternalStream);
			}
			else
			{
				FileManager.CopyPartition(cosContentStream.InternalStream);
			}
		}

		/// <summary>
		/// Saves the graphics state.
		/// </summary>
		public void SaveGraphicsState()
		{
			// The pushed state is a copy of the current one, so later PublishLine calls change the
			// copy and the restore returns to the older values.
			PdfGraphicsState currentState = PdfGraphicsState.Create(BatchBuildTreeNode);
			graphicsState.Push(currentState);
			FileManager.NavigateForm(cosContentStream.InternalStream);
		}

		/// <summary>
		/// Restores the graphics state.
		/// </summary>
		public void RestoreGraphicsState()
		{
			// The base state must remain, so restoring without a matching save throws instead of
			// emptying the stack.
			if (graphicsState.Count == 1)
			{
				throw new InvalidOperationException(SelectionResolver.NavigateProcess(75128));
			}

			// The restore command is written before the pop, so the stream and the stack stay
			// paired.
			FileManager.InsertWindow(cosContentStream.InternalStream);
			PdfGraphicsState oldState = graphicsState.Pop();
		}

		/// <summary>
		/// Compresses the content stream.
		/// </summary>
		public virtual void CompressAndClose()
		{
			// The filter name is set together with compressing the stream; ResolveServer clears
			// both.
			cosContentStream[PdfNames.Filter] = PdfNames.FlateDecode;
			cosContentStream.InternalStream = Filter.BatchBuildTreeNode(cosContentStream.InternalStream);
		}

		/// <summary>
		/// Sets the extended graphics state.
		/// </summary>
		/// <param name="extendedGraphicState">Extended graphics state.</param>
		public void SetExtendedGraphicState(PdfExtendedGraphicState extendedGraphicState)
		{
			// The state dictionary is registered as a container resource, and its name is written
			// with ConnectDeployment.
			string resourceName = graphicsContainer.JoinQueue(extendedGraphicState);
			FileManager.ConnectDeployment(cosContentStream.InternalStream, resourceName);
		}

		/// <summary>
		/// Applies the specified matrix to the transformation matrix in the graphics state.
		/// </summary>
		public void MultiplyTransform(double m11, double m12, double m21, double m22, double tx, double ty)
		{
			// The six values are written as a matrix concatenated with the current transform; the
			// transform helpers below all go through here.
			FileManager.FreeAddin(cosContentStream.InternalStream, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Applies the specified translation vector to the transformation matrix in the graphics state.
		/// </summary>
		public void TranslateTransform(double tx, double ty)
		{
			MultiplyTransform(1, 0, 0, 1, tx, ty);
		}

		/// <summary>
		/// Applies the specified scale vector to the transformation matrix in the graphics state.
		/// </summary>
		public void ScaleTransform(double sx, double sy)
		{
			MultiplyTransform(sx, 0, 0, sy, 0, 0);
		}

		/// <summary>
		/// Applies the specified rotation vector to the transformation matrix in the graphics state.
		/// </summary>
		public void RotateTransform(double rotate)
		{
			// The angle is in degrees and negated, and sin and cos are rounded to float before
			// use. Rotate 90 gives sin -1 and cos about 0, so the matrix is (0, -1, 1, 0).
			float sin = (float)Math.Sin(-rotate * Math.PI / 180);
			float cos = (float)Math.Cos(-rotate * Math.PI / 180);

			MultiplyTransform(cos, sin, -sin, cos, 0, 0);
		}

		/// <summary>
		/// The barcode receives its position and this graphics object, then renders itself through
		/// it.
		/// </summary>
		public void DrawBarcode(PdfBarcode barcode, double x, double y)
		{
			barcode.JoinDevice = x;
			barcode.CopySymbol = y;
			barcode.TestForm = this;
			barcode.Render();
		}

		/// <summary>
		/// Draws the specified PdfFormXObject object at the specified location and with the specified size.
		/// </summary>
		public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height)
		{
			DrawFormXObject(formXObject, x, y, width, height, 0, PdfFlipDirection.NoFlip);
		}

		/// <summary>
		/// Draws the specified PdfFormXObject object at the specified location and with the specified size.
		/// </summary>
		public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, double rotation)
		{
			DrawFormXObject(formXObject, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
		}

		/// <summary>
		/// Draws the specified PdfFormXObject object at the specified location and with the specified size.
		/// </summary>
		public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, PdfFlipDirection flipDirection)
		{
			DrawFormXObject(formXObject, x, y, width, height, 0, flipDirection);
		}

		/// <summary>
		/// Draws the specified PdfFormXObject object at the specified location and with the specified size.
		/// </summary>
		public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
		{
			if (formXObject == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(75191), SelectionResolver.NavigateProcess(75214));
			}

			// Only zero sizes are rejected, because the target size is divided by the form size to
			// get the scale.
			if (width == 0)
			{
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(75042), SelectionResolver.NavigateProcess(75267));
			}
			if (height == 0)
			{
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(75053), SelectionResolver.NavigateProcess(75334));
			}

			// An SVG drawing whose DisableConfig is false is rendered into its own content before
			// being registered.
			PdfSvgDrawing svg = formXObject as PdfSvgDrawing;

			if (svg != null)
			{
				if (svg.DisableConfig == false)
				{
					svg.RenderSvgDrawing();
				}
			}

			// The form's content container is registered as a resource of this container, and the
			// returned name is what gets drawn.
			string resourceName = graphicsContainer.IncreaseProcess(formXObject.ContentStreamContainer);

			int vFlip = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
			int hFlip = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

			bool structureElementBegun = false;

			// As with images, the form's structure element is opened here only when it has no
			// children yet.
			if (formXObject.StructureElement != null)
			{
				if (formXObject.StructureElement.Children == null)
				{
					BeginStructureElement(formXObject.StructureElement);
					structureElementBegun = true;
				}
			}

			// Scale is target size over form size: a 100-wide form drawn 50 wide gets 0.5. The
			// last argument marks PdfPageContent forms.
			FileManager.ExtractDirectory(cosContentStream.InternalStream, resourceName, x, y, width, height, rotation, width / formXObject.Width, height / formXObject.Height, vFlip, hFlip, formXObject is PdfPageContent);

			if (structureElementBegun)
			{
				EndStructureElement();
			}
		}

		/// <summary>
		/// Begins a generic marked content sequence.
		/// </summary>
		/// <param name="tag">name that shall encode the role of the enclosed element or artifact.</param>
		public void BeginMarkedContent(string tag)
		{
			// Writes the opening of a marked-content sequence with just a tag; every opening needs
			// a later EndMarkedContent.
			FileManager.ExitWindow(cosContentStream.InternalStream, tag);
		}

		/// <summary>
		/// Begins a generic marked content sequence.
		/// </summary>
		/// <param name="tag">name that shall encode the role of the enclosed element or artifact.</param>
		/// <param name="inlineDictionary">property list (PDF dictionary) that shall be associated with content marked by a BDC operator</param>
		public void BeginMarkedContent(string tag, PdfCosDictionary inlineDictionary)
		{
			FileManager.ExitWindow(cosContentStream.InternalStream, tag, inlineDictionary);
		}

		/// <summary>
		/// Begins an artifact marked content sequence.
		/// </summary>
		public void BeginArtifactMarkedContent()
		{
			// Artifact sequences carry a properties dictionary whose Type is Layout.
			PdfCosDictionary properties = new PdfCosDictionary();
			properties[PdfNames.Type] = PdfNames.Layout;

			BeginMarkedContent(SelectionResolver.NavigateProcess(75403), properties);
		}

		/// <summary>
		/// Ends a marked content sequence.
		/// </summary>
		public void EndMarkedContent()
		{
			// Closes the most recently opened marked-content sequence, whether generic, artifact
			// or structure.
			FileManager.ReduceWindow(cosContentStream.InternalStream);
		}

		/// <summary>
		/// Begins marked content sequence belonging to provided logical structure element.
		/// </summary>
		/// <param name="structureElement">Logical structure element to map marked content sequence to.</param>
		public void BeginStructureElement(PdfStructureElement structureElement)
		{
			// Opens a marked-content sequence tied to a structure element and uses up one
			// marked-content id. The element needs a non-empty Type.
			if (structureElement == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(75422));
			}

			if (string.IsNullOrEmpty(structureElement.Type))
			{
				throw new ArgumentException(SelectionResolver.NavigateProcess(75487));
			}

			// An element with no page or with this container as its page is bound to this page and
			// gets the id directly, compared by reference.
			if (structureElement.Page == null || (object)structureElement.Page == (object)graphicsContainer)
			{
				structureElement.Page = graphicsContainer as PdfPage;
				// When the container is not a PdfPage, the element's Page becomes null through the
				// as cast.
				structureElement.AppendChild(new PdfMarkedContentSequenceIdentifier(mcidCount));
			}
			else
			{
				// An element already bound to another page gets a marked-content reference naming
				// this page and id instead.
				PdfMarkedContentReference markedContentReference = new PdfMarkedContentReference();
				markedContentReference.Page = graphicsContainer as PdfPage;
				markedContentReference.Identifier = mcidCount;

				structureElement.AppendChild(markedContentReference);
			}

			PdfCosDictionary properties = new PdfCosDictionary();
			properties[PdfNames.MCID] = new PdfCosNumber(mcidCount);

			// The tag is a fixed prefix string followed by the element's Type, and the properties
			// carry the MCID.
			BeginMarkedContent(SelectionResolver.NavigateProcess(131) + structureElement.Type, properties);
			// The container records which element owns this id.
			graphicsContainer.MapMarkedContentIdentifierToStructureElement(mcidCount, structureElement);

			// The counter moves only after the id has been used in the child, the properties and
			// the mapping.
			mcidCount++;
		}

		/// <summary>
		/// Begins marked content sequence belonging to logical structure.
		/// </summary>
		/// <param name="structureElementType">Type of the logical structure element.</param>
		/// <param name="properties">Properties of the logical structure element.</param>
		public PdfMarkedContentSequenceIdentifier BeginStructureElement(string structureElementType, PdfCosDictionary properties)
		{
			// Opens a structure sequence from a type and optional properties without touching the
			// structure tree; the returned identifier lets the caller attach it.
			if (string.IsNullOrEmpty(structureElementType))
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(75635));
			}

			if (properties == null)
			{
				properties = new PdfCosDictionary();
			}

			// An MCID already in the properties is reused and does not advance the counter;
			// otherwise the next id is taken and written into them.
			int mid = properties.ListActivator(PdfNames.MCID, -1);

			if (mid == -1)
			{
				mid = mcidCount++;
				properties[PdfNames.MCID] = new PdfCosNumber(mid);
			}

			// The same prefix used by the element overload is added only when missing, so a type
			// passed with the prefix is not doubled.
			if (!structureElementType.StartsWith(SelectionResolver.NavigateProcess(131)))
			{
				structureElementType = SelectionResolver.NavigateProcess(131) + structureElementType;
			}

			BeginMarkedContent(structureElementType, properties);

			return new PdfMarkedContentSequenceIdentifier(mid);
		}

		/// <summary>
		/// Ends marked content sequence belonging to logical structure.
		/// </summary>
		public void EndStructureElement()
		{
			// Structure sequences close the same way as any other marked content.
			EndMarkedContent();
		}
		#endregion

		#region private fields

		/// <summary>
		/// Scratch buffer reused by every text write; exposed internally as EditAspect.
		/// </summary>
		private byte[] textBuffer;
		private byte[] charBuffer;
		/// <summary>
		/// Next marked-content id handed out by BeginStructureElement; exposed as BuildPage and not
		/// reset by ResolveServer.
		/// </summary>
		protected int mcidCount;

		/// <summary>
		/// Owner of the stream and of its resources; link annotations are added only when it is a
		/// PdfPage.
		/// </summary>
		protected PdfContentStreamContainer graphicsContainer;

		protected PdfCosStream cosContentStream;
        /// <summary>
        /// Graphics state stack whose top is the current state; it always holds at least one entry.
        /// </summary>
        protected Stack<PdfGraphicsState> graphicsState;

		#endregion
	}
}
