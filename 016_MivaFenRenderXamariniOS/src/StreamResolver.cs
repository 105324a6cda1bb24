/*
 * Turns path geometry into scanline coverage. Double coordinates become fixed point at 256 units
 * per pixel and go as move and line steps to the GroupEventArgs cell generator, with each segment
 * clipped against clipBox when clipping is on. OpenPath finishes the geometry, then each
 * RemoveCommand call turns the cells of the next non-empty line into alpha values in an
 * EditorLayout. SelectVector outlines strokes, dashed or not, and sends them down the same route;
 * InsertWindow resets the state between shapes.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class StreamResolver
	{
		private enum PathState
		{
			None,
			Open,
			Closed
		}

		private enum FixedPoint
		{
			One = 256,
			MaxAlpha = 255,
			Two = 512,
			Mask = 511
		}

		private QueueEditor queueEditor;

		private ClientSite clientSite;

		private ProjectDesigner strokeDesigner;

		private EditorLoader strokeLoader;

		private const int StateNone = 0;

		private const int StateOpen = 1;

		private const int StateClosed = 2;

		private MivaFen.Graphics.PdfFillMode fillMode;

		private int startX;

		private int startY;

		private int firstX;

		private int firstY;

		private int lastX;

		private int lastY;

		/// <summary>
		/// Outcode of lastX/lastY against clipBox, compared with each new point's outcode in
		/// EditActivity.
		/// </summary>
		private int lastOutcode;

		/// <summary>
		/// None: no subpath started; Open: a subpath is being drawn from startX/startY; Closed: it
		/// has been joined back to its start.
		/// </summary>
		private PathState pathState;

		private MivaFen.Rendering.Core.BoundingBox clipBox;

		private bool clipEnabled;

		private int currentLine;

		internal GroupEventArgs generatorID;

		internal MivaFen.Graphics.PdfFillMode NavigateForm
		{
			get
			{
				return fillMode;
			}
			set
			{
				fillMode = value;
			}
		}

		internal StreamResolver(GroupEventArgs generator)
		{
			fillMode = MivaFen.Graphics.PdfFillMode.NonZeroWinding;
			startX = 0;
			startY = 0;
			pathState = PathState.None;
			clipEnabled = false;
			clipBox = new MivaFen.Rendering.Core.BoundingBox();
			generatorID = generator;
			queueEditor = new QueueEditor();
			clientSite = new ClientSite();
			strokeDesigner = new ProjectDesigner(queueEditor, clientSite);
			strokeLoader = new EditorLoader();
		}

		internal void InsertWindow()
		{
			generatorID.ConnectDeployment();
			fillMode = MivaFen.Graphics.PdfFillMode.NonZeroWinding;
			startX = 0;
			startY = 0;
			pathState = PathState.None;
			clipEnabled = false;
			pathState = PathState.None;
			queueEditor.ResolveServer();
			clientSite.ResolveServer();
		}

		internal void ViewTreeNode(double x1, double y1, double x2, double y2)
		{
			// Clip edges use the same 256-per-pixel fixed point as the points, e.g. 10.5 becomes
			// 2688.
			clipBox.X1 = (int)(x1 * 256.0);
			clipBox.Y1 = (int)(y1 * 256.0);
			clipBox.X2 = (int)(x2 * 256.0);
			clipBox.Y2 = (int)(y2 * 256.0);
			clipEnabled = true;
		}

		internal void CopyPartition(double x, double y, int command)
		{
			// Commands for which Activator.ViewTreeNode holds close the subpath, OrderForm ones
			// begin a new subpath at the point, UpdateGroup ones add a segment, and any other
			// command is ignored.
			if (Activator.ViewTreeNode(command))
			{
				SortContext();
				return;
			}
			if (Activator.OrderForm(command))
			{
				DisposeServer((int)(x * 256.0), (int)(y * 256.0));
				return;
			}
			if (!Activator.UpdateGroup(command))
			{
				return;
			}
			HideTextFile((int)(x * 256.0), (int)(y * 256.0));
		}

		internal void DisposeServer(int x, int y)
		{
			if (clipEnabled)
			{
				if (generatorID.BuildFile)
				{
					MivaFen.Graphics.PdfFillMode mode = fillMode;
					InsertWindow();
					fillMode = mode;
					clipEnabled = true;
				}
				if (pathState == PathState.Open)
				{
					SortContext();
				}
				lastX = (firstX = x);
				lastY = (firstY = y);
				pathState = PathState.None;
				// A start point outside the clip box is not sent to the generator; EditActivity
				// begins the subpath later, where a segment enters the box.
				lastOutcode = DeleteEmulator(x, y, clipBox);
				if (lastOutcode != 0)
				{
					return;
				}
				AttachIcon(x, y);
			}
			else
			{
				AttachIcon(x, y);
			}
		}

		internal void HideTextFile(int x, int y)
		{
			if (clipEnabled)
			{
				EditActivity(x, y);
			}
			else
			{
				EnableForm(x, y);
			}
		}

		internal void SortContext()
		{
			if (pathState != PathState.Open)
			{
				return;
			}
			if (clipEnabled)
			{
				EditActivity(firstX, firstY);
			}
			ProcessNetwork();
		}

		internal int ReduceOutline(int coverage, bool aliased)
		{
			// Coverage combines cover << 9 with area, so shifting right by 9 yields alpha on a
			// 0–256 scale; the sign is dropped because it only reflects winding direction.
			int alpha = coverage >> 9;
			if (alpha < 0)
			{
				alpha = -alpha;
			}
			if (fillMode == MivaFen.Graphics.PdfFillMode.EvenOdd)
			{
				// Even-odd folds the value modulo 512, e.g. 300 becomes 212 and 512 becomes 0, so
				// overlapping areas cancel.
				alpha &= 0x1FF;
				if (alpha > 256)
				{
					alpha = 512 - alpha;
				}
			}
			if (aliased)
			{
				// Aliased output is all or nothing, switching at half coverage.
				alpha = ((alpha > 127) ? 255 : 0);
			}
			if (alpha > 255)
			{
				alpha = 255;
			}
			return alpha;
		}

		internal bool OpenPath()
		{
			SortContext();
			generatorID.ViewTreeNode();
			if (generatorID.ExitGroup == null)
			{
				return false;
			}
			currentLine = generatorID.syncObjectSet;
			return true;
		}

		internal bool RemoveCommand(EditorLayout layout, bool aliased, double opacity)
		{
			bool hasLine = true;
			while (hasLine)
			{
				// The sweep ends after line generatorID.valuesEnabled; each true result leaves
				// exactly one non-empty line in the layout.
				if (currentLine > generatorID.valuesEnabled)
				{
					hasLine = false;
					break;
				}
				layout.OrderForm(currentLine);
				ProcessStack cell = generatorID.CopyPartition((uint)currentLine);
				int cover = 0;
				int scaledCover = 0;
				while (cell != null)
				{
					int x = cell.nodeInitialized;
					int area = cell.sessionLength;
					// cover is a running sum along the line, while area belongs only to the cell's
					// own pixel; consecutive cells sharing an x are merged first.
					cover += cell.childId;
					while ((cell = cell.containerSet) != null && cell.nodeInitialized == x)
					{
						area += cell.sessionLength;
						cover += cell.childId;
					}
					if (area != 0)
					{
						scaledCover = (int)((double)cover * opacity);
						int alpha = ReduceOutline((scaledCover << 9) - area, aliased);
						if (alpha != 0)
						{
							layout.UpdateGroup(x, alpha);
						}
						x++;
					}
					// Pixels between this cell and the next cell's x all get the same alpha from
					// the accumulated cover, written as one run.
					if (cell != null && cell.nodeInitialized > x)
					{
						scaledCover = (int)((double)cover * opacity);
						int alpha = ReduceOutline(scaledCover << 9, aliased);
						if (alpha != 0)
						{
							layout.ExitGroup(x, cell.nodeInitialized - x, alpha);
						}
					}
				}
				// Lines that produced no run are skipped, so callers only see lines with pixels.
				if (layout.FreeAddin() != 0)
				{
					break;
				}
				currentLine++;
			}
			if (hasLine)
			{
				layout.PrintControl(currentLine);
				currentLine++;
			}
			return hasLine;
		}

		internal void ReplaceStub(ServerEditor path, int start = 0)
		{
			double x = 0.0;
			double y = 0.0;
			path.CloseMenuItem(start);
			int command;
			while (!Activator.PrintControl(command = path.BuildFile(ref x, ref y)))
			{
				CopyPartition(x, y, command);
			}
		}

		internal void DetachActivator(EditorLoader path, MivaFen.Graphics.PdfMatrix matrix)
		{
			double x = 0.0;
			double y = 0.0;
			path.CloseMenuItem(0);
			int command;
			while (!Activator.PrintControl(command = path.BuildFile(ref x, ref y)))
			{
				matrix.TransformPoint(ref x, ref y);
				CopyPartition(x, y, command);
			}
		}

		private void AttachIcon(int x, int y)
		{
			if (pathState == PathState.Open)
			{
				ProcessNetwork();
			}
			generatorID.NavigateForm(x, y);
			startX = x;
			startY = y;
			pathState = PathState.Open;
		}

		private void EnableForm(int x, int y)
		{
			if (pathState != PathState.None)
			{
				generatorID.InsertWindow(x, y);
				pathState = PathState.Open;
			}
		}

		internal void ProcessNetwork()
		{
			if (pathState == PathState.Open)
			{
				generatorID.InsertWindow(startX, startY);
				pathState = PathState.Closed;
			}
		}

		internal void EditActivity(int x, int y)
		{
			int outcode = DeleteEmulator(x, y, clipBox);
			// Same outcode: if both points are inside, the point is added; if both are outside in
			// the same region, the segment is dropped.
			if (lastOutcode == outcode)
			{
				if (outcode == 0)
				{
					if (pathState == PathState.None)
					{
						AttachIcon(x, y);
					}
					else
					{
						EnableForm(x, y);
					}
				}
			}
			else
			{
				// Otherwise the segment from the last point is clipped, and the up to three points
				// from JoinProject are added in order, the first starting a subpath if none is
				// open.
				int[] pointsX = new int[4];
				int[] pointsY = new int[4];
				int count = JoinProject(lastX, lastY, x, y, clipBox, pointsX, pointsY);
				int index = 0;
				while (count-- > 0)
				{
					if (pathState == PathState.None)
					{
						AttachIcon(pointsX[index], pointsY[index]);
					}
					else
					{
						EnableForm(pointsX[index], pointsY[index]);
					}
					index++;
				}
			}
			lastOutcode = outcode;
			lastX = x;
			lastY = y;
		}

		internal int DeleteEmulator(int x, int y, MivaFen.Rendering.Core.BoundingBox box)
		{
			// Bits: 1 for x > X2, 2 for y > Y2, 4 for x < X1, 8 for y < Y1; e.g. a point left of
			// the box with y beyond Y2 gives 6.
			int left = ((x < box.X1) ? 1 : 0);
			int top = ((y < box.Y1) ? 1 : 0);
			int right = ((x > box.X2) ? 1 : 0);
			int bottom = ((y > box.Y2) ? 1 : 0);
			return right | (bottom << 1) | (left << 2) | (top << 3);
		}

		internal int JoinProject(int x1, int y1, int x2, int y2, MivaFen.Rendering.Core.BoundingBox box, int[] pointsX, int[] pointsY)
		{
			int index = 0;
			double dx = x2 - x1;
			double dy = y2 - y1;
			int count = 0;
			if (dx == 0.0)
			{
				dx = ((x1 > box.X1) ? (-1E-30f) : 1E-30f);
			}
			float nearX;
			float farX;
			if (dx > 0.0)
			{
				nearX = box.X1;
				farX = box.X2;
			}
			else
			{
				nearX = box.X2;
				farX = box.X1;
			}
			// enterX and enterY are the fractions along the segment (0 at the start, 1 at the end)
			// where it reaches the near vertical and horizontal edges; a zero delta was replaced
			// by ±1e-30 so these stay very large instead of dividing by zero.
			double enterX = (nearX - x1) / dx;
			if (dy == 0.0)
			{
				dy = ((y1 > box.Y1) ? (-1E-30f) : 1E-30f);
			}
			double nearY;
			double farY;
			if (dy > 0.0)
			{
				nearY = box.Y1;
				farY = box.Y2;
			}
			else
			{
				nearY = box.Y2;
				farY = box.Y1;
			}
			double enterY = (nearY - (double)y1) / dy;
			double firstEnter;
			double secondEnter;
			if (enterX < enterY)
			{
				firstEnter = enterX;
				secondEnter = enterY;
			}
			else
			{
				firstEnter = enterY;
				secondEnter = enterX;
			}
			// Example with box 0..100 on both axes and segment (-50,50) to (50,50): enterX is 0.5
			// and enterY is hugely negative, so no corner is added. The entry point (0,50) is
			// added, and since the exit lies beyond the end, the endpoint (50,50) follows,
			// returning 2.
			if (firstEnter <= 1.0)
			{
				// If both near edges are reached only after the start, the near corner is emitted
				// so the outline runs along the box.
				if (firstEnter > 0.0)
				{
					pointsX[index] = (int)nearX;
					pointsY[index] = (int)nearY;
					index++;
					count++;
				}
				if (secondEnter <= 1.0)
				{
					double exitX = (farX - x1) / dx;
					double exitY = (farY - (double)y1) / dy;
					double firstExit = ((exitX < exitY) ? exitX : exitY);
					if (secondEnter > 0.0 || firstExit > 0.0)
					{
						if (secondEnter <= firstExit)
						{
							if (secondEnter > 0.0)
							{
								if (enterX > enterY)
								{
									pointsX[index] = (int)(nearX + 0.5);
									pointsY[index] = (int)((double)y1 + dy * enterX + 0.5);
								}
								else
								{
									pointsX[index] = (int)((double)x1 + dx * enterY + 0.5);
									pointsY[index] = (int)(nearY + 0.5);
								}
								index++;
								count++;
							}
							if (firstExit < 1.0)
							{
								if (exitX < exitY)
								{
									pointsX[index] = (int)((double)farX + 0.5);
									pointsY[index] = (int)((double)y1 + dy * exitX + 0.5);
								}
								else
								{
									pointsX[index] = (int)((double)x1 + dx * exitY + 0.5);
									pointsY[index] = (int)(farY + 0.5);
								}
							}
							else
							{
								pointsX[index] = x2;
								pointsY[index] = y2;
							}
							index++;
							count++;
						}
						else
						{
							// When the second entry comes after the first exit, the segment misses
							// the interior, so a far corner is emitted instead.
							if (enterX > enterY)
							{
								pointsX[index] = (int)(nearX + 0.5);
								pointsY[index] = (int)(farY + 0.5);
							}
							else
							{
								pointsX[index] = (int)((double)farX + 0.5);
								pointsY[index] = (int)(nearY + 0.5);
							}
							index++;
							count++;
						}
					}
				}
			}
			return count;
		}

		internal double SelectVector(ServerEditor path, MivaFen.Rendering.Core.StrokeContext stroke, MivaFen.Graphics.PdfMatrix matrix, double dashScale = 1.0, bool reserved = false, bool reduceWidth = false)
		{
			// Widths narrower than 0.3 after scaling are raised to one unit after scaling, e.g.
			// width 0.1 at scale 2 becomes 0.5.
			double scale = DiskConverter.BatchBuildLine(matrix);
			double width = stroke.LineWidth;
			if (width * scale < 0.3)
			{
				width = 1.0 / scale;
			}
			if (width >= 1.0 && reduceWidth)
			{
				width *= 0.7;
			}
			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				strokeDesigner.ExtractDockingPane();
				strokeDesigner.ConnectStub = stroke.LineJoin;
				strokeDesigner.BatchBuildImage = stroke.LineCap;
				strokeDesigner.JoinProject = (float)stroke.MiterLimit;
				strokeDesigner.DeleteEmulator = (float)width;
				strokeLoader.UpdateGroup(path, strokeDesigner);
				DetachActivator(strokeLoader, matrix);
			}
			else
			{
				DriveEditor dashes = new DriveEditor();
				double[] pattern = stroke.DashPattern;
				// An odd-length pattern is repeated once so it splits into dash/gap pairs, e.g.
				// [2, 1, 4] becomes [2, 1, 4, 2, 1, 4].
				if (pattern.Length % 2 == 1)
				{
					double[] doubled = new double[pattern.Length * 2];
					Array.Copy(pattern, 0, doubled, 0, pattern.Length);
					Array.Copy(pattern, 0, doubled, pattern.Length, pattern.Length);
					pattern = doubled;
				}
				for (int i = 0; i < pattern.Length; i += 2)
				{
					double dash = pattern[i];
					if (dash <= 9.9999999747524271E-07)
					{
						dash = 0.10000000149011612;
					}
					double gap = pattern[i + 1];
					if (gap < 0.0)
					{
						gap = 0.0;
					}
					dashes.AttachIcon(dash * dashScale, gap * dashScale);
				}
				dashes.EnableForm(stroke.DashPhase * dashScale);
				strokeDesigner.ExtractDockingPane();
				strokeDesigner.ConnectStub = stroke.LineJoin;
				strokeDesigner.BatchBuildImage = stroke.LineCap;
				strokeDesigner.JoinProject = (float)stroke.MiterLimit;
				strokeDesigner.DeleteEmulator = (float)width;
				EditorLoader dashedPath = new EditorLoader();
				dashedPath.UpdateGroup(path, dashes);
				strokeLoader.UpdateGroup(dashedPath, strokeDesigner);
				DetachActivator(strokeLoader, matrix);
			}
			// Since narrower widths were already raised to 1/scale, this holds only when LineWidth
			// is under 0.1 and the scaled width lies from 0.3 up to 0.75.
			if (stroke.LineWidth < 0.1 && width * scale < 0.75 && !reduceWidth)
			{
				return 2.5;
			}
			return 1.0;
		}
	}
}
