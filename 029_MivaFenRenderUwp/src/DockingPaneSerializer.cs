/*
 * Turns a GraphicPath's operator and point arrays into a flat list of NodeTree points, each tagged
 * with a point code for move, line or end of figure. Curve segments go through one reusable curve
 * object, and every point it yields is appended to the list. AddFigure passes each path point
 * through a PdfMatrix first, while Flatten(GraphicPath, ...) appends points as stored. Both keep
 * the current point in x and y, so each curve starts where the previous segment ended. Callers
 * read the list back through SortActivator, which walks a cursor that CloneVector sets.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{

	internal class DockingPaneSerializer : SelectionLayout
	{
		/// <summary>
		/// Path operator codes as found in graph.Operators; each one fixes how many doubles are
		/// read from graph.Points: 2 for move and line, 6 for a full curve, 4 for the V and Y
		/// forms, 0 for end figure.
		/// </summary>
		private const int PathMoveTo = 0;
		private const int PathLineTo = 1;
		private const int PathCurveTo = 2;
		private const int PathCurveToV = 3;
		private const int PathCurveToY = 4;
		private const int PathEndFigure = 5;

		/// <summary>
		/// Point codes stored in NodeTree.operation; they differ from the path codes, so a path
		/// MoveTo (0) is stored as 1.
		/// </summary>
		private const int PointMoveTo = 1;
		private const int PointLineTo = 2;
		private const int PointEndFigure = 79;

		private ActionEditor _curveEdgeRasterizer;
		private DockingPaneContext _valuesList;
		private double _capacity;
		internal System.Collections.Generic.List<NodeTree> _flattenedOutputs;
		/// <summary>
		/// Read cursor for SortActivator; BeginFigure clears the list but leaves this unchanged, so
		/// only CloneVector resets it.
		/// </summary>
		private int _flattenedOutputsIndex;

		internal DockingPaneSerializer(double capacity, DockingPaneContext transform) : base()
		{
			_flattenedOutputs = new System.Collections.Generic.List<NodeTree>();
			_capacity = capacity;
			_valuesList = transform;
			// One curve object serves every curve segment; IncreaseServer reloads it before each
			// Flatten call.
			_curveEdgeRasterizer = new ActionEditor(0, 0, 0, 0, 0, 0, 0, 0, capacity, null);
		}

		private int GetOperatorValues(int index, ref double x, ref double y)
		{
			x = _flattenedOutputs[index].x;
			y = _flattenedOutputs[index].y;

			return _flattenedOutputs[index].operation;
		}

		private int GetOperation(int index)
		{
			return _flattenedOutputs[index].operation;
		}

		internal void BeginFigure(double capacity)
		{
			_flattenedOutputs.Clear();
			_capacity = capacity;
		}

		internal override int SortActivator(ref double value, ref double isStroked)
		{
			// Callers get 0 once the cursor has passed the last point.
			if (_flattenedOutputsIndex >= _flattenedOutputs.Count)
			{
				return 0;
			}
			// The post-increment advances the cursor, so repeated calls return points in insertion
			// order.
			return GetOperatorValues(_flattenedOutputsIndex++, ref value, ref isStroked);
		}

		internal void AddPoint(double capacity, double transform, int colors)
		{
			// The stored NodeTree is whatever the context's ExitEditor builds from the coordinates
			// and the code.
			_flattenedOutputs.Add(_valuesList.ExitEditor(capacity, transform, colors));
		}

		internal void AddMoveOperation(double capacity, double transform)
		{
			AddPoint(capacity, transform, PointMoveTo);
		}

		internal void AddLineOperation(double capacity, double transform)
		{
			AddPoint(capacity, transform, PointLineTo);
		}

		internal override void CloneVector(int tokens)
		{
			_flattenedOutputsIndex = tokens;
		}

		private void Flatten(ActionEditor buffer, int colors = 0, bool escaped = true)
		{
			double x1 = 0;
			double y1 = 0;
			int operation;
			int lastOperation = 0;

			buffer.FindMenu();
			// SearchToolbox fills x1, y1 and lastOperation through ref; the loop ends when
			// ResolveDeployment accepts the returned operation.
			while (!RegistryManager.ResolveDeployment(operation = buffer.SearchToolbox(ref x1, ref y1, ref lastOperation)))
			{
				if (RegistryManager.BuildAspect(operation) && escaped)
				{
					// The rewrite happens only when the list already has points; on an empty list
					// the original code is kept. Example: with lastOperation 0, operation becomes
					// 2 (PointLineTo).
					if (_flattenedOutputs.Count > 0)
					{
						operation = PointLineTo | lastOperation;
					}
				}
				AddPoint(x1, y1, operation | lastOperation);
			}
		}

		internal void AddEndFigureOperation()
		{
			if (_flattenedOutputs.Count > 0)
			{
				// An end marker is added only after at least one point, and only when
				// AllocateStream accepts the last point's code.
				if (RegistryManager.AllocateStream(GetOperation(_flattenedOutputs.Count - 1)))
				{
					AddPoint(0, 0, PointEndFigure);
				}
			}
		}

		internal void AddFigure(GraphicPath graph, PdfMatrix environment, bool closedDraw, MethodToken client)
		{
			double x = 0;
			double y = 0;
			double x1;
			double y1;
			double x2;
			double y2;
			double x3;
			double y3;

			// index walks Points and opindex walks Operators separately; an operator outside the
			// switch reads no points.
			int index = graph.PointsStart;
			int opindex = graph.OperatorsStart;

			while (opindex < (graph.OperatorsStart + graph.OperatorsCount))
			{
				switch (graph.Operators[opindex])
				{
					case PathMoveTo:
						x = graph.Points[index++];
						y = graph.Points[index++];
						environment.TransformPoint(ref x, ref y);
						AddMoveOperation(x, y);
						break;
					case PathLineTo:
						x = graph.Points[index++];
						y = graph.Points[index++];
						environment.TransformPoint(ref x, ref y);
						AddLineOperation(x, y);
						break;
					case PathCurveTo:
						x1 = graph.Points[index++];
						y1 = graph.Points[index++];
						x2 = graph.Points[index++];
						y2 = graph.Points[index++];
						x3 = graph.Points[index++];
						y3 = graph.Points[index++];

						environment.TransformPoint(ref x1, ref y1);
						environment.TransformPoint(ref x2, ref y2);
						environment.TransformPoint(ref x3, ref y3);

						// x and y already hold the transformed current point, so only the control
						// and end points are transformed above.
						_curveEdgeRasterizer.IncreaseServer(x, y, x1, y1, x2, y2, x3, y3, _capacity, client);
						Flatten(_curveEdgeRasterizer);

						x = x3;
						y = y3;
						break;
					case PathCurveToV:
						x2 = graph.Points[index++];
						y2 = graph.Points[index++];
						x3 = graph.Points[index++];
						y3 = graph.Points[index++];

						environment.TransformPoint(ref x2, ref y2);
						environment.TransformPoint(ref x3, ref y3);

						// V form: the first control point is the current point.
						_curveEdgeRasterizer.IncreaseServer(x, y, x, y, x2, y2, x3, y3, _capacity, client);
						Flatten(_curveEdgeRasterizer);

						x = x3;
						y = y3;
						break;
					case PathCurveToY:
						x1 = graph.Points[index++];
						y1 = graph.Points[index++];
						x3 = graph.Points[index++];
						y3 = graph.Points[index++];

						environment.TransformPoint(ref x1, ref y1);
						environment.TransformPoint(ref x3, ref y3);

						// Y form: the second control point is the end point.
						_curveEdgeRasterizer.IncreaseServer(x, y, x1, y1, x3, y3, x3, y3, _capacity, client);
						Flatten(_curveEdgeRasterizer);
						x = x3;
						y = y3;
						break;
					case PathEndFigure:
						AddEndFigureOperation();
						break;
				}

				opindex++;
			}

			// This runs in addition to any PathEndFigure in the path; whether a second marker
			// appears depends on AddEndFigureOperation's check of the last code.
			if (closedDraw)
			{
				AddEndFigureOperation();
			}
		}

		/// <summary>
		/// Same walk as AddFigure but without a matrix; escaped here only decides the final end
		/// marker, since the curve Flatten calls keep their default escaped of true.
		/// </summary>
		internal void Flatten(GraphicPath graph, bool escaped, MethodToken client)
		{
			double x = 0;
			double y = 0;
			double x1;
			double y1;
			double x2;
			double y2;
			double x3;
			double y3;

			int index = graph.PointsStart;
			int opindex = graph.OperatorsStart;

			while (opindex < (graph.OperatorsStart + graph.OperatorsCount))
			{
				switch (graph.Operators[opindex])
				{
					case PathMoveTo:
						x = graph.Points[index++];
						y = graph.Points[index++];
						AddMoveOperation(x, y);
						break;
					case PathLineTo:
						x = graph.Points[index++];
						y = graph.Points[index++];
						AddLineOperation(x, y);
						break;
					case PathCurveTo:
						x1 = graph.Points[index++];
						y1 = graph.Points[index++];
						x2 = graph.Points[index++];
						y2 = graph.Points[index++];
						x3 = graph.Points[index++];
						y3 = graph.Points[index++];

						_curveEdgeRasterizer.IncreaseServer(x, y, x1, y1, x2, y2, x3, y3, _capacity, client);
						Flatten(_curveEdgeRasterizer);

						x = x3;
						y = y3;

						break;
					case PathCurveToV:
						x2 = graph.Points[index++];
						y2 = graph.Points[index++];
						x3 = graph.Points[index++];
						y3 = graph.Points[index++];

						_curveEdgeRasterizer.IncreaseServer(x, y, x, y, x2, y2, x3, y3, _capacity, client);
						Flatten(_curveEdgeRasterizer);

						x = x3;
						y = y3;

						break;
					case PathCurveToY:
						x1 = graph.Points[index++];
						y1 = graph.Points[index++];
						x3 = graph.Points[index++];
						y3 = graph.Points[index++];

						_curveEdgeRasterizer.IncreaseServer(x, y, x1, y1, x3, y3, x3, y3, _capacity, client);
						Flatten(_curveEdgeRasterizer);

						x = x3;
						y = y3;

						break;
					case PathEndFigure:
						AddEndFigureOperation();
						break;
				}

				opindex++;
			}

			if (escaped)
			{
				AddEndFigureOperation();
			}
		}

	}
}
