/*
 * Builds a flat list of path vertices, each made by vertexFactory from an x, a y and an integer
 * command. MoveTo points get command 1, LineTo points get command 2, and curves are flattened into
 * several vertices. PrintOutline and FormatIcon walk a GraphicPath's operator and point arrays;
 * PrintOutline also maps each point through a PdfMatrix. One DirectoryDesigner is reloaded for
 * every curve. Consumers pull vertices in order through TestActivator, CloseDatabase sets where
 * reading starts, and BatchBuildSolution empties the list for reuse.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class NodeSettings : SymbolSite
	{
		/// <summary>
		/// One flattener serves every curve; it starts as a zero-length curve and is reloaded
		/// through DeleteDirectory before each AddCurve.
		/// </summary>
		private DirectoryDesigner curveFlattener;
		private CommandType vertexFactory;
		private double flatness;

		/// <summary>
		/// Vertices in append order, read back by index through GetVertex.
		/// </summary>
		internal List<PaneAttribute> userDataInitialized;

		/// <summary>
		/// Index of the next vertex TestActivator returns; only TestActivator and CloseDatabase
		/// change it.
		/// </summary>
		private int readIndex;

		internal NodeSettings(double flatness, CommandType vertexFactory)
		{
			userDataInitialized = new List<PaneAttribute>();
			this.flatness = flatness;
			this.vertexFactory = vertexFactory;
			curveFlattener = new DirectoryDesigner(0, 0, 0, 0, 0, 0, 0, 0, flatness, null);
		}

		int GetVertex(int index, ref double x, ref double y)
		{
			x = userDataInitialized[index].activeUrl;
			y = userDataInitialized[index].variableSet;
			return userDataInitialized[index].firstFilter;
		}

		int GetCommand(int index)
		{
			return userDataInitialized[index].firstFilter;
		}

		/// <summary>
		/// Empties the list and sets the flatness passed to later curves. readIndex is left where
		/// it was, so reading restarts only after CloseDatabase.
		/// </summary>
		internal void BatchBuildSolution(double flatness)
		{
			userDataInitialized.Clear();
			this.flatness = flatness;
		}

		/// <summary>
		/// Returns the next vertex's command and coordinates and advances readIndex. Once every
		/// vertex has been read it returns 0 and leaves x and y untouched.
		/// </summary>
		internal override int TestActivator(ref double x, ref double y)
		{
			if (readIndex >= userDataInitialized.Count)
				return 0;
			return GetVertex(readIndex++, ref x, ref y);
		}

		internal void UnregisterDeployment(double x, double y, int command)
		{
			userDataInitialized.Add(vertexFactory.BuildPlugin(x, y, command));
		}

		internal void ExitProcess(double x, double y)
		{
			UnregisterDeployment(x, y, 1);
		}

		internal void AttachSolution(double x, double y)
		{
			UnregisterDeployment(x, y, 2);
		}

		/// <summary>
		/// 0 rewinds reading to the first vertex.
		/// </summary>
		internal override void CloseDatabase(int index)
		{
			readIndex = index;
		}

		/// <summary>
		/// Drains the flattener, appending each command with its point until
		/// TemplateEditor.ShowComponent reports the end. When TemplateEditor.BatchBuildSolution
		/// accepts a command, joinToPrevious is set and the list is not empty, the command becomes
		/// 2 combined with flags, the value LineTo points get.
		/// </summary>
		void AddCurve(DirectoryDesigner flattener, int reserved = 0, bool joinToPrevious = true)
		{
			double x = 0, y = 0;
			int command, flags = 0;

			flattener.SortProject();

			while (!TemplateEditor.ShowComponent(command = flattener.CleanDisk(ref x, ref y, ref flags)))
			{
				if ((TemplateEditor.BatchBuildSolution(command) && joinToPrevious))
				{
					if (userDataInitialized.Count > 0)
						command = 2 | flags;
				}
				UnregisterDeployment(x, y, command | flags);
			}
		}

		/// <summary>
		/// Appends a vertex with command 79 at (0, 0) when the last command passes
		/// TemplateEditor.UncheckAddin; an empty list is left unchanged.
		/// </summary>
		internal void CloseStore()
		{
			if (userDataInitialized.Count > 0)
			{
				if (TemplateEditor.UncheckAddin(GetCommand(userDataInitialized.Count - 1)))
					UnregisterDeployment(0, 0, 79);
			}
		}

		/// <summary>
		/// Walks OperatorsCount operators from OperatorsStart and takes coordinate pairs from
		/// Points starting at PointsStart, mapping each pair through matrix. An operator code
		/// outside 0..5 is skipped and consumes no points. currentX/currentY keep the last
		/// transformed end point, which is where the next curve starts.
		/// </summary>
		internal void PrintOutline(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfMatrix matrix, bool closeAtEnd, ServerSite site)
		{
			const int MoveTo = 0, LineTo = 1, CurveTo = 2, CurveToFirstImplicit = 3, CurveToLastImplicit = 4, ClosePath = 5;
			double currentX = 0, currentY = 0, x1, y1, x2, y2, x3, y3;
			int pointIndex = path.PointsStart, operatorIndex = path.OperatorsStart;

			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
					case MoveTo:
						currentX = path.Points[pointIndex++];
						currentY = path.Points[pointIndex++];
						matrix.TransformPoint(ref currentX, ref currentY);
						ExitProcess(currentX, currentY);
						break;
					case LineTo:
						currentX = path.Points[pointIndex++];
						currentY = path.Points[pointIndex++];
						matrix.TransformPoint(ref currentX, ref currentY);
						AttachSolution(currentX, currentY);
						break;
					case CurveTo:
						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);

						curveFlattener.DeleteDirectory(currentX, currentY, x1, y1, x2, y2, x3, y3, flatness, site);
						AddCurve(curveFlattener);

						currentX = x3;
						currentY = y3;
						break;
					// Only the second control point and the end are stored, so the current point
					// doubles as the first control point. For example, after a MoveTo to (10, 20)
					// the curve runs from (10, 20) with control points (10, 20) and (x2, y2).
					case CurveToFirstImplicit:
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);

						curveFlattener.DeleteDirectory(currentX, currentY, currentX, currentY, x2, y2, x3, y3, flatness, site);
						AddCurve(curveFlattener);

						currentX = x3;
						currentY = y3;
						break;
					// The end point doubles as the second control point, so (x3, y3) is passed
					// twice.
					case CurveToLastImplicit:
						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x3, ref y3);

						curveFlattener.DeleteDirectory(currentX, currentY, x1, y1, x3, y3, x3, y3, flatness, site);
						AddCurve(curveFlattener);

						currentX = x3;
						currentY = y3;
						break;
					case ClosePath:
						CloseStore();
						break;
				}

				operatorIndex++;
			}

			if (closeAtEnd)
				CloseStore();
		}

		/// <summary>
		/// Same walk as PrintOutline, but the points are used as stored, with no matrix transform.
		/// </summary>
		internal void FormatIcon(MivaFen.Rendering.Core.GraphicPath path, bool closeAtEnd, ServerSite site)
		{
			const int MoveTo = 0, LineTo = 1, CurveTo = 2, CurveToFirstImplicit = 3, CurveToLastImplicit = 4, ClosePath = 5;
			double currentX = 0, currentY = 0, x1, y1, x2, y2, x3, y3;
			int pointIndex = path.PointsStart;

			for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
			{
				switch (path.Operators[operatorIndex])
				{
					case MoveTo:
						currentX = path.Points[pointIndex++];
						currentY = path.Points[pointIndex++];
						ExitProcess(currentX, currentY);
						break;
					case LineTo:
						currentX = path.Points[pointIndex++];
						currentY = path.Points[pointIndex++];
						AttachSolution(currentX, currentY);
						break;
					case CurveTo:
						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						curveFlattener.DeleteDirectory(currentX, currentY, x1, y1, x2, y2, x3, y3, flatness, site);
						AddCurve(curveFlattener);
						currentX = x3;
						currentY = y3;
						break;
					case CurveToFirstImplicit:
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						curveFlattener.DeleteDirectory(currentX, currentY, currentX, currentY, x2, y2, x3, y3, flatness, site);
						AddCurve(curveFlattener);
						currentX = x3;
						currentY = y3;
						break;
					case CurveToLastImplicit:
						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						curveFlattener.DeleteDirectory(currentX, currentY, x1, y1, x3, y3, x3, y3, flatness, site);
						AddCurve(curveFlattener);
						currentX = x3;
						currentY = y3;
						break;
					case ClosePath:
						CloseStore();
						break;
				}
			}

			if (closeAtEnd)
				CloseStore();
		}
	}

	/// <summary>
	/// Record holding x in firstFilter, y in activeUrl and the command in variableSet, plus a link
	/// to another record.
	/// </summary>
	internal class SolutionTree
	{
		internal double firstFilter;
		internal double activeUrl;
		internal int variableSet;
		internal SolutionTree valuesInitialized;

		internal SolutionTree(double x, double y, int command)
		{
			this.firstFilter = x;
			this.activeUrl = y;
			this.variableSet = command;
		}
	}
}
