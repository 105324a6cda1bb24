/*
 * Collects path geometry as a flat list of vertex records in parentLog and replays it through
 * SelectMenu. ProcessView and AddClient walk a GraphicPath's operator array and read coordinates
 * from its point array in step; ProcessView first maps each point through a PdfMatrix. Straight
 * points go in directly, while curve operators are loaded into m_CurveFlattener and SortPartition
 * copies its output into the list. Records are made by m_VertexFactory, and a read cursor set by
 * Find moves through them. ReduceAspect empties the list and changes the tolerance for later
 * curves without moving the cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Render.Mono
{
	internal class FormSite: MethodStream
	{

		internal FormSite(double tolerance, MenuScope vertexFactory)
		{
			parentLog = new List<MenuItemDesigner>();
			m_Tolerance = tolerance;
			m_VertexFactory = vertexFactory;
			// The flattener is created once with zero coordinates and the constructor's tolerance.
			// Every curve operator reloads it through TestActivator, passing the current
			// m_Tolerance.
			m_CurveFlattener = new ProjectStream(0, 0, 0, 0, 0, 0, 0, 0, tolerance, null);
		}

		int PrintAssistant(int index, ref double x, ref double y)
		{
			x = parentLog[index].fontHeader;
			y = parentLog[index].fontList;

			return parentLog[index].rootManager;
		}

		int RegisterFile(int index)
		{
			return parentLog[index].rootManager;
		}

		internal void ReduceAspect(double tolerance)
		{
			parentLog.Clear();
			this.m_Tolerance = tolerance;
		}

		internal override int SelectMenu(ref double x, ref double y)
		{
			// Past the end it returns 0 and leaves the cursor in place, so repeated calls keep
			// returning 0.
			if (m_ReadPosition >= parentLog.Count)
			{
				return 0;
			}
			return PrintAssistant(m_ReadPosition++, ref x, ref y);
		}

		internal void JoinSelection(double x, double y, int command)
		{
			parentLog.Add(this.m_VertexFactory.ShowEditor(x, y, command));
		}

		internal void ToggleDomain(double x, double y)
		{
			JoinSelection(x, y, 1);
		}

		internal void FreeClient(double x, double y)
		{
			JoinSelection(x, y, 2);
		}

		internal override void Find(int position)
		{
			m_ReadPosition = position;
		}

		/// <summary>
		/// Drains the flattener into the list; segmentStart from QuoteMenu is ORed into every
		/// recorded command. When solidPath is true and the list already has entries, a point whose
		/// command passes DomainCollection.ReduceAspect is recorded with command 2 instead. That is
		/// the command FreeClient uses, so the curve continues the existing list rather than
		/// opening with its own command.
		/// </summary>
		void SortPartition(ProjectStream curve, int pathId = 0, bool solidPath = true)
		{
			double x = 0, y = 0;
			int rootPoints;
			int segmentStart = 0;
			curve.ToggleContext();
			while (!DomainCollection.RegisterFile(rootPoints = curve.QuoteMenu(ref x, ref y, ref segmentStart)))
			{
				if (DomainCollection.ReduceAspect(rootPoints)
					&& (solidPath))
				{
					if (parentLog.Count > 0)
					{
						rootPoints = 2 | segmentStart;
					}
				}
				JoinSelection(x, y, rootPoints | segmentStart);
			}
		}

		/// <summary>
		/// Appends a record at (0,0) with command 79, but only when the last record's command
		/// passes DomainCollection.CopyEmulator. An empty list gets nothing.
		/// </summary>
		internal void NavigateStub()
		{
			if (parentLog.Count > 0)
			{
				if (DomainCollection.CopyEmulator(RegisterFile(parentLog.Count - 1)))
				{
					JoinSelection(0, 0, 79);
				}
			}
		}

		internal void ProcessView(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfMatrix matrix, bool closePath, GroupContext context)
		{
			double rootPointX = 0, rootPointY = 0;
			double x1, y1, x2, y2, x3, y3;
			int pointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;
			// Operators 0 and 1 read one point, 2 reads three, 3 and 4 read two, and 5 reads none.
			// pointIndex must advance by exactly these counts to stay aligned with the operators.
			// The last point read by each operator becomes the current point that the next curve
			// starts from.
			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
					case 0:
						rootPointX = path.Points[pointIndex++];
						rootPointY = path.Points[pointIndex++];
						matrix.TransformPoint(ref rootPointX, ref rootPointY);
						ToggleDomain(rootPointX, rootPointY);
						break;
					case 1:
						rootPointX = path.Points[pointIndex++];
						rootPointY = path.Points[pointIndex++];
						matrix.TransformPoint(ref rootPointX, ref rootPointY);
						FreeClient(rootPointX, rootPointY);
						break;
					case 2:
						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);
						this.m_CurveFlattener.TestActivator(rootPointX, rootPointY, x1, y1, x2, y2, x3, y3, m_Tolerance, context);
						SortPartition(this.m_CurveFlattener);
						rootPointX = x3;
						rootPointY = y3;
						break;
					// The current point is repeated as the first control point, so only two points
					// are read.
					case 3:
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);
						m_CurveFlattener.TestActivator(rootPointX, rootPointY, rootPointX, rootPointY, x2, y2, x3, y3, m_Tolerance, context);
						SortPartition(m_CurveFlattener);
						rootPointX = x3;
						rootPointY = y3;
						break;
					// The end point is also passed as the second control point, so only two points
					// are read.
					case 4:
						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x3, ref y3);
						m_CurveFlattener.TestActivator(rootPointX, rootPointY, x1, y1, x3, y3, x3, y3, m_Tolerance, context);
						SortPartition(m_CurveFlattener);
						rootPointX = x3;
						rootPointY = y3;
						break;
					case 5:
						NavigateStub();
						break;
				}
				operatorIndex++;
			}
			// closePath adds the same NavigateStub step as operator 5, after all operators have
			// run.
			if (closePath)
			{
				NavigateStub();
			}
		}
		/// <summary>
		/// Same operator walk as ProcessView, but the points are used as stored, with no matrix
		/// transform.
		/// </summary>
		internal void AddClient(MivaFen.Rendering.Core.GraphicPath path, bool closePath, GroupContext context)
		{
			double rootPointX = 0, rootPointY = 0;
			double x1, y1, x2, y2, x3, y3;
			int pointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;
			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
					case 0:
						rootPointX = path.Points[pointIndex++];
						rootPointY = path.Points[pointIndex++];
						ToggleDomain(rootPointX, rootPointY);
						break;
					case 1:
						rootPointX = path.Points[pointIndex++];
						rootPointY = path.Points[pointIndex++];
						FreeClient(rootPointX, rootPointY);
						break;
					case 2:
						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						m_CurveFlattener.TestActivator(rootPointX, rootPointY, x1, y1, x2, y2, x3, y3, m_Tolerance, context);
						SortPartition(m_CurveFlattener);
						rootPointX = x3;
						rootPointY = y3;
						break;
					case 3:
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						m_CurveFlattener.TestActivator(rootPointX, rootPointY, rootPointX, rootPointY, x2, y2, x3, y3, m_Tolerance, context);
						SortPartition(m_CurveFlattener);
						rootPointX = x3;
						rootPointY = y3;
						break;
					case 4:
						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						m_CurveFlattener.TestActivator(rootPointX, rootPointY, x1, y1, x3, y3, x3, y3, m_Tolerance, context);
						SortPartition(m_CurveFlattener);
						rootPointX = x3;
						rootPointY = y3;
						break;
					case 5:
						NavigateStub();
						break;
				}
				operatorIndex++;
			}
			if (closePath)
			{
				NavigateStub();
			}
		}
		internal List<MenuItemDesigner> parentLog;
		int m_ReadPosition;
		ProjectStream m_CurveFlattener;
		MenuScope m_VertexFactory;
		double m_Tolerance;
	}

	/// <summary>
	/// One stored vertex: rootManager is the command, fontHeader the x coordinate and fontList the
	/// y coordinate.
	/// </summary>
	internal class MenuItemDesigner
	{
		internal MenuItemDesigner(double x, double y, int command)
		{
			this.rootManager = command;
			this.fontHeader = x;
			this.fontList = y;
		}

		internal int rootManager;
		internal double fontHeader;
		internal double fontList;

		internal MenuItemDesigner lastHandler;
	}

	/// <summary>
	/// Holds the same three values as MenuItemDesigner, but the fields have other roles:
	/// rootManager is x, fontHeader is y and fontList is the command. Moving data between the two
	/// types by matching field names mixes them up.
	/// </summary>
	internal class DatabaseSerializer
	{
		internal DatabaseSerializer(double x, double y, int command)
		{
			this.rootManager = x;
			this.fontHeader = y;
			this.fontList = command;
		}

		internal double rootManager;
		internal double fontHeader;
		internal int fontList;

		internal DatabaseSerializer lastHandler;
	}
}
