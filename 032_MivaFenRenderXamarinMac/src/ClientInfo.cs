/*
 * Flattens a linked chain of path items into a list of flagged points, each built by the segment
 * factory; ListProject first maps every point through a matrix, while SelectResource uses the
 * points as given. A Move adds a point with flag 1 and a Line adds one with flag 2. Curve items
 * are handed to ActionConverter, and every point it emits is appended in turn. A Close item, or
 * closePath at the end, appends a flag 79 entry when the last entry's flags pass
 * DialogTree.GenerateSelection. Readers then pull the points back in order through DisposePage,
 * with RebuildForm setting the read position.
 */
using System;
using System.Collections.Generic;

using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	#region ClientInfo

	/// <summary>
	/// Converts path segments to collection of line segments of on and off lines
	/// </summary>
	internal class ClientInfo : ToolboxCollection
	{
		private FunctionHelper segmentFactory;
		private double flatness;
		internal List<TemplateProvider> firstLine;

		/// <summary>
		/// Read cursor for DisposePage. It starts at 0, moves forward one entry per read, and
		/// changes otherwise only through RebuildForm.
		/// </summary>
		private int segmentIndex;

		internal ClientInfo(double flatness, FunctionHelper segmentFactory)
		{
			this.firstLine = new List<TemplateProvider>();

			this.flatness = flatness;
			this.segmentFactory = segmentFactory;
		}

		/// <summary>
		/// Copies the entry's optionsAvailable into x and its handler into y, and returns its
		/// activeWindow as the flags. The index is not checked here, so callers test the count
		/// first.
		/// </summary>
		private int ReadSegment(int index, ref double x, ref double y)
		{
			x = this.firstLine[index].optionsAvailable;
			y = this.firstLine[index].handler;
			return this.firstLine[index].activeWindow;
		}

		private int GetSegmentFlags(int index)
		{
			return this.firstLine[index].activeWindow;
		}

		/// <summary>
		/// Empties the points and sets the flatness used for the next curves. segmentIndex is left
		/// as it was, so reading starts again from 0 only after RebuildForm(0).
		/// </summary>
		internal void ListProcess(double flatness)
		{
			this.firstLine.Clear();
			this.flatness = flatness;
		}

		/// <summary>
		/// A return of 0 marks the end of the list. For example, with three stored points the
		/// fourth call returns 0 and leaves x and y unchanged.
		/// </summary>
		internal override int DisposePage(ref double x, ref double y)
		{
			if (this.segmentIndex >= this.firstLine.Count)
			{
				return 0;
			}

			return this.ReadSegment(this.segmentIndex++, ref x, ref y);
		}

		/// <summary>
		/// Reads the second-to-last point. With fewer than two entries it returns 0 and leaves x
		/// and y untouched.
		/// </summary>
		internal int FindCommand(ref double x, ref double y)
		{
			if (this.firstLine.Count > 1)
			{
				return this.ReadSegment(this.firstLine.Count - 2, ref x, ref y);
			}

			return 0;
		}

		/// <summary>
		/// Reads the last point, or returns 0 when the list is empty.
		/// </summary>
		internal int ConnectMemory(ref double x, ref double y)
		{
			if (this.firstLine.Count > 0)
			{
				return this.ReadSegment(this.firstLine.Count - 1, ref x, ref y);
			}

			return 0;
		}

		/// <summary>
		/// Processes segment and adds it to the list
		/// </summary>
		internal void FormatWindow(double x, double y, int flags)
		{
			this.firstLine.Add(this.segmentFactory.ConnectXmlFile(x, y, flags));
		}

		internal void CheckResource(double x, double y)
		{
			this.FormatWindow(x, y, 1);
		}

		internal void FreeEditor(double x, double y)
		{
			this.FormatWindow(x, y, 2);
		}

		internal override void RebuildForm(int index)
		{
			this.segmentIndex = index;
		}

		/// <summary>
		/// Resets the curve with SelectAspect, then pulls points from it until
		/// DialogTree.ListProcess reports the end flags. When joinMove holds and FindCommand
		/// accepts the flags, a non-empty list turns that point's flags into 2 | extraFlags. The
		/// curve's opening point then continues the current figure as a line segment and does not
		/// start a new one.
		/// </summary>
		private void AddCurve(ActionConverter curve, int offset = 0, bool joinMove = true)
		{
			double x = 0.0;
			double y = 0.0;
			int flags;
			int extraFlags = 0;

			curve.SelectAspect();
			// The assignment inside the loop test keeps the flags of the current point for use in
			// the body.
			while (!DialogTree.ListProcess(flags = curve.RebuildForm(ref x, ref y, ref extraFlags)))
			{
				if (DialogTree.FindCommand(flags) & joinMove)
				{
					if (this.firstLine.Count > 0)
					{
						flags = 2 | extraFlags;
					}
				}

				this.FormatWindow(x, y, flags | extraFlags);
			}
		}

		/// <summary>
		/// Appends a closing entry at (0, 0) with flag 79. It does so only when the list is not
		/// empty and the last entry's flags pass GenerateSelection.
		/// </summary>
		internal void LoadControl()
		{
			if (this.firstLine.Count > 0)
			{
				if (DialogTree.GenerateSelection(this.GetSegmentFlags(this.firstLine.Count - 1)))
				{
					this.FormatWindow(0.0, 0.0, 79);
				}
			}
		}

		/// <summary>
		/// x and y hold the current point after transformation; each curve starts from it. Every
		/// curve case then moves it to its transformed end point.
		/// </summary>
		internal void ListProject(MivaFen.Rendering.Core.GraphicPathItem path, PdfMatrix matrix, bool closePath, IconScope scope)
		{
			double x = 0.0;
			double y = 0.0;
			double x0, y0, x1, y1, x2, y2;

			GraphicPathItem item = path;

			while (item != null)
			{
				switch (item.ItemCommand)
				{
					case GraphicPathCommands.Move:
						x = item.Points[0];
						y = item.Points[1];
						matrix.TransformPoint(ref x, ref y);
						this.CheckResource(x, y);
						break;

					case GraphicPathCommands.Line:
						x = item.Points[0];
						y = item.Points[1];
						matrix.TransformPoint(ref x, ref y);
						this.FreeEditor(x, y);
						break;

					case GraphicPathCommands.Bezier:
						x0 = item.Points[0];
						y0 = item.Points[1];
						x1 = item.Points[2];
						y1 = item.Points[3];
						x2 = item.Points[4];
						y2 = item.Points[5];
						//transform points to scaled current state points
						matrix.TransformPoint(ref x0, ref y0);
						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x2, ref y2);
						// The start point x, y is already in transformed space, so only the three
						// new points are transformed above.
						ActionConverter sp = new ActionConverter(x, y, x0, y0, x1, y1, x2, y2, this.flatness, scope);
						this.AddCurve(sp);
						x = x2;
						y = y2;
						break;

					case GraphicPathCommands.Quadratic:
						x1 = item.Points[0];
						y1 = item.Points[1];
						x2 = item.Points[2];
						y2 = item.Points[3];
						//transform points to scaled current state points
						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x2, ref y2);
						// A quadratic passes the start point twice. For example, start (0, 0),
						// control (5, 10) and end (10, 0) become ActionConverter(0, 0, 0, 0, 5,
						// 10, 10, 0, ...).
						ActionConverter sp23 = new ActionConverter(x, y, x, y, x1, y1, x2, y2, this.flatness, scope);
						this.AddCurve(sp23);
						x = x2;
						y = y2;
						break;

					case GraphicPathCommands.VBezier:
						x0 = item.Points[0];
						y0 = item.Points[1];
						x2 = item.Points[2];
						y2 = item.Points[3];
						//transform points to scaled current state points
						matrix.TransformPoint(ref x0, ref y0);
						matrix.TransformPoint(ref x2, ref y2);
						// The end point is passed as both the second control point and the end.
						ActionConverter sp33 = new ActionConverter(x, y, x0, y0, x2, y2, x2, y2, this.flatness, scope);
						this.AddCurve(sp33);
						x = x2;
						y = y2;
						break;

					case GraphicPathCommands.Close:
						this.LoadControl();
						break;
				}

				item = item.Next;
			}

			// Closes the last figure under the same condition LoadControl applies to a Close item.
			if (closePath)
			{
				this.LoadControl();
			}
		}

		/// <summary>
		/// Same walk as ListProject, but the coordinates are used exactly as stored, with no matrix
		/// applied.
		/// </summary>
		internal void SelectResource(GraphicPathItem path, bool closePath, IconScope scope)
		{
			double x = 0.0;
			double y = 0.0;
			double x0, y0, x1, y1, x2, y2;

			GraphicPathItem item = path;

			while (item != null)
			{
				switch (item.ItemCommand)
				{
					case GraphicPathCommands.Move:
						x = item.Points[0];
						y = item.Points[1];
						this.CheckResource(x, y);
						break;

					case GraphicPathCommands.Line:
						x = item.Points[0];
						y = item.Points[1];
						this.FreeEditor(x, y);
						break;

					case GraphicPathCommands.Bezier:
						x0 = item.Points[0];
						y0 = item.Points[1];
						x1 = item.Points[2];
						y1 = item.Points[3];
						x2 = item.Points[4];
						y2 = item.Points[5];
						ActionConverter sp = new ActionConverter(x, y, x0, y0, x1, y1, x2, y2, this.flatness, scope);
						this.AddCurve(sp);
						x = x2;
						y = y2;
						break;

					case GraphicPathCommands.Quadratic:
						x1 = item.Points[0];
						y1 = item.Points[1];
						x2 = item.Points[2];
						y2 = item.Points[3];
						ActionConverter sp23 = new ActionConverter(x, y, x, y, x1, y1, x2, y2, this.flatness, scope);
						this.AddCurve(sp23);
						x = x2;
						y = y2;
						break;

					case GraphicPathCommands.VBezier:
						x0 = item.Points[0];
						y0 = item.Points[1];
						x2 = item.Points[2];
						y2 = item.Points[3];
						ActionConverter sp33 = new ActionConverter(x, y, x0, y0, x2, y2, x2, y2, this.flatness, scope);
						this.AddCurve(sp33);
						x = x2;
						y = y2;
						break;

					case GraphicPathCommands.Close:
						this.LoadControl();
						break;
				}

				item = item.Next;
			}

			if (closePath)
			{
				this.LoadControl();
			}
		}
	}

	#endregion
}
